/*
 * Runs the pre-game menu: a start screen, a settings screen for names, side and difficulty, and a
 * list of saved games, switched by State and drawn each frame in OnGUI. Start reads the four-line
 * config file, and Run writes it back before building StartPosition and loading the game scene.
 * Saved games live in one text file that Load parses into SavePosition, guarded by IsRead so it is
 * parsed once until a write clears the flag. SaveAll() puts the current StartPosition at the top
 * as a new record, while SaveAll(int) rewrites the file from the array after a deletion. Static
 * fields carry the chosen position, side and difficulty into the next scene.
 */
using UnityEngine;

public class MenuGUI : MonoBehaviour 
{
	/// <summary>
	/// 0 is the start screen, 1 the settings screen and 2 the saved-games list; OnGUI draws only
	/// the matching block.
	/// </summary>
	private int State;                                              //состояние 
	public GUISkin H; 
	
	/// <summary>
	/// Set once Load has parsed the save file; cleared after each write and when a screen is
	/// entered, so the next Load rereads it.
	/// </summary>
	private static bool IsRead;
	
	/// <summary>
	/// Both paths are set in Start under Application.persistentDataPath; Load and both SaveAll
	/// methods use FileSave.
	/// </summary>
	private static string FileSave;
	private static string FileConfig;

	/// <summary>
	/// Position the game scene starts from, either built fresh by Run or taken from the saved list;
	/// SaveAll() writes it as the newest record.
	/// </summary>
	public static GamePosition StartPosition;
	
	/// <summary>
	/// True when the player takes white; stored in the config file as "w" or "b".
	/// </summary>
	public static bool color;
	/// <summary>
	/// Difficulty index, stepped with wraparound over 0 to 4 on the settings screen and used to
	/// index Locale.DiffName.
	/// </summary>
	public static int diff;

	/// <summary>
	/// Number of records in the save file, taken from its first line; after a deletion only the
	/// first CountNotation entries of SavePosition are used.
	/// </summary>
	private static int CountNotation = 0;
	private string name1=string.Empty;
	
	private string name2=string.Empty;
	
	private static GamePosition[] SavePosition;
	
	/// <summary>
	/// LScroll is the index of the first visible saved record, the truncated value of LScrollValue.
	/// </summary>
	private int LScroll;
	/// <summary>
	/// ToWrite is 1 or 2 while the on-screen keyboard edits name1 or name2, and 0 otherwise.
	/// </summary>
	private int ToWrite;
	/// <summary>
	/// Select is the index of the highlighted saved record, -1 when none is highlighted.
	/// </summary>
	private int Select = -1;
	private float LScrollValue;




	/// <summary>
	/// Creates the file with a zero count when it is missing, then parses it unless IsRead says it
	/// already has. After the count line each record is a name, a color letter, a player color
	/// letter, two player names, any number of piece lines and an "end" line, in the order the
	/// SaveAll methods write them.
	/// </summary>
	public static void Load()
	{
		if (!System.IO.File.Exists(FileSave)) 
		{
			
			string[] ConfigText = { "0" };
			
			System.IO.File.WriteAllLines(FileSave, ConfigText);
		}

		if (IsRead)
						return;

		IsRead = true;

		string[] LoadText = System.IO.File.ReadAllLines(FileSave);
	
		// A non-numeric first line makes Convert.ToInt32 throw, so the load stops here.
		CountNotation = System.Convert.ToInt32(LoadText[0]); 

		// With a count of zero the array is not replaced and keeps whatever it held before.
		if (CountNotation>0)
		SavePosition = new GamePosition[CountNotation];


	

		for (int i = 0; i<CountNotation; i++)
		SavePosition[i] = new GamePosition();
		
		// len walks the file lines starting after the count, elem is the record being filled, and
		// IsStart marks that the next five lines are a record header.
		int len = 1;
		int elem = 0;
		bool IsStart = true;
		while (elem < CountNotation) 
		{
			if (IsStart)
			{
				SavePosition[elem].name = LoadText[len++];

				// Only the first letter matters: 'b' gives -1 and any other letter gives 1.
				if (LoadText[len++][0] == 'b')
					SavePosition[elem].color = -1;
				else SavePosition[elem].color = 1;

				if (LoadText[len++][0] == 'b')
					SavePosition[elem].pl_color = -1;
				else SavePosition[elem].pl_color = 1;

				SavePosition[elem].name1 = LoadText[len++];
				SavePosition[elem].name2 = LoadText[len++];

				IsStart = false;
			}
			// The header branch falls through, so the same iteration already reads the first piece
			// line. A line made of a character c followed by "25" calls Set(2, 5, c).
			if (LoadText[len] != "end")
				SavePosition[elem].Set(LoadText[len][1] - '0', LoadText[len][2] - '0', LoadText[len][0]);	
			else
			{
				// Reaching "end" moves on to the next record and rearms the header read; the loop
				// stops once CountNotation records are closed.
				elem++;
				IsStart = true;
			}
			len++;
		}
	}

	/// <summary>
	/// Rewrites the whole save file from the first CountNotation entries of SavePosition, which is
	/// how a deleted record is dropped.
	/// </summary>
	public static void SaveAll(int ono)
	{
		System.IO.StreamWriter File = new System.IO.StreamWriter(FileSave);
		
		File.WriteLine(CountNotation.ToString());
		for (int i = 0; i < CountNotation; i++) 
		{
			File.WriteLine(SavePosition[i].name);
			if (SavePosition[i].color == -1)
				File.WriteLine("b");
			else File.WriteLine("w");
			if (SavePosition[i].pl_color == -1)
				File.WriteLine("b");
			else File.WriteLine("w");
			File.WriteLine(SavePosition[i].name1);
			File.WriteLine(SavePosition[i].name2);
			// Only squares with an odd row plus column sum are visited, and of those only ones
			// where GetC is not '.', so each line is that character plus the two indices, for
			// example the character followed by "34" for square (3, 4).
			for (int t1 = 0; t1 < 8; t1++)
				for (int t2 = 0; t2 < 8; t2++) 
				{
					if ((t1 + t2) % 2 == 1)
						if (SavePosition[i].GetC(t1, t2) != '.') 
						{
							File.WriteLine(SavePosition[i].GetC(t1, t2)+t1.ToString()+t2.ToString());
						}
					
				}
			File.WriteLine("end");

		}
		
		File.Close();
		// Clearing IsRead makes the next Load reread the file just written.
		IsRead = false;
	}

	/// <summary>
	/// Adds the current StartPosition as a new first record: Load brings the existing records into
	/// memory, then the file is rewritten with the count raised by one, the new record named by the
	/// current date and time, and the old records after it.
	/// </summary>
	public static void SaveAll() {
        AdSDK.SendEvent("saveGame");
		// Load must run before the writer opens the file, since opening it truncates the old
		// contents.
		Load();
		System.IO.StreamWriter File = new System.IO.StreamWriter(FileSave);
		File.WriteLine((CountNotation + 1).ToString());
		// The timestamp becomes the record's name, the label shown on its button in the
		// saved-games list.
		File.WriteLine(System.DateTime.Now.ToString());
		if (StartPosition.color == -1)
			File.WriteLine("b");
		else File.WriteLine("w");
		if (StartPosition.pl_color == -1)
			File.WriteLine("b");
		else File.WriteLine("w");
		File.WriteLine(StartPosition.name1);
		File.WriteLine(StartPosition.name2);
		for (int t1 = 0; t1 < 8; t1++)
			for (int t2 = 0; t2 < 8; t2++) {
				if ((t1 + t2) % 2 == 1)
					if (StartPosition.GetC(t1, t2) != '.') {
						File.WriteLine(StartPosition.GetC(t1, t2)
				                 + t1.ToString() + t2.ToString());
					}
				
			}
		File.WriteLine("end");
		
		for (int i = 0; i < CountNotation; i++) {
			File.WriteLine(SavePosition[i].name);
			if (SavePosition[i].color == -1)
				File.WriteLine("b");
			else
				File.WriteLine("w");
			if (SavePosition[i].pl_color == -1)
				File.WriteLine("b");
			else
				File.WriteLine("w");
			File.WriteLine(SavePosition[i].name1);
			File.WriteLine(SavePosition[i].name2);
			for (int t1 = 0; t1 < 8; t1++)
				for (int t2 = 0; t2 < 8; t2++) {
					if ((t1 + t2) % 2 == 1)
						if (SavePosition[i].GetC(t1, t2) != '.') {
							File.WriteLine(SavePosition[i].GetC(t1, t2)
					               + t1.ToString() + t2.ToString());
						}
					
				}
			File.WriteLine("end");
			
		}
		
		File.Close();
		IsRead = false;
	}

	/// <summary>
	/// Resets game-scene statics and the network connection, sets the file paths, and loads the
	/// player settings from the config file, creating it with defaults first.
	/// </summary>
	void Start () 
	{
	GameGUI.EndGame = 0;
	POP.BLOCK = 0;
	BLACK.Block = true;
		
		// Clearing Sending lets POP send its end-of-game event again in the next game.
		POP.Sending = false;
		GameGUI.GUI_State = 0;
		Network.Disconnect();

		FileSave = Application.persistentDataPath+ "//notation.txt";
		FileConfig = Application.persistentDataPath+ "//config.txt";
		
		State = 0;

		// With two players the start screen is skipped and the settings screen opens directly.
		if (MainGui.CountPlayers == 2)
			State = 1;
		
		
		
		if (!System.IO.File.Exists(FileConfig))
		{

			// Config layout: player one name, player two name, side letter, difficulty digit.
			string[] ConfigText = { Locale.pl1, Locale.pl2, "w", "1" };

			System.IO.File.WriteAllLines(FileConfig, ConfigText);

		}

		string[] LoadText = System.IO.File.ReadAllLines(FileConfig);

		name1 = LoadText[0];
		name2=LoadText[1];

		if (LoadText[2][0]=='w')
		color=true;
		else color=false;

		// The difficulty is the digit value of the first character, so "1" gives 1.
		diff = LoadText[3][0]-'0';

		
		IsRead = false;
	}

	/// <summary>
	/// Accepts a name with at least one non-space character: "" and "   " are rejected, " a" is
	/// accepted.
	/// </summary>
	public static bool Valid_Name(string A)
	{
		if (A.Length == 0)
						return false;

		for (int i = 0; i < A.Length; i++)
		if (A[i] != ' ')
						return true;

		return false;
	}
	
	void Update()
	{
		// While the keyboard is open the edited name follows its text every frame; when it closes,
		// an empty or all-space name falls back to the default.
		if (ToWrite == 1)
		{
			if (KeyController.Opened()) name1 = KeyController.GetChar();
			else 
			{
			ToWrite=0;

			if (!Valid_Name(name1))
			name1 = Locale.pl1;
			}
		}
		if (ToWrite == 2)
		{
			if (KeyController.Opened()) name2 =KeyController.GetChar();
			else 
			{
			ToWrite=0;
			
			if (!Valid_Name(name2))
			name2 = Locale.pl2;
			}
		}


		// The two Escape checks cover opposite cases: from the start screen, or with several
		// players, it loads the main scene; on another screen with one player it only returns to
		// the start screen.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (State==0 || MainGui.CountPlayers>1)
			Application.LoadLevel("main");
		}
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (State>0 && MainGui.CountPlayers==1)
			State = 0;
		}
	}

	/// <summary>
	/// Saves the current settings to the config file, then builds a fresh StartPosition and loads
	/// the game scene.
	/// </summary>
	void Run()
	{

		string name=name2;

					System.IO.StreamWriter File = new System.IO.StreamWriter(FileConfig);
		
		File.WriteLine(name1);
		File.WriteLine(name2);
		if (color)
		File.WriteLine("w");
		else File.WriteLine("b");
		File.WriteLine(diff.ToString());
		File.Close();
		
		// The opponent is named Locale.Comp in single-player mode and name2 otherwise.
		if (MainGui.CountPlayers == 1)
			name = Locale.Comp;

		StartPosition = new GamePosition(0);
		// The player's name goes into name1 when playing white and into name2 when playing black.
		if (color)
		{
		StartPosition.name1 = name1;
		StartPosition.name2 = name;
		}
		else 
		{
		StartPosition.name2 = name1;
		StartPosition.name1 = name;
		}

		// This override comes after the names are placed, so with three players the names follow
		// the chosen side while the position is set up for white.
		if (MainGui.CountPlayers == 3)
				color = true;
		
		
		
		if (color)
		StartPosition.pl_color = 1;
		else 
		{
		StartPosition.pl_color = -1;
		StartPosition.color = -1;
			
			// For a single player on black, two Set calls change the starting position and "c3b4"
			// is stored as GameGUI.PrevMove before the scene loads.
			if (MainGui.CountPlayers==1)
				{
					StartPosition.Set(2, 5, 0);
					StartPosition.Set(1, 4 , 1);
					GameGUI.PrevMove = "c3b4";
				}
	
		}
		Application.LoadLevel("game");
		Debug.Log("StartFromMenu");
		Assets.GameData.start_game_count+=1;
		Assets.GameData.CheckStartOfGame();
	}
	void OnGUI() 
	{
		
		float BG_width=3.8f*camera.pixelHeight/8;
		float BG_x = (camera.pixelWidth-BG_width)/2;
		float BG_height = camera.pixelHeight/8;
		
		// Keeps the button at most 7/9 of the screen wide, scaling its height by the same factor.
		// Example: a 600 by 1000 screen gives 475 by 125; 475 exceeds 466, so it becomes 466 by
		// about 122.6.
		if (BG_width >7*camera.pixelWidth/9)
		{
			BG_height/=BG_width;
			BG_height*=7*camera.pixelWidth/9;
			BG_width =7*camera.pixelWidth/9;
			BG_x= (camera.pixelWidth-BG_width)/2;
		}



		GUI.skin=H;

		float button_y=camera.pixelHeight/4+camera.pixelHeight/10;
		float button_h = BG_height;

		
		GUI.DrawTexture(new Rect(camera.pixelWidth/9,1.05f*button_h + camera.pixelHeight/10,7*camera.pixelWidth/9,10), (Texture)Resources.Load("bg_polosa_rasdelitel"));


		if (State == 0)
		{
			if (MainGui.CountPlayers==1)
			GUI.Label(new Rect (0,camera.pixelHeight/10,camera.pixelWidth, BG_height), Locale.ONEPL, MainGui.GUI_LABEL);

		if (GUI.Button(new Rect(BG_x, 1.05f*button_y, BG_width, BG_height), Locale.NewGame, MainGui.GUI_BUTTON)) 
			{
				// Clearing IsRead here and for the load button makes the saved-games list reread
				// the file.
				IsRead = false;
					State = 1;

			}
			
			if (GUI.Button(new Rect(BG_x, 1.05f*button_y+BG_height*1.5f, BG_width, BG_height), Locale.LOADG, MainGui.GUI_BUTTON)) 
			{
				IsRead = false;
				State = 2;
					
			}

			if (GUI.Button(new Rect(1f*camera.pixelWidth/9, camera.pixelHeight-(camera.pixelWidth/6 + camera.pixelWidth/12), 2f*button_h/3, 2f*button_h/3), string.Empty, MainGui.GUI_BUTTON_Back)) 
			{
				Application.LoadLevel("main");
			}
		

		}

		if (State == 1)
		{
		
			GUI.Label (new Rect (0,camera.pixelHeight/10,camera.pixelWidth,button_h), Locale.Settings, MainGui.GUI_LABEL);

			GUI.Label (new Rect(camera.pixelWidth/9.45f,(float)(button_y+0.1*button_h),camera.pixelWidth/3,BG_height/3), Locale.PL1N, MainGui.GUI_LABEL_L);

			if (GUI.Button(new Rect(5*camera.pixelWidth/12, (float)(button_y + 0.1*button_h), camera.pixelWidth/2.11f, BG_height/3), name1, MainGui.GUI_INPUT))
			{
				ToWrite = 1;
				KeyController.OpenKey();
				KeyController.SetChar(name1, Locale.pl1);
			}

			if (MainGui.CountPlayers == 2)
			{
				GUI.Label (new Rect(camera.pixelWidth/9.45f,(float)(button_y+0.7*button_h),camera.pixelWidth/3,BG_height/3), Locale.PL2N, MainGui.GUI_LABEL_L);

				if (GUI.Button(new Rect(5*camera.pixelWidth/12, (float)(button_y + 0.7*button_h), camera.pixelWidth/2.11f, BG_height/3), name2, MainGui.GUI_INPUT))

				{
					ToWrite = 2;
					KeyController.OpenKey();
					KeyController.SetChar(name2, Locale.pl2);
				}
			}
			GUI.Label (new Rect(camera.pixelWidth/9.45f,(float)(button_y+1.3*button_h),camera.pixelWidth/3,BG_height/3), Locale.PLC, MainGui.GUI_LABEL_L);

			// With only two sides, both arrows simply toggle color.
			if (GUI.Button(new Rect(5*camera.pixelWidth/12-button_h/9, (float)(button_y + 1.3*button_h), BG_height/3, BG_height/3), string.Empty, MainGui.GUI_BUTTON_L))
			{
				color = !color;
			}

			if (GUI.Button(new Rect(8*camera.pixelWidth/9 + camera.pixelWidth/2.11f-camera.pixelWidth/2-button_h/9, (float)(button_y + 1.3*button_h), BG_height/3, BG_height/3), string.Empty, MainGui.GUI_BUTTON_R))
			{
				color = !color;
			}

			if (!color)
				GUI.DrawTexture(new Rect(0.63f*camera.pixelWidth, (float)(button_y + 1.3*button_h), BG_height/3, BG_height/3), (Texture2D)Resources.Load("bg_chicker_black"));
			else 
				GUI.DrawTexture(new Rect(0.63f*camera.pixelWidth, (float)(button_y + 1.3*button_h), BG_height/3, BG_height/3), (Texture2D)Resources.Load("bg_chicker_white"));

			if (MainGui.CountPlayers==1)
			{
				GUI.Label (new Rect(camera.pixelWidth/9.45f,(float)(button_y+1.9*button_h),camera.pixelWidth/3,BG_height/3), Locale.DFC, MainGui.GUI_LABEL_L);
				if (GUI.Button(new Rect(5*camera.pixelWidth/12-button_h/9, (float)(button_y + 1.9*button_h), BG_height/3, BG_height/3), string.Empty, MainGui.GUI_BUTTON_L))
				{
					// Adding 4 modulo 5 steps down with wraparound, so 0 becomes 4; the right
					// arrow steps up, so 4 becomes 0.
					diff = (diff+4)%5;
					
				}
				if (GUI.Button(new Rect(8*camera.pixelWidth/9 + camera.pixelWidth/2.11f-camera.pixelWidth/2-button_h/9, (float)(button_y + 1.9*button_h), BG_height/3, BG_height/3), string.Empty, MainGui.GUI_BUTTON_R))
				{
					diff = (diff+1)%5;
				}
				GUI.Label(new Rect(5*camera.pixelWidth/12, (float)(button_y + 1.9*button_h), 0.48f*camera.pixelWidth, BG_height/3), Locale.DiffName[diff], MainGui.GUI_LABEL_small);
			}

		



		// These OK and back buttons belong to the settings screen; back returns a single player to
		// the start screen and otherwise leaves to the main scene.
		if (GUI.Button(new Rect(8*camera.pixelWidth/9 -2f*button_h/3 , camera.pixelHeight-(camera.pixelWidth/6 + camera.pixelWidth/12), 2f*button_h/3, 2f*button_h/3), string.Empty, MainGui.GUI_BUTTON_O)) 
			{
				Run();
				
			}
		if (GUI.Button(new Rect(1f*camera.pixelWidth/9, camera.pixelHeight-(camera.pixelWidth/6 + camera.pixelWidth/12), 2f*button_h/3, 2f*button_h/3), string.Empty, MainGui.GUI_BUTTON_Back)) 
			{
			        if (MainGui.CountPlayers>1)
					Application.LoadLevel("main");
				if (MainGui.CountPlayers==1)
				State = 0;
			}


		}

		if (State == 2)
		{
			float load_button_height = button_h/2;
			float load_button_offset = button_h/10;
			
			// Rows that fit between a tenth of the height and the height divided by 1.7, rounded
			// to nearest. Example: 1000 high and 600 wide gives rows of about 61.3 plus 12.3
			// pixels, and 488.2 divided by 73.6 is 6.6, so 7 rows.
			int CountPage = System.Convert.ToInt32((camera.pixelHeight/1.7f - camera.pixelHeight/10)/(load_button_height+load_button_offset));

			GUI.Label (new Rect (0,camera.pixelHeight/10,camera.pixelWidth,camera.pixelHeight/8), Locale.SAVE, MainGui.GUI_LABEL);

			// Called every frame, but after the first parse IsRead makes it return right after the
			// existence check.
			Load();
			
			// The thumb's size of 1 comes off the end of the range, so the range is one longer than
			// the rows that don't fit, and at least 1 when every save fits on one page.
			LScrollValue = GUI.VerticalScrollbar(new Rect(0.94f*camera.pixelWidth, camera.pixelHeight/5 + camera.pixelHeight/10 - load_button_offset/2, 50f, CountPage*(load_button_height+load_button_offset)), LScrollValue, 1f, 0, System.Math.Max(CountNotation-CountPage+1,1), "VerticalScrollbar");
			LScroll =(int)LScrollValue;

			// Draws only the visible window of records, starting at LScroll for at most CountPage
			// rows, each placed by its offset from LScroll.
			for (int elem = LScroll; elem < CountNotation && elem < LScroll + CountPage; elem++) 
			{
				// The selected record is drawn 5 pixels wider on each side, with the selected
				// style.
				if (elem == Select) 
				{
					if (GUI.Button(new Rect(camera.pixelWidth / 9 - 5, camera.pixelHeight / 5 + camera.pixelHeight / 10 + (elem - LScroll)
					               * (load_button_height + load_button_offset),
					               7 * camera.pixelWidth / 9 + 10, load_button_height), SavePosition[elem].name, MainGui.GUI_BUTTON_Sel)) 
					{
						Select = elem;
					}

				}
				else {
					if (GUI.Button(new Rect(camera.pixelWidth / 9, camera.pixelHeight / 5 + camera.pixelHeight / 10 + (elem - LScroll)
					                   * (load_button_height + load_button_offset),
					                   7 * camera.pixelWidth / 9, load_button_height), SavePosition[elem].name, MainGui.GUI_BUTTON_N_Sel))
								{
										Select = elem;
								}

				}
				
				
			}
		
			if (GUI.Button(new Rect(1*camera.pixelWidth/9, 10*camera.pixelHeight/12+camera.pixelHeight/30, 2f*button_h/3, 2f*button_h/3), string.Empty, MainGui.GUI_BUTTON_Back)) 
					State = 0;
		
			if (Select>-1)
			{
				if (GUI.Button(new Rect(8*camera.pixelWidth/9 -2f*button_h/3 , 10*camera.pixelHeight/12+camera.pixelHeight/30, 2f*button_h/3, 2f*button_h/3), string.Empty, MainGui.GUI_BUTTON_O)) 
				{
				// Starting from a save hands that record to the game scene through StartPosition.
				StartPosition = SavePosition[Select];
				Application.LoadLevel("game");
					Debug.Log("StartGameFromSaves");
					Assets.GameData.start_game_count++;
					Assets.GameData.CheckStartOfGame();
				}
				if (GUI.Button(new Rect(camera.pixelWidth/2-button_h/3 , 10*camera.pixelHeight/12+camera.pixelHeight/30, 2f*button_h/3, 2f*button_h/3), string.Empty, MainGui.GUI_BUTTON_D)) 
					{
					// Later records shift down one slot and the count shrinks; the last slot is
					// not read afterwards because every loop stops at CountNotation.
					for (int i = Select+1; i<CountNotation; i++)
					SavePosition[i-1]=SavePosition[i];

					CountNotation--;
					// The selection moves to the previous record and is cleared when that record
					// is above the visible window. Example: with LScroll 3, deleting record 3
					// leaves Select 2, which is below 3, so Select becomes -1.
					Select--;

					if (Select<LScroll)
					Select=-1;
				// The file is rewritten from the shortened array and then reread, since SaveAll(0)
				// clears IsRead.
				SaveAll(0);
				Load();
					}

			}
		}
	
		
		
	}
}
