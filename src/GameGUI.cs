/*
 * Runs one checkers game on an 8x8 board. Play is against a native engine from the "SiDra" library
 * when MainGui.CountPlayers is 1, against a networked peer when it is 3, and with neither
 * otherwise. The static Position holds the board: the sign of a square is its side (+ white, −
 * black) and a magnitude of 1 or 2 picks the piece prefab. CreateMoveForNotation turns a move
 * string into steps on a small stack, and Update plays each step as a 25-frame slide before
 * handing it to the piece's move component. When move.Need_swap is set, SwapMove passes the turn,
 * runs Calc for game end, and then asks the engine, sends the move to the peer, or records the
 * position. Every INIT appends to the SaveGamePosition history that Back and Reset read, and OnGUI
 * draws the board info, the settings panel and the buttons.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Net;


public class GameGUI : MonoBehaviour
{

	/// <summary>
	/// Milliseconds a networked side may take before Update ends the game; TimeWait is reset to 0
	/// whenever a move is made or received.
	/// </summary>
	public const int MAX_WAIT_TIME = 10000;
	public static long TimeWait;
	public static GamePosition Position;
	public static GameObjPoint PointObj;
	public static float size;
	public static int EndGame;
	private GameObject WhiteField, BlackField;
	public static GameObject Item_b;
	public static GameObject Item_B;
	public static GameObject Item_w;
	public static GameObject Item_W;
	public static GameObject Item_H;
	private static GameObject Desk;
	private static GameObject Plashka;
	public static string PrevMove;
	public static bool Need_Refresh;
	/// <summary>
	/// Animation state for the step being played: SX, SY is the piece's current board position in
	/// fractional squares, FX, FY the target and dx, dy the total offset, so each frame adds one
	/// 25th of dx, dy.
	/// </summary>
	private static float SX, SY, FX, FY, dx, dy;
	private static bool Fight;
	private static GameObject obj;
	int SendNameDelay;

	public static int Stack_Count;
	private static string showmove;
	/// <summary>
	/// In network play this is the opponent's colour, and RPCCreateMoveForNotation gives the local
	/// side −BColor. Awake sets 1 for the connecting client and −1 for the server, so the client
	/// plays black; SwapMove rewrites it after every local move.
	/// </summary>
	private static int BColor;
	private static Texture Pl;
	private static Texture PlaskaTexture;
	private static Texture Clone_w, Clone_b, Clone_W, Clone_B;
	private static string FileConfig;
	private int Time_S;
	[System.Runtime.InteropServices.DllImport("SiDra")]
	public static extern void EI_SetupBoard(string a);
	
	[System.Runtime.InteropServices.DllImport("SiDra")]
	public static extern void EI_SetTimeControl(int time, int inc);
	
	[System.Runtime.InteropServices.DllImport("SiDra")]
	public static extern void EI_Think();
	
	[System.Runtime.InteropServices.DllImport("SiDra")]
	public static extern void EI_SetTime(int time, int otime);
	
	[System.Runtime.InteropServices.DllImport("SiDra")]
	public static extern void SetPath (string a);
	[System.Runtime.InteropServices.DllImport("SiDra")]
	public static extern void EI_Set_interv (int q);
	//Параметры
	public static bool BLACK_SERVER_PARAM = false;
	/// <summary>
	/// Pauses a network player may still start; only pausing decrements it, and RPCSet_Name resets
	/// it to 5.
	/// </summary>
	public static int pause_count = 5;
	public static bool pause = true;
	public static bool started = false;
	public static string IP_string = string.Empty;
	public static string Net_msg =string.Empty;
	private static string DeskSkin = "0";
	private static string WhiteShape = "0";
	private static string WhiteColor = "1";
	private static string BlackShape = "0";
	private static string BlackColor = "0";
	public static int State_Anim = 0;
	//для анимации
	static int Current = -1;
	private static bool Paused_Update;
	/// <summary>
	/// Position history used for Back and Reset; Cursor is the next free slot, so slot Cursor−1
	/// holds the position on screen.
	/// </summary>
	private static GamePosition[] SaveGamePosition = new GamePosition[3000];
	static int Cursor = 0;
	//Анимированные шаги
	struct Stack
	{
		/// <summary>
		/// One animated step: the piece slides from (sx, sy) to (fx, fy), and on a capture (prx,
		/// pry) is the square of the piece taken.
		/// </summary>
		public bool fight;
		public int sx, sy, fx, fy;
		public int prx, pry;
	}
	/// <summary>
	/// Holds at most 20 steps per move and Put_Stack writes without a bounds check, so
	/// IsValidNotation checks the step count of every move received over the network before it is
	/// queued.
	/// </summary>
	static Stack[] stack = new Stack[20];
	//Висит ли какая-либо плашка?
	public static int GUI_State = 0;
	//0 - нет, 1 - подтвреждение, 2 - настройки, 3 - справка;
	//Флаг боя
	public static bool CanFight()
	{
		// Only dark squares, where (i + j) is odd, ever hold pieces. A piece belongs to the side
		// to move when its sign matches Position.color, so while color is 0 (network side waiting)
		// this returns false.
		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				if ((i + j) % 2 == 1 &&
				    Position.color * Position.Get(i, j) > 0 &&
				    CanFight(i, j))
					return true;
		return false;
	}
	//Можно ли стать на эту клетку
	static bool Check(int x, int y, int tx, int ty)
	{
		//Выход за предел игрового поля
		if (tx < 0 || tx >= 8 || ty < 0 || ty >= 8)
			return false;
		//Если на конечной клетке стоят вражеские/свои фигуры
		if (Position.Get(x, y) * Position.Get(tx, ty) >= 0)
			return false;
		//Координаты врага
		int dx, dy;
		// (x, y) attacks the enemy on (tx, ty) and must land one square beyond it. Example: (2,5)
		// attacking (3,4) gives dy = 4 + (−1)/1 = 3 and dx = 3 + 1 = 4, so (4,3) must be empty.
		// Callers always pass a diagonal neighbour or a square farther along the same diagonal, so
		// the divisors are never zero.
		dy = ty + (ty - y) / Mathf.Abs(ty - y);
		dx = tx + (tx - x) / Mathf.Abs(tx - x);
		//Выход за предел игрового поля
		if (dx < 0 || dx >= 8 || dy < 0 || dy >= 8)
			return false;
		//Если враг уже взят
		if (Position.Get(dx, dy) != 0)
			return false;
		return true;
	}
	//Можно ли бить этой фигурой
	public static bool CanFight(int x, int y)
	{
		// A piece of magnitude 1 tests its four diagonal neighbours, backward ones included. Any
		// other piece scans each diagonal outward, passes over empty squares, stops at its own
		// colour, and tests only the first enemy it meets, with Check requiring the square
		// directly behind that enemy to be empty.
		int dx, dy;
		if (Mathf.Abs(Position.Get(x, y)) == 1)
		{
			dx = x + 1;
			dy = y - 1;
			if (Check(x, y, dx, dy))
				return true;
			dx = x - 1;
			dy = y - 1;
			if (Check(x, y, dx, dy))
				return true;
			dx = x - 1;
			dy = y + 1;
			if (Check(x, y, dx, dy))
				return true;
			dx = x + 1;
			dy = y + 1;
			if (Check(x, y, dx, dy))
				return true;
			
		}
		else
		{
			for (int k = 1; k <= 8; k++)
			{
				dx = x - k;
				dy = y - k;
				if (dx < 0 || dx >= 8 || dy < 0 || dy >= 8)
					break;
				if (Position.Get(dx, dy) == 0)
					continue;
				if (Position.Get(dx, dy) * Position.Get(x, y) > 0)
					break;
				if (Check(x, y, dx, dy))
					return true;
				break;
			}
			for (int k = 1; k <= 8; k++)
			{
				dx = x + k;
				dy = y - k;
				if (dx < 0 || dx >= 8 || dy < 0 || dy >= 8)
					break;
				if (Position.Get(dx, dy) == 0)
					continue;
				if (Position.Get(dx, dy) * Position.Get(x, y) > 0)
					break;
				if (Check(x, y, dx, dy))
					return true;
				break;
			}
			for (int k = 1; k <= 8; k++)
			{
				dx = x + k;
				dy = y + k;
				if (dx < 0 || dx >= 8 || dy < 0 || dy >= 8)
					break;
				if (Position.Get(dx, dy) == 0)
					continue;
				if (Position.Get(dx, dy) * Position.Get(x, y) > 0)
					break;
				if (Check(x, y, dx, dy))
					return true;
				break;
			}
			for (int k = 1; k <= 8; k++)
			{
				dx = x - k;
				dy = y + k;
				if (dx < 0 || dx >= 8 || dy < 0 || dy >= 8)
					break;
				if (Position.Get(dx, dy) == 0)
					continue;
				if (Position.Get(dx, dy) * Position.Get(x, y) > 0)
					break;
				if (Check(x, y, dx, dy))
					return true;
				break;
			}
			
		}
		return false;
	}
	//Для печати IP
	
	public static string LocalIPAddress()
	{
		string IP4Address=string.Empty;
		IPHostEntry IPHost = Dns.GetHostEntry(Dns.GetHostName());
		
		foreach (IPAddress IPA in IPHost.AddressList)
		{
			
			
		}
		return IP4Address;
	}
	/// <summary>
	/// The three network callbacks only store a text for the disconnect or failure in Net_msg; they
	/// do not change EndGame or pause.
	/// </summary>
	void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		Net_msg = info.ToString();
	}
	void OnFailedToConnect(NetworkConnectionError error)
	{
		Net_msg = error.ToString();
	}
	void OnPlayerDisconnected(NetworkPlayer player)
	{
		Net_msg = "Disconect";
	}
	void Awake()
	{
		// Any earlier connection is closed first, so reloading the scene starts from a clean
		// network state.
		Network.Disconnect();
		started = false;
		TimeWait = 0;
		// Mode 3 is network play: the client connects to IP_string and the host listens on the
		// same port 2500 for up to two connections. Both start paused and unstarted until
		// RPCSet_Name arrives. All other modes start running at once.
		if (MainGui.CountPlayers == 3)
		{
			pause = true;
			if (BLACK_SERVER_PARAM)
			{
				Network.Connect(IP_string, 2500);
				BColor = 1;
			}
			else
			{
				Network.InitializeServer (2, 2500, false); 
                BColor = -1;
            }
		}
		else
		{
			started = true;
			pause = false;
		}
	}
	//Можно ли двигаться этой фигурой
	static bool CheckMove(int x, int y, int tx, int ty)
	{
		//Выход за предел игрового поля
		if (tx < 0 || tx >= 8 || ty < 0 || ty >= 8)
			return false;
		//Если на конечной клетке стоят вражеские/свои фигуры
		if (Position.Get(tx, ty) != 0)
			return false;
		// Only the target square matters for a plain move: it must be on the board and empty.
		return true;
	}
	//Можно ли двигаться этой фигурой
	public static bool CanMove(int x, int y)
	{
		// A piece of magnitude 1 moves one row in the direction −value, so white (+1) goes to y−1
		// (up the screen) and black goes to y+1. Other pieces try all four neighbours; one free
		// neighbour is enough to prove a move exists.
		int dx, dy;
		if (Math.Abs(Position.Get(x, y)) == 1)
		{
			dx = x + 1;
			dy = -Position.Get(x, y) + y;
			if (CheckMove(x, y, dx, dy))
				return true;
			dx = x - 1;
			dy = -Position.Get(x, y) + y;
			if (CheckMove(x, y, dx, dy))
				return true;
		}
		else
		{
			dx = x + 1;
			dy = y + 1;
			if (CheckMove(x, y, dx, dy))
				return true;
			dx = x + 1;
			dy = y - 1;
			if (CheckMove(x, y, dx, dy))
				return true;
			dx = x - 1;
			dy = y - 1;
			if (CheckMove(x, y, dx, dy))
				return true;
			dx = x - 1;
			dy = y + 1;
			if (CheckMove(x, y, dx, dy))
				return true;
		}
		return false;
	}
	//Считает сколько шашек у игроков * определяет победу
	public static void Calc()
	{
		//Если конец игры - делать ничего нельзя
		if (EndGame != 0)
			return;
		// EndGame codes: +1 black has no pieces left, −1 white has none, +2 or −2 the side to move
		// (black or white) has no plain move and no capture. Later checks overwrite earlier ones,
		// so the −5 code does not survive when both counts are zero.
		int WhiteCount = 0, BlackCount = 0;
		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				if ((i + j) % 2 == 1)
				{
					if (Position.Get(i, j) < 0)
						BlackCount++;
					if (Position.Get(i, j) > 0)
						WhiteCount++;
				}
		//Ничья
		if (BlackCount == 0 && WhiteCount == 0)
		{
			EndGame = -5;
		}	
		if (BlackCount == 0)
			EndGame = +1;
		if (WhiteCount == 0)
			EndGame = -1;
		//Нет ходов - конец игры
		if (EndGame != 0)
			return;
		// Searching stops at the first piece of the side to move that can step or capture; only
		// when none exists is a blocked game recorded and Need_Refresh set.
		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				if ((i + j) % 2 == 1 && Position.Get(i, j) * Position.color > 0 && CanMove(i, j))
				{
					return;
				}
		if (CanFight())
			return;
		if (Position.color == -1)
			EndGame = +2;
		if (Position.color == +1)
			EndGame = -2;
		Need_Refresh = true;
	}
	/// <summary>
	/// Rebuilds the whole scene from Position: the board and panel prefabs, one piece object per
	/// occupied square at (size·i, −size·j), and the prefab and texture set picked by the skin
	/// arguments. Every call ends with SaveThis, so it also adds one history entry.
	/// </summary>
	static void INIT(string post_desk, string post_ches, string c1, string post_ches2, string c2)
	{
		//Создаем доску
		if (Desk != null)
			Destroy(Desk);
		Desk = Instantiate(Resources.Load<GameObject>("bg_doska_"+post_desk)) as GameObject;
		if (Plashka != null)
			Destroy(Plashka);
		Plashka = Instantiate(Resources.Load<GameObject>("bg_plashka_btn")) as GameObject;
		// Size 0.6 is the portrait layout picked in Start; the board and panel are moved and
		// scaled to fit it.
		if (size == 0.6f)
		{
			Desk.transform.position = new Vector3(2.09f, -2.088f, 0);
			Desk.transform.localScale = new Vector3(0.45f, 0.45f, 1);
			Plashka.transform.position = new Vector3(2.15f, -5.5f, 0);
			Plashka.transform.localScale = new Vector3(0.47f, 0.4f, 1);
		}
		
		EndGame = 0;
		//Дестроим все PointObj
		if (PointObj != null)
			for (int i = 0; i < 8; i++)
				for (int j = 0; j < 8; j++)
					if ((i + j) % 2 == 1 && PointObj.Get(i, j) != null)
						Destroy(PointObj.Get(i, j));
		// PointObj is replaced even when Position is null, so after the early return there are no
		// stale piece objects.
		PointObj = new GameObjPoint();
		//Устанавливаем в бот все враретные параметры
		if (MainGui.CountPlayers == 1)
		{
			// The engine settings and the path of the file it writes its move to are set only for
			// play against the engine; SwapMove reads that same file.
			EI_Set_interv (10 + MenuGUI.diff * 1000000);
			SetPath (Application.persistentDataPath + "//outfile.txt");
		}
		GameObject OBJ = null;
		if (Position == null)
			return;
		Item_b = Resources.Load<GameObject>("Item_b_" + c2 + "_" + post_ches2);
		Item_B = Resources.Load<GameObject>("Item_bb_" + c2 + "_" + post_ches2);
		Item_w = Resources.Load<GameObject>("Item_w_" + c1 + "_" + post_ches);
		Item_W = Resources.Load<GameObject>("Item_ww_" + c1 + "_" + post_ches);
		Clone_b = Resources.Load<Texture>("Item_s_" + c2 + "_clone");
		Clone_B = Resources.Load<Texture>("Item_b_" + c2 + "_clone");
		Clone_w = Resources.Load<Texture>("Item_s_" + c1 + "_clone");
		Clone_W = Resources.Load<Texture>("Item_b_" + c1 + "_clone");
		Item_H = Resources.Load<GameObject>("Item_help");
		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				if ((i + j) % 2 == 1)
				{
					int o = Position.Get(i, j);
					if (o == 0)
						continue;
					//Нарисовать фигуру по порядку
					if (o == +1)
						OBJ = Instantiate(Item_w) as GameObject;
					if (o == +2)
						OBJ = Instantiate(Item_W) as GameObject;
					if (o == -1)
						OBJ = Instantiate(Item_b) as GameObject;
					if (o == -2)
						OBJ = Instantiate(Item_B) as GameObject;
					OBJ.transform.localScale = new Vector3(size * 0.8f, size * 0.8f, 1);
					OBJ.transform.position = new Vector3(size * i, -size * j, 0);
					PointObj.Set(i, j, OBJ);
				}
		SaveThis();
		// MenuGUI.StartPosition now refers to the live Position object rather than to a copy.
		MenuGUI.StartPosition = Position;
	}
	void Read_Config()
	{
		// A missing file gets the defaults board 0, white shape 0 colour 1, black shape 0 colour
		// 0. The file must keep at least five lines in this order, the same order Save_Config
		// writes.
		if (!File.Exists(FileConfig))
		{ 
			string[] Arr = {"0", "0", "1", "0", "0"};
			File.WriteAllLines(FileConfig, Arr);
		}
		string[] Lines = File.ReadAllLines(FileConfig);
		DeskSkin = Lines[0];
		WhiteShape = Lines[1];
		WhiteColor = Lines[2];
		BlackShape = Lines[3];
		BlackColor = Lines[4];
	}
	void Save_Config()
	{
		StreamWriter SW = new StreamWriter(FileConfig);
		SW.WriteLine(DeskSkin);
		SW.WriteLine(WhiteShape);
		SW.WriteLine(WhiteColor);
		SW.WriteLine(BlackShape);
		SW.WriteLine(BlackColor);
		SW.Close();
	}
	void Start()
	{

		FileConfig = Application.persistentDataPath + "//config_game.txt";
		Read_Config();
		Pl = Resources.Load<Texture>("bg_plashka_game");
		PlaskaTexture = Resources.Load<Texture>("bg_plashka_btn");
		// A screen wider than 0.7 of its height uses piece size 0.8. Narrower screens use 0.6 with
		// the camera moved and the orthographic size raised to at least
		// pixelHeight·2.75/pixelWidth, so the board and panel stand in one column.
		if (Camera.main.pixelWidth > Camera.main.pixelHeight * 0.7f)
		{
			size = 0.8f;
		}
		else
		{
			Camera.main.transform.position = new Vector3(2.1f, -1f, -10);
			Camera.main.orthographicSize = Math.Max(Camera.main.pixelHeight * 5.5f / 2f / Camera.main.pixelWidth, Camera.main.orthographicSize);
			size = 0.6f;
		}
		Cursor = 0;
		move.Silent = 0;
		// Position is the menu's start position object itself, and INIT then puts the first
		// history entry in slot 0.
		Position = MenuGUI.StartPosition;
		INIT(DeskSkin, WhiteShape, WhiteColor, BlackShape, BlackColor);
		if (MenuGUI.StartPosition.pl_color == -1)
			Position.color = -1;
			

		Calc();
		// In network play both sides start with color 0, so neither can move. The server gets
		// colour 1 when the client's name arrives, and the client gets its colour with the first
		// move it receives. The client sends its name 150 frames after Start.
		if ((BLACK_SERVER_PARAM == true) && (MainGui.CountPlayers == 3))
		{
			Position.color = 0;
			SendNameDelay = 150;
		}
		if ((BLACK_SERVER_PARAM == false) && (MainGui.CountPlayers == 3))
		{
			Position.color = 0;
		}
	}//END START
	private static int DELAY_BUTTON_PUSH = 0;
	void Update()
	{
		// While this counts down the frames after a move finishes, the OnGUI buttons ignore
		// clicks.
		if (DELAY_BUTTON_PUSH > 0)
			DELAY_BUTTON_PUSH--;
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (GUI_State == 2)
				GUI_State = 0;
			else
				GUI_State = 1;
		}
		if ((MainGui.CountPlayers == 3) && (!pause))
		{
			// Timeout rule: past 10 s on one's own turn the local side loses (a black client gets
			// +1, a white host −1). Past 12 s while waiting on the peer the local side wins, so
			// the peer gets two extra seconds before being judged.
			TimeWait += (int)(Time.deltaTime * 1000);
			if (TimeWait > MAX_WAIT_TIME)
				if (Position.color == 0)
				{
					if (TimeWait > MAX_WAIT_TIME + 2 * 1000)
						if (BLACK_SERVER_PARAM)
							EndGame = -1;
						else
							EndGame = 1;
				}
				else
					if (BLACK_SERVER_PARAM)
						EndGame = +1;
					else
						EndGame = -1;
		}
		if (SendNameDelay > 0)
		{
			SendNameDelay--;
			if (SendNameDelay == 0)
				camera.networkView.RPC ("RPCSet_Name", RPCMode.Others, Position.name2);
		}
		if (size == 0.6f)
		{
			Camera.main.transform.position = new Vector3(2.11f, -1, -5);
		}
			
		//Анимация перемещения шашек
		if (move.Need_swap && !Paused_Update)
		{
			Paused_Update = true;
			return;
		}
		if (move.Need_swap)
		{
			SwapMove();
			move.Need_swap = false;
			Paused_Update = false;
		}
		// With steps queued, a State_Anim of 0 means starting the next step. Once Current passes
		// the last step, the batch ends: Calc runs, buttons are locked for 5 frames, the stack is
		// emptied and the final position is saved.
		if (Stack_Count == 0)
			return;
		if (Current == Stack_Count)
			return;
		if (State_Anim == 0)
		{
			Current++;
			if (Current == Stack_Count)
			{
				Calc();
				DELAY_BUTTON_PUSH = 5;
				Current = -1;
				Stack_Count = 0;
				showmove = move.prevmove;
				move.prevmove = string.Empty;
				SaveThis();
				return;
			}
			SX = stack[Current].sx;
			SY = stack[Current].sy;
			FX = stack[Current].fx;
			FY = stack[Current].fy;
			Fight = stack[Current].fight;
			
			dx = FX - SX;
			dy = FY - SY;
			
			obj = PointObj.Get((int)SX, (int)SY);
			// Each step lasts 25 frames. The position is set before the increment, so the last
			// frame shows 24/25 of the way, and MakeMove or MakeFight then completes the step.
			State_Anim = 25;
		}
		State_Anim--;
		if (!Fight)
		{
			obj.transform.position = new Vector3(SX * size, -SY * size, 0);
			SX += dx / 25f;
			SY += dy / 25f;
			if (State_Anim == 0)
			{
				move a = PointObj.Get(stack[Current].sx, stack[Current].sy).GetComponent<move>();
				a.MakeMove(stack[Current].fx, stack[Current].fy);
			}
		}
		else
		{
			// Capturing pieces are drawn at z = −1 while they slide, so they pass in front of the
			// piece being taken.
			obj.transform.position = new Vector3(SX * size, -SY * size, -1);
			SX += dx / 25f;
			SY += dy / 25f;
			if (State_Anim == 0)
			{
				move a = PointObj.Get(stack[Current].sx, stack[Current].sy).GetComponent<move>();
				a.MakeFight(stack[Current].fx, stack[Current].fy, stack[Current].prx, stack[Current].pry);
				// The captured square is cleared in Position right after MakeFight; the next
				// step's Check and the final Calc see the board without it.
				Position.Set(stack[Current].prx, stack[Current].pry, 0);
			}
		}
	}//END UPDATE
	
	//Закинуть на стэк :)
	static void Put_Stack(bool fight, int sx, int sy, int fx, int fy, int prx, int pry){
		// Appends one step at index Stack_Count with no capacity check; only network moves are
		// checked first, by IsValidNotation.
		stack[Stack_Count].sx = sx; stack[Stack_Count].sy = sy;stack[Stack_Count].fx = fx; stack[Stack_Count].fy = fy; stack[Stack_Count].prx = prx; stack[Stack_Count].pry = pry; stack[Stack_Count].fight = fight;
		Stack_Count++;
	}
	//Сохранить ход в памяти
	public static void SaveThis()
	{
		// Stores a deep copy of the 32 playable squares and the header fields, so later changes to
		// Position do not reach the history. Overwrites any slot at Cursor or beyond, which drops
		// undone positions.
		SaveGamePosition[Cursor] = new GamePosition();
		for (int i = 0; i < 32; i++)
		{
			SaveGamePosition[Cursor].Desk[i] = Position.Desk[i];
		}
		SaveGamePosition[Cursor].name1 = Position.name1;
		SaveGamePosition[Cursor].name2 = Position.name2;
		SaveGamePosition[Cursor].name = Position.name;
		SaveGamePosition[Cursor].color = Position.color;
		SaveGamePosition[Cursor].pl_color = Position.pl_color;
		Cursor++;
	}
	//Придать шашкам финальные значения
	static void Finally()
	{
		// Clears every square whose value has magnitude above 9; only such values are removed when
		// a move is complete.
		for (int i = 0; i < 32; i++)
		{
			if (Position.Desk[i] > 9 || Position.Desk[i] < -9)
			{
				Position.Desk[i] = 0;
			}
		}
	}
	//Проверка нотации хода, пришедшей по сети
	private static bool IsSquare(string a, int i)
	{
		// A square is a file letter a–h followed by a rank digit 1–8; the caller must ensure
		// a[i+1] exists.
		return a[i] >= 'a' && a[i] <= 'h' && a[i + 1] >= '1' && a[i + 1] <= '8';
	}
	/// <summary>
	/// Network moves come in two forms. A plain move is four to seven characters whose first four
	/// form two squares. A capture is at least eight characters, with a square every three
	/// characters: start, each captured piece, final square. So its length must be 3k+2, and
	/// "c1:d2:f4:g5" (11) passes. The loop repeats CreateMoveForNotation's landing search,
	/// rejecting a captured square that is not diagonal (a zero divisor) and a search that would
	/// run off the board.
	/// </summary>
	private static bool IsValidNotation(string a)
	{
		if (a == null || a.Length < 4)
			return false;
		if (a.Length < 8)
			return IsSquare(a, 0) && IsSquare(a, 2) && Stack_Count < stack.Length;
		if (a.Length % 3 != 2)
			return false;
		for (int i = 0; i < a.Length; i += 3)
			if (!IsSquare(a, i))
				return false;
		int LENGTH = a.Length - 2, steps = 0;
		int x = a[0] - 'a', y = 7 - (a[1] - '1');
		for (int i = 3; i < LENGTH; i += 3)
		{
			int prx = a[i] - 'a', pry = 7 - (a[i + 1] - '1');
			int tx = a[i + 3] - 'a', ty = 7 - (a[i + 4] - '1');
			if (prx == x || pry == y)
				return false;
			int dx = (prx - x) / Math.Abs(prx - x), dy = (pry - y) / Math.Abs(pry - y);
			int x1 = tx, y1 = ty;
			// A landing square on the board where the next captured piece lies diagonally from it
			// must exist. CreateMoveForNotation's own search has no bounds test, so a landing that
			// never matches is refused here.
			if (i < LENGTH - 3)
			{
				x1 = prx + dx;
				y1 = pry + dy;
				while (x1 >= 0 && x1 < 8 && y1 >= 0 && y1 < 8 && Math.Abs(tx - x1) != Math.Abs(ty - y1))
				{
					x1 += dx;
					y1 += dy;
				}
				if (x1 < 0 || x1 >= 8 || y1 < 0 || y1 >= 8)
					return false;
			}
			steps++;
			x = x1;
			y = y1;
		}
		// Steps equal the number of captured pieces, and together with the steps already queued
		// they must fit in the 20-slot stack.
		return Stack_Count + steps <= stack.Length;
	}
	[RPC] public void RPCCreateMoveForNotation(string a)
	{
		if (!IsValidNotation(a))
			return;
		// The receiver becomes the side to move (−BColor) before the opponent's move is queued,
		// and Update then animates it.
		Position.color = -BColor;
		CreateMoveForNotation(a);
	}
	[RPC] public void RPCSet_Name(string a)
	{
		// Receiving the peer's name starts the game. The client stores it as name1. The host
		// stores it as name2, takes colour 1 to move first, and replies with its own name1, so
		// each side ends up with both names.
		pause_count = 5;
		started = true;
		pause = false;
		if (BLACK_SERVER_PARAM)
			Position.name1 = a;
		else
		{
			Position.name2 = a;
			Position.color = 1;
			Camera.main.networkView.RPC ("RPCSet_Name", RPCMode.Others, Position.name1);
		}
	}
	[RPC] public void RPCPause(string a)
	{
		// Both sides flip their pause flag together, because the sender flips its own right after
		// sending this.
		pause = !pause;
	}
	public static void CreateMoveForNotation(string a)
	{
		// Rows are read bottom-up: rank '1' maps to y = 7, matching the board drawn with y growing
		// down the screen.
		TimeWait = 0;
		PrevMove = a;
		//Простой ход
		if (a.Length < 8)
		{
			int x, y, x1, y1;
			x = (a[0] - 'a');
			y = (a[1] - '1');
			x1 = (a[2] - 'a');
			y1 = (a[3] - '1');
			
			y = 7 - y;
			y1 = 7 - y1;
			
			Put_Stack(false, x, y, x1, y1, 0, 0);

		}
		else//Атака
		{
			// For each captured piece the step lands on the first square past it from which the
			// next captured piece lies on a diagonal. The last capture lands on the final listed
			// square. Example "c1:d2:f4:g5": from (2,7) over (3,6), land at (4,5) since f4 = (5,4)
			// is one diagonal away; then over (5,4) to g5 = (6,3), giving two stack steps.
			int x, y, x1, y1, prx, pry, tx, ty, dx, dy;
			int LENGTH = a.Length - 2;
			x = (a[0] - 'a');
			y = (a[1] - '1');
			
			y = 7 - y;
			for (int i = 3; i < LENGTH; i += 3)
			{
				prx = (a[i] - 'a');
				pry = (a[i + 1] - '1');
				
				pry = 7 - pry;

				tx = (a[i + 3] - 'a');
				ty = (a[i + 4] - '1');
				
				ty = 7 - ty;

				dx = (prx - x) / Math.Abs(prx - x); 
				dy = (pry - y) / Math.Abs(pry - y); 

				if (i < LENGTH - 3)
				{
					x1 = prx + dx;
					y1 = pry + dy;
					while(Math.Abs(tx - x1) != Math.Abs(ty - y1))
					{
						x1 += dx;
						y1 += dy;
					}
				}
				else
				{
					x1 = tx;
					y1 = ty;
				}
				Put_Stack(true, x, y, x1, y1, prx, pry);
				x = x1;
				y = y1;
			}
		}
	}
	/// <summary>
	/// Runs once a move's animation is finished. It clears marked squares through Finally, hands
	/// the turn to the other side and runs Calc. It stops early on a finished game, so no move is
	/// sent or asked for.
	/// </summary>
	public static void SwapMove()
	{
		TimeWait = 0;
		showmove = move.prevmove;
		move.prevmove = string.Empty;
		Finally();
		if (EndGame != 0)
			return;
		Position.color = -Position.color;
		Calc();
		if (MainGui.CountPlayers == 3)
		{
			// After sending the finished move, the local side stores the peer's colour in BColor
			// and sets color 0, which locks input until the reply arrives through
			// RPCCreateMoveForNotation.
			Camera.main.networkView.RPC ("RPCCreateMoveForNotation", RPCMode.Others, showmove);
			
			BColor = Position.color;
			Position.color = 0;
		}
		if (EndGame != 0)
			return;
		if (MainGui.CountPlayers == 1)
		{
			Stack_Count = 0;
			Current = -1;
			State_Anim = 0;
			string temp = string.Empty;
			// The engine gets the 32 dark squares row by row from the top, plus a letter for its
			// side. The colour is flipped back first, so after the reply is animated the player is
			// already the side to move without another SwapMove.
			for (int i = 0; i < 8; i++)
			{
				for (int j = 0; j < 8; j++)
					if ((j + i) % 2 == 1)
					{
						temp += Position.GetC(j, i);
					}
			}
			Position.color = -Position.color;
			if (Position.color == 1)
				temp += 'b';
			else
				temp += 'w';
			EI_SetupBoard(temp);
			
			EI_Think();
			// The engine's reply is read from the first line of the file whose path INIT set
			// through SetPath.
			string[] Lines = System.IO.File.ReadAllLines(Application.persistentDataPath + "//outfile.txt");
			CreateMoveForNotation(Lines[0]);
		}
		else
		{
			//Сохраняем ход
			SaveThis();
		}
	}
	public static void Reset()
	{
		//Если нужно еще проигрывать ходы
		if (Stack_Count != 0)
			return;
		//Ибо мы нажали обновить
		Cursor = 1;
		Position = new GamePosition ();
		for (int i = 0; i < 32; i++) {
			Position.Desk [i] = SaveGamePosition [Cursor-1].Desk [i];
		}
		Position.name1 = SaveGamePosition [Cursor-1].name1;
		Position.name2 = SaveGamePosition [Cursor-1].name2;
		Position.name = SaveGamePosition [Cursor-1].name;
		Position.color = SaveGamePosition [Cursor-1].color;
		Position.pl_color = SaveGamePosition [Cursor-1].pl_color;
		Cursor = 0;
		move.Silent = 0;
		INIT(DeskSkin, WhiteShape, WhiteColor, BlackShape, BlackColor);
	}
	void OnGUI()
	{
		GUI.depth = 11;
		// Once move.Silent passes 150, a full-screen Locale.DRAW notice replaces the game screen,
		// and its button loads the menu scene.
		if (move.Silent > 150)
		{
			GUI.DrawTexture(new Rect(0, 0, Camera.main.pixelWidth, Camera.main.pixelHeight), Resources.Load<Texture>("bg_plashka 1"));
			GUI.Label(new Rect(0, Camera.main.pixelHeight / 4, Camera.main.pixelWidth, Camera.main.pixelHeight / 6), Locale.DRAW, MainGui.GUI_LABEL);
			if (GUI.Button(new Rect(Camera.main.pixelWidth / 6, 3 * Camera.main.pixelHeight / 4, 2 * Camera.main.pixelWidth / 3, Camera.main.pixelHeight / 6), Locale.NewGame, MainGui.GUI_BUTTON))
			{
				Application.LoadLevel("menu");
			}
			return;
		}
		if (EndGame != 0)
		{
			POP.BLOCK = 5;
			return;
		}
		Need_Refresh = false;
		if (GUI_State == 2)
		{
			// The settings panel is scaled from the screen height, with row height dx shrunk so
			// the row width ww stays within 7/9 of the screen width.
			float dx = camera.pixelHeight / 8;
			float ww = 3.8f * camera.pixelHeight / 8;
			float h = camera.pixelHeight / 8;
			if (ww > 7f * camera.pixelWidth / 9f)
			{
				h /= ww;
				h *= 7f * camera.pixelWidth / 9f;
				ww = 7f * camera.pixelWidth / 9f;
			}
			dx = h;
			//Фон под настройками
			GUI.DrawTexture(new Rect(0, AdSDK.bannerHeight, Camera.main.pixelWidth, Camera.main.pixelHeight - AdSDK.bannerHeight), Resources.Load<Texture>("bg_plashka 2"));
			GUI.Label(new Rect(0, camera.pixelHeight / 10 + 30, Camera.main.pixelWidth, dx), Locale.Settings, MainGui.GUI_LABEL);
			GUI.DrawTexture(new Rect(camera.pixelWidth / 9, 1.05f * dx + camera.pixelHeight / 10 + 30, 7f * camera.pixelWidth / 9f, 10), Resources.Load<Texture>("bg_polosa_rasdelitel"));
			float Q = camera.pixelHeight / 4;
			float w = (8f * Camera.main.pixelWidth / 9f) - (0.6f * Camera.main.pixelWidth + dx) - (dx / 6);
			//Доска 0
			GUI.Label(new Rect(camera.pixelWidth / 9.45f, Q + 1 * dx, camera.pixelWidth / 3, dx / 3), Locale.SKINB, MainGui.GUI_LABEL_L);
			if (GUI.Button(new Rect(0.6f * camera.pixelWidth - w - dx / 6 - dx / 9, Q + 1 * dx, dx / 3, dx / 3), "", MainGui.GUI_BUTTON_L))
				DeskSkin = ((Convert.ToInt32(DeskSkin) + 2) % 3).ToString();
			if (GUI.Button(new Rect(0.6f * camera.pixelWidth + 1 * dx + w - dx / 9, Q + 1 * dx, dx / 3, dx / 3), "", MainGui.GUI_BUTTON_R))
				DeskSkin = ((Convert.ToInt32(DeskSkin) + 1) % 3).ToString();
			GUI.DrawTexture(new Rect(0.6f * camera.pixelWidth, Q + dx * 0.7f, dx, dx), Resources.Load<Texture2D>("bg_doska_" + DeskSkin + "_clone"));
			//Шашка 0
			GUI.Label(new Rect(camera.pixelWidth / 9.45f, Q + 2.2f * dx, camera.pixelWidth / 3, dx / 3), Locale.SKIN1, MainGui.GUI_LABEL_L);
			if (GUI.Button(new Rect(0.6f * camera.pixelWidth - w - dx / 6 - dx / 9, Q + 2.2f * dx, dx / 3, dx / 3), "", MainGui.GUI_BUTTON_L))
			{
				// Piece skins go through shapes 0–2 inside colours 0–3. Leaving either end of the
				// shape range moves to the next colour and skips the other side's colour. Example:
				// white shape 2, colour 1, black colour 2 → right arrow gives shape 0, colour 2,
				// then 3. Since the two colours always differ, one skip is enough.
				if (WhiteShape != "0")
					WhiteShape = (Convert.ToInt32(WhiteShape) - 1).ToString();
				else
				{
					WhiteShape = "2";
					WhiteColor = ((Convert.ToInt32(WhiteColor) + 3) % 4).ToString();
					if (WhiteColor == BlackColor)
						WhiteColor = ((Convert.ToInt32(WhiteColor) + 3) % 4).ToString();
				}
			}
			if (GUI.Button(new Rect(0.6f * camera.pixelWidth + 1 * dx + w - dx / 9, Q + 2.2f * dx, dx / 3, dx / 3), "", MainGui.GUI_BUTTON_R))
			{
				if (WhiteShape != "2")
					WhiteShape = (Convert.ToInt32(WhiteShape) + 1).ToString();
				else
				{
					WhiteShape = "0";
					WhiteColor = ((Convert.ToInt32(WhiteColor) + 1) % 4).ToString();
					if (WhiteColor == BlackColor)
						WhiteColor = ((Convert.ToInt32(WhiteColor) + 1) % 4).ToString();
				}
			}
			
			GUI.DrawTexture(new Rect(0.6f * camera.pixelWidth, Q + 1.9f * dx, dx, dx), Resources.Load<Texture2D>("bg_chicker_" + WhiteColor + "_" + WhiteShape));
			//Шашка 2
			GUI.Label(new Rect(camera.pixelWidth / 9.45f, Q + 3.4f * dx, camera.pixelWidth / 3, dx / 3), Locale.SKIN2, MainGui.GUI_LABEL_L);
			if (GUI.Button(new Rect(0.6f * camera.pixelWidth - w - dx / 6 - dx / 9, Q + 3.4f * dx, dx / 3, dx / 3), "", MainGui.GUI_BUTTON_L))
			{
				if (BlackShape != "0")
					BlackShape = (Convert.ToInt32(BlackShape) - 1).ToString();
				else
				{
					BlackShape = "2";
					BlackColor = ((Convert.ToInt32(BlackColor) + 3) % 4).ToString();	
					if (BlackColor == WhiteColor)
						BlackColor = ((Convert.ToInt32(BlackColor) + 3) % 4).ToString();	
				}	
			}
			if (GUI.Button(new Rect(0.6f * camera.pixelWidth + 1 * dx + w - dx / 9, Q + 3.4f * dx, dx / 3, dx / 3), "", MainGui.GUI_BUTTON_R))
			{
				if (BlackShape != "2")
					BlackShape = (Convert.ToInt32(BlackShape) + 1).ToString();
				else
				{
					BlackShape = "0";
					BlackColor = ((Convert.ToInt32(BlackColor) + 1) % 4).ToString();	
					if (BlackColor == WhiteColor)
						BlackColor = ((Convert.ToInt32(BlackColor) + 1) % 4).ToString();	
				}
			}
			GUI.DrawTexture(new Rect(0.6f * camera.pixelWidth, Q + 3.1f * dx, dx, dx), Resources.Load<Texture2D>("bg_chicker_" + BlackColor + "_" + BlackShape));
			if (GUI.Button(new Rect(8 * Camera.main.pixelWidth / 9 - 2 * dx / 3, Math.Max((Q + 4.5f * dx), camera.pixelHeight - (camera.pixelWidth / 6 + camera.pixelWidth / 12)), 2 * dx / 3, 2 * dx / 3), "", MainGui.GUI_BUTTON_O))
			{
				Save_Config();
				INIT(DeskSkin, WhiteShape, WhiteColor, BlackShape, BlackColor);
				// INIT has just appended the current position through SaveThis. Moving Cursor back
				// lets the next save overwrite it, so changing skins adds no undo step.
				Cursor--;
				GUI_State = 0;
				
			}
			return;
		}

		if (size == 0.6f)
		{
			GUI.DrawTexture(new Rect(Camera.main.pixelWidth / 11, Camera.main.pixelHeight / 6, 9f * Camera.main.pixelWidth / 11, Camera.main.pixelHeight / 6), Pl);
			GUI.Label(new Rect(Camera.main.pixelWidth / 11, Camera.main.pixelHeight / 6, 4.5f * Camera.main.pixelWidth / 11, Camera.main.pixelHeight / 12), Position.name1.Substring(0, Math.Min(11, Position.name1.Length)), MainGui.GUI_LABEL_Q);
			GUI.Label(new Rect(5.5f * Camera.main.pixelWidth / 11, Camera.main.pixelHeight / 6, 4.5f * Camera.main.pixelWidth / 11, Camera.main.pixelHeight / 12), Position.name2.Substring(0, Math.Min(11, Position.name2.Length)), MainGui.GUI_LABEL_Q);
			int n = 0;
			float cx = Camera.main.pixelWidth / 11 + Camera.main.pixelWidth / 40;
			float cy = Camera.main.pixelHeight / 6 + Camera.main.pixelHeight / 12;
			float dx = Camera.main.pixelWidth / 17;
			float dy = Camera.main.pixelHeight / 30;
			float Size = Math.Min(Camera.main.pixelWidth / 17f, Camera.main.pixelHeight / 30);
			// Remaining pieces are shown as small icons on the panel, men first and then kings,
			// six per row with a second row from the seventh on: white on the left half, black on
			// the right.
			for (int i = 0; i < 32; i++)
				if (Position.Desk[i] == +1)
				{
					if (n < 6)
						GUI.DrawTexture(new Rect(cx + n * dx, cy, Size, Size), Clone_w);
					else
						GUI.DrawTexture(new Rect(cx + (n - 6) * dx, cy + dy, Size, Size), Clone_w);
					n++;
				}
			for (int i = 0; i < 32; i++)
				if (Position.Desk[i] == +2)
				{
					if (n < 6)
						GUI.DrawTexture(new Rect(cx + n * dx, cy, Size, Size), Clone_W);
					else
						GUI.DrawTexture(new Rect(cx + (n - 6) * dx, cy + dy, Size, Size), Clone_W);
					n++;
				}
			n = 0;
			cx = Camera.main.pixelWidth / 11 + Camera.main.pixelWidth / 40 + 4.5f * Camera.main.pixelWidth / 11;
			for (int i = 0; i < 32; i++)
				if (Position.Desk[i] == -1)
				{
					if (n < 6)
						GUI.DrawTexture(new Rect(cx + n * dx, cy, Size, Size), Clone_b);
					else
						GUI.DrawTexture(new Rect(cx + (n - 6) * dx, cy + dy, Size, Size), Clone_b);
					n++;
				}
			for (int i = 0; i < 32; i++)
				if (Position.Desk[i] == -2)
				{
					if (n < 6)
						GUI.DrawTexture(new Rect(cx + n * dx, cy, Size, Size), Clone_B);
					else
						GUI.DrawTexture(new Rect(cx + (n - 6) * dx, cy + dy, Size, Size), Clone_B);
					n++;
				}
		}
		// End Cloning
		if (Time_S > 0)
		{
			GUI.Button(new Rect(Camera.main.pixelWidth / 15, Camera.main.pixelHeight / 2 - Camera.main.pixelWidth / 15, 13 * Camera.main.pixelWidth / 15, 2 * Camera.main.pixelWidth / 15), Locale.SAVED, MainGui.GUI_BUTTON_N_Sel);
			Time_S--;
		}
		// x is the size of a bottom-bar button and y the height of the bar from the bottom edge,
		// both taken from the screen width.
		float x = Camera.main.pixelWidth / 9;
		float y = Camera.main.pixelWidth / 6.8f;
		if (size == 0.6f)
		{
			x = Camera.main.pixelWidth / 7;
			y = Camera.main.pixelWidth / 6;
		}
		// In engine mode, while a move is queued, animating or waiting for SwapMove, the bar shows
		// only the THINKING label and no button can be pressed.
		if (move.Need_swap || Stack_Count != 0 || State_Anim != 0)
		{
			if (MainGui.CountPlayers == 1)
			{
				GUI.Button(new Rect(Camera.main.pixelWidth / 15, Camera.main.pixelHeight - y, 13 * Camera.main.pixelWidth / 15, y), Locale.THINK, MainGui.GUI_BUTTON_N_Sel);
				return;
			}
		}//END THINK
		if ((MainGui.CountPlayers) == 3 && (Position.color == 0) && !pause)
		{
			GUI.Button(new Rect(Camera.main.pixelWidth / 15, Camera.main.pixelHeight / 2 - Camera.main.pixelWidth / 15, 13 * Camera.main.pixelWidth / 15, 2 * Camera.main.pixelWidth / 15), "Waiting", MainGui.GUI_BUTTON_N_Sel);
		}
		if ((MainGui.CountPlayers == 3) && (pause))
		{
			GUI.Button(new Rect(Camera.main.pixelWidth / 15, Camera.main.pixelHeight / 2 - Camera.main.pixelWidth / 15, 13 * Camera.main.pixelWidth / 15, 2 * Camera.main.pixelWidth / 15), "Paused", MainGui.GUI_BUTTON_N_Sel);
		}
		if (MainGui.CountPlayers != 3) 
		{
			// Back and Reset are enabled only with at least two history entries, that is, with a
			// position before the current one.
			if (Cursor > 1)
			{
				if (GUI.Button(new Rect(Camera.main.pixelWidth / 15 + 1 * Camera.main.pixelWidth / 5.4f, Camera.main.pixelHeight - y, x, x), "", MainGui.GUI_BUTTON_Back)
				    && DELAY_BUTTON_PUSH == 0)
				{
					if (Stack_Count != 0)
						return;
					//O_o НАЗАД НА 1 КЛЕТКУ НАЗАД!!!
					Cursor -= 2;
					Position = new GamePosition ();
					for (int i = 0; i < 32; i++) {
						Position.Desk [i] = SaveGamePosition [Cursor].Desk [i];
					}
					Position.name1 = SaveGamePosition [Cursor].name1;
					Position.name2 = SaveGamePosition [Cursor].name2;
					Position.name = SaveGamePosition [Cursor].name;
					Position.color = SaveGamePosition [Cursor].color;
					Position.pl_color = SaveGamePosition [Cursor].pl_color;
					INIT(DeskSkin, WhiteShape, WhiteColor, BlackShape, BlackColor);
				}//END BACK
				if (GUI.Button(new Rect(Camera.main.pixelWidth / 15 + 2 * Camera.main.pixelWidth / 5.4f, Camera.main.pixelHeight - y, x, x), "", MainGui.GUI_BUTTON_Reset)
				    && DELAY_BUTTON_PUSH == 0)
				{
					if (Stack_Count != 0)
						return;
					// Reset only sets POP.BLOCK to 2 here; Reset() itself does not run from this
					// button.
					POP.BLOCK = 2;
				}//END RESET
			}
			else
			{
				GUI.Button(new Rect(Camera.main.pixelWidth / 15 + 1 * Camera.main.pixelWidth / 5.4f, Camera.main.pixelHeight - y, x, x), "", MainGui.GUI_BUTTON_N_Back);
				GUI.Button(new Rect(Camera.main.pixelWidth / 15 + 2 * Camera.main.pixelWidth / 5.4f, Camera.main.pixelHeight - y, x, x), "", MainGui.GUI_BUTTON_N_Reset);
			}
			if (GUI.Button(new Rect(Camera.main.pixelWidth / 15 + 3 * Camera.main.pixelWidth / 5.4f, Camera.main.pixelHeight - y, x, x), "", MainGui.GUI_BUTTON_Setting)
			    && DELAY_BUTTON_PUSH == 0)
			{
				GUI_State = 2;
			}
			if (GUI.Button(new Rect(Camera.main.pixelWidth / 15 + 4 * Camera.main.pixelWidth / 5.4f - 1, Camera.main.pixelHeight - y, x, x), "", MainGui.GUI_BUTTON_S)
			    && DELAY_BUTTON_PUSH == 0)
			{
				if (Stack_Count != 0)
					return;
				// MenuGUI.SaveAll is skipped while steps are still queued, so only a settled
				// position is saved.
				Time_S = 100;
				MenuGUI.SaveAll();
			}//END SAVE
		}
		if (GUI.Button(new Rect(Camera.main.pixelWidth / 13.99f, Camera.main.pixelHeight - y, x, x), "", MainGui.GUI_BUTTON_Home)
		    && DELAY_BUTTON_PUSH == 0)
		{
			GUI_State = 1;
		}//END HOME
		// The network pause button sits where Save is in other modes. Pausing needs a pause left,
		// an active turn and no pause in force; unpausing is allowed whenever a started game is
		// paused.
		if ((MainGui.CountPlayers == 3) && ((pause_count > 0 && Position.color != 0 && !pause) || (pause && started)))
		{
			if (GUI.Button (new Rect (Camera.main.pixelWidth / 15 + 4 * Camera.main.pixelWidth / 5.4f - 1, Camera.main.pixelHeight - y, x, x), "", MainGui.GUI_BUTTON_S))
			{
				if (!pause)
					pause_count--;
				Camera.main.networkView.RPC("RPCPause", RPCMode.Others, string.Empty);
				pause = !pause;
			}
		}
		if (MainGui.CountPlayers == 3)
			GUI.Label (new Rect (Camera.main.pixelWidth / 15 + 2 * Camera.main.pixelWidth / 5.4f, Camera.main.pixelHeight - y, 2 * x, x), (TimeWait / 1000).ToString (), MainGui.GUI_LABEL);
	
		// A Home press or Escape sets GUI_State 1, which is passed on each frame as POP.BLOCK 1.
		if (GUI_State == 1)
			POP.BLOCK = 1;
		if (EndGame != 0)
			return;
	}//END OnGUI
}
