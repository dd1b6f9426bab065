/*
 * Draws modal overlays over the game scene according to the static BLOCK value: 0 draws nothing, 1
 * asks to exit, 2 asks to restart, and any other value shows the end-of-game result. While an
 * overlay shows, BLACK.Block is false, and dismissing a dialog sets it back to true together with
 * BLOCK 0 and GameGUI.GUI_State 0. The result screen reads GameGUI.EndGame and GameGUI.Position to
 * name the winner and sends one analytics event per game through the Sending flag, which
 * MenuGUI.Start clears. Escape closes the exit dialog but leaves to the main scene from the
 * restart dialog.
 */
using UnityEngine;

public class POP : MonoBehaviour 
{
	public static int BLOCK = 0;
	/// <summary>
	/// Set on the first result frame so the analytics event is not sent again.
	/// </summary>
	public static bool Sending;

	void Start () 
	{
		BLOCK = 0;
	}


	void Exit () 
	{
		Application.LoadLevel("main");
	}

	void Update()
	{
		// This check runs first and sets BLOCK to 0, so one Escape press cannot also reach the
		// BLOCK 2 branch below in the same frame.
		if (Input.GetKeyUp(KeyCode.Escape))
			if (BLOCK == 1) 
			{
				BLOCK = 0;
				BLACK.Block = true;
				GameGUI.GUI_State = 0;
			}

		// Escape in the restart dialog leaves to the main scene instead of only closing the
		// dialog.
		if (Input.GetKeyUp(KeyCode.Escape))
			if (BLOCK == 2) 
			{
				Exit();
			}
	}
	
	void OnGUI()
	{

		
		if (BLOCK == 0)
						return;
		// Depth 9 orders this overlay against other OnGUI drawing; BLACK.Block is cleared on every
		// frame an overlay shows.
		GUI.depth = 9;
		BLACK.Block = false;						
		// Button size here comes from the screen width, whereas the menu scales it from the
		// height.
		float BG_width=3.8f*camera.pixelWidth/8;
		float BG_x = (camera.pixelWidth-BG_width)/2;
		float BG_height = camera.pixelWidth/8;
		
		if (BG_width >7*camera.pixelWidth/9)
		{
			BG_height/=BG_width;
			BG_height*=7*camera.pixelWidth/9;
			BG_width =7*camera.pixelWidth/9;
			BG_x= (camera.pixelWidth-BG_width)/2;
		}	

		float button_h=BG_height;
		
		// отображение выхода
		if (BLOCK == 1) 
		{
			GUI.DrawTexture (new Rect (Camera.main.pixelWidth /  16, Camera.main.pixelHeight /2-0.44f*Camera.main.pixelWidth, 0.88f*Camera.main.pixelWidth, 0.88f*Camera.main.pixelWidth), Resources.Load ("bg_plashka 3") as Texture);

			GUI.Label (new Rect (0,Camera.main.pixelHeight/2-Camera.main.pixelWidth/3,Camera.main.pixelWidth,Camera.main.pixelWidth/6), Locale.EXIT, MainGui.GUI_LABEL);
		
		if (GUI.Button(new Rect(camera.pixelWidth / 4, Camera.main.pixelHeight / 2.3f,  1f*camera.pixelWidth / 2, Camera.main.pixelWidth / 8), Locale.YES, MainGui.GUI_BUTTON_Z))
			{
				Exit();
			}
		
			if (GUI.Button(new Rect(camera.pixelWidth / 4, Camera.main.pixelHeight / 2.3f + Camera.main.pixelWidth / 6,  1f*camera.pixelWidth / 2, Camera.main.pixelWidth / 8), Locale.NO, MainGui.GUI_BUTTON_Z)) 
			{

				BLACK.Block = true;
				BLOCK = 0;
				GameGUI.GUI_State = 0;
			}

			return;
			
		}

		// отображение рестарта
		if (BLOCK == 2) 
		{
			GUI.DrawTexture (new Rect (Camera.main.pixelWidth /  16, Camera.main.pixelHeight/2-0.44f*Camera.main.pixelWidth, 0.88f*Camera.main.pixelWidth, 0.88f*Camera.main.pixelWidth), Resources.Load ("bg_plashka 3") as Texture);

			GUI.Label (new Rect (0,Camera.main.pixelHeight/2-Camera.main.pixelWidth/3,Camera.main.pixelWidth,Camera.main.pixelWidth/6), Locale.RESTART, MainGui.GUI_LABEL);		
			if (GUI.Button(new Rect(camera.pixelWidth / 4.0f, Camera.main.pixelHeight / 2.3f,  1.0f*camera.pixelWidth / 2.0f, Camera.main.pixelWidth / 8), Locale.YES, MainGui.GUI_BUTTON_Z))
			{
				// Confirming a restart resets GameGUI, closes the dialog and counts a new game
				// start.
				GameGUI.Reset();
				BLACK.Block = true;
				BLOCK = 0;
				GameGUI.GUI_State = 0;
					Debug.Log("RestartGame");
					Assets.GameData.start_game_count+=1;
					Assets.GameData.CheckStartOfGame();
			
			}


			if (GUI.Button(new Rect(camera.pixelWidth / 4, Camera.main.pixelHeight / 2.3f + Camera.main.pixelWidth / 6,  1f*camera.pixelWidth / 2, Camera.main.pixelWidth / 8), Locale.NO, MainGui.GUI_BUTTON_Z)) 
			{

				BLACK.Block = true;
				BLOCK = 0;
				GameGUI.GUI_State = 0;
			}
			
			return;
			
		}


		int ES = GameGUI.EndGame;
		GamePosition P = GameGUI.Position;

		// Only the first result frame sends the event, chosen by player count.
		if (!Sending)
		{
			if (MainGui.CountPlayers==1)
                AdSDK.SendEvent("playedOnePlayer");
            else AdSDK.SendEvent("playedTwoPlayer");
		
		}

		if (!Sending)
			Sending = true;

		
		
		GUI.DrawTexture (new Rect (Camera.main.pixelWidth /  16, Camera.main.pixelHeight /2-0.45f*Camera.main.pixelWidth, 0.88f*Camera.main.pixelWidth, 0.88f*Camera.main.pixelWidth), Resources.Load ("bg_plashka 3") as Texture);
		
		// An EndGame of -5 shows a fixed label with no back button and stops there.
		if (ES == -5) 
		{

			GUI.Label (new Rect(0,Camera.main.pixelHeight/2-0.35f*Camera.main.pixelWidth,Camera.main.pixelWidth,Camera.main.pixelHeight/6), "WTF", MainGui.GUI_LABEL);

			return;
			
		}


		// The sign of EndGame picks the winner: positive names name1, negative name2. When that
		// sign is opposite to pl_color outside two-player mode, the sad face is shown. Example:
		// pl_color 1 and EndGame -1 show name2 with the sad face.
		if (((ES < 0) && (P.pl_color > 0)) || ((ES > 0) && (P.pl_color < 0))) 
		{
			if (MainGui.CountPlayers!= 2)
			{
				string pl = P.name2;
				if (ES > 0)
					pl = P.name1;
				GUI.Label(new Rect(0,Camera.main.pixelHeight/2-0.45f*Camera.main.pixelWidth+0.053f*Camera.main.pixelWidth,Camera.main.pixelWidth, 0.3f*Camera.main.pixelWidth-0.053f*Camera.main.pixelWidth), pl + Locale.Win, MainGui.GUI_LABEL);
				GUI.DrawTexture(new Rect(3*Camera.main.pixelWidth / 8, Camera.main.pixelHeight / 2 - 0.15f*Camera.main.pixelWidth, Camera.main.pixelWidth / 4, Camera.main.pixelWidth / 4), Resources.Load("bg_smile_sad") as Texture);
				// The y position centres the button in the gap between the bottom of the face and
				// the bottom of the panel. Example: width 600 gives a panel bottom at half height
				// plus 258, a face bottom at plus 60 and a button height of 75, a gap of 123, so y
				// is half height plus 121.5.
				if (GUI.Button(new Rect(BG_x, Camera.main.pixelHeight / 2 - 0.45f*Camera.main.pixelWidth + 0.88f*Camera.main.pixelWidth - button_h - 0.5f*(Camera.main.pixelHeight /2-0.45f*Camera.main.pixelWidth+0.88f*Camera.main.pixelWidth-(Camera.main.pixelHeight /2-0.15f*Camera.main.pixelWidth + Camera.main.pixelWidth/4)- button_h),  BG_width, button_h), Locale.Back_menu, MainGui.GUI_BUTTON_Z)) 
				{
					Exit();
                    Debug.Log("GameEnd");
                    Assets.GameData.game_count+=1;
                    Assets.GameData.CheckGameCount();
				}

			}
		
		}
		
		// Matching signs, a zero pl_color or any two-player game show the happy face; this
		// condition excludes the branch above, so at most one result draws. With EndGame 0 only a
		// two-player game draws here, naming name1.
		if (((ES > 0) && (P.pl_color >= 0)) || ((ES < 0) && (P.pl_color <= 0)) || MainGui.CountPlayers == 2) 
		{
			string pl = P.name1;
			if (ES < 0)
				pl = P.name2;
			GUI.Label(new Rect(0,Camera.main.pixelHeight/2-0.45f*Camera.main.pixelWidth+0.053f*Camera.main.pixelWidth,Camera.main.pixelWidth,0.3f*Camera.main.pixelWidth-0.053f*Camera.main.pixelWidth), pl + Locale.Win, MainGui.GUI_LABEL);
			GUI.DrawTexture(new Rect(3*Camera.main.pixelWidth / 8, Camera.main.pixelHeight / 2 - 0.15f*Camera.main.pixelWidth, Camera.main.pixelWidth / 4, Camera.main.pixelWidth / 4), Resources.Load("bg_smile_happy") as Texture);
			if (GUI.Button(new Rect(BG_x, Camera.main.pixelHeight / 2 - 0.45f*Camera.main.pixelWidth + 0.88f*Camera.main.pixelWidth - button_h - 0.5f*(Camera.main.pixelHeight /2-0.45f*Camera.main.pixelWidth+0.88f*Camera.main.pixelWidth-(Camera.main.pixelHeight /2-0.15f*Camera.main.pixelWidth + Camera.main.pixelWidth/4)- button_h),  BG_width, button_h), Locale.Back_menu, MainGui.GUI_BUTTON_Z)) 
			                            
			{
				// Leaving the result screen counts a finished game after the scene change is
				// requested.
				Exit();
                Debug.Log("GameEnd");
                Assets.GameData.game_count+=1;
                Assets.GameData.CheckGameCount();
				
			}
		}
	}
	
	
	
}
