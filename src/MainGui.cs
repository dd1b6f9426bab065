/*
 * Runs the start menu. Start resets shared static flags of other screens, drops any network
 * connection, and builds the static GUIStyles that this and other classes draw with, sizing fonts
 * from the main camera's pixel size. Update toggles State when Escape is released. OnGUI draws
 * either the exit dialog or the one-player and two-player buttons, which set CountPlayers and load
 * the "Menu" scene. The styles and CountPlayers are static, so they keep their values after the
 * scene changes.
 */
using UnityEngine;

public class MainGui : MonoBehaviour {

    
    
    /// <summary>
    /// Number of human players picked on this screen: 1 or 2. Start sets it to 1, and it keeps its
    /// value across the level load that OnGUI triggers.
    /// </summary>
    public static int CountPlayers;

    public static GUIStyle GUI_BUTTON;
    public static GUIStyle GUI_BUTTON_Z;
    
    public static GUIStyle GUI_LABEL;
    public static GUIStyle GUI_LABEL_Q;
    public static GUIStyle GUI_LABEL_L;
    public static GUIStyle GUI_LABEL_small;

    public static GUIStyle GUI_BUTTON_L;
    public static GUIStyle GUI_BUTTON_R;

    public static GUIStyle GUI_BUTTON_LL;
    public static GUIStyle GUI_BUTTON_RR;

    public static GUIStyle GUI_BUTTON_N_L;
    public static GUIStyle GUI_BUTTON_N_R;

    public static GUIStyle GUI_BUTTON_D;

    public static GUIStyle GUI_BUTTON_S;

    public static GUIStyle GUI_BUTTON_Q;

    public static GUIStyle GUI_BUTTON_O;

    public static GUIStyle GUI_BUTTON_N_Sel;
    public static GUIStyle GUI_BUTTON_Sel;

    public static GUIStyle GUI_INPUT;

    public static GUIStyle GUI_Scroll;

    public static GUIStyle GUI_BUTTON_Setting;
    public static GUIStyle GUI_BUTTON_Home;
    public static GUIStyle GUI_BUTTON_Back;
    public static GUIStyle GUI_BUTTON_Reset;
    public static GUIStyle GUI_BUTTON_N_Back;
    public static GUIStyle GUI_BUTTON_N_Reset;

    /// <summary>
    /// 0 shows the two player buttons and 1 shows the exit dialog. Update and OnGUI switch on this
    /// value.
    /// </summary>
    int State;
    void Start()
    {
        // Compares the name of the SystemLanguage enum value, so only the exact name "Russian"
        // selects Russian text.
        if(Application.systemLanguage.ToString()=="Russian")
        Locale.SetLocaleRus();
        // Static fields keep their values when scenes change, so these flags of other classes are
        // set here again each time this scene starts.
        GameGUI.EndGame = 0;
        POP.BLOCK = 0;
        BLACK.Block = true;
        POP.Sending = false;
        GameGUI.GUI_State = 0;
        // Ends any connection made with Unity's legacy Network API before the menu is used.
        Network.Disconnect();
        GUI_BUTTON = new GUIStyle();
        GUI_BUTTON.alignment = TextAnchor.MiddleCenter;
        GUI_BUTTON.normal.textColor = new Color(1f, 0.8f, 0.7f);
        GUI_BUTTON.active.textColor = new Color(1f, 0.8f, 0.7f);
        GUI_BUTTON.normal.background = (Texture2D)Resources.Load("btn_newGame_normal");
        GUI_BUTTON.active.background = (Texture2D)Resources.Load("btn_onePlayer_push");
        // Uses the smaller of two limits so the text fits on both tall and wide screens. At
        // 720x1280, 720/10 = 72 and 1280/15 = 85, so the size is 72.
        GUI_BUTTON.fontSize = Mathf.Min((int)Camera.main.pixelWidth / 10, (int)Camera.main.pixelHeight / 15);

        GUI_BUTTON_Z = new GUIStyle();
        GUI_BUTTON_Z.alignment = TextAnchor.MiddleCenter;
        GUI_BUTTON_Z.normal.textColor = new Color(1f, 0.8f, 0.7f);
        GUI_BUTTON_Z.active.textColor = new Color(1f, 0.8f, 0.7f);
        GUI_BUTTON_Z.normal.background = (Texture2D)Resources.Load("btn_newGame_normal");
        GUI_BUTTON_Z.active.background = (Texture2D)Resources.Load("btn_onePlayer_push");
        GUI_BUTTON_Z.fontSize = (int)Camera.main.pixelWidth / 20;

        GUI_BUTTON_Setting = new GUIStyle();
        GUI_BUTTON_Setting.normal.background = (Texture2D)Resources.Load("btn_seting_normal");
        GUI_BUTTON_Setting.active.background = (Texture2D)Resources.Load("btn_seting_push");
		
		GUI_BUTTON_Home = new GUIStyle();
        GUI_BUTTON_Home.normal.background = (Texture2D)Resources.Load("btn_home_normal");
        GUI_BUTTON_Home.active.background = (Texture2D)Resources.Load("btn_home_push");
		
		GUI_BUTTON_Back = new GUIStyle();
        GUI_BUTTON_Back.normal.background = (Texture2D)Resources.Load("btn_step_back_normal");
        GUI_BUTTON_Back.active.background = (Texture2D)Resources.Load("btn_step_back_push");
		
		
		GUI_BUTTON_Reset = new GUIStyle();
        GUI_BUTTON_Reset.normal.background = (Texture2D)Resources.Load("btn_start_again_normal");
        GUI_BUTTON_Reset.active.background = (Texture2D)Resources.Load("btn_start_again_push");
		
		GUI_BUTTON_N_Back = new GUIStyle();
        GUI_BUTTON_N_Back.normal.background = (Texture2D)Resources.Load("btn_step_back_dontactiv");
        GUI_BUTTON_N_Back.active.background = (Texture2D)Resources.Load("btn_step_back_dontactiv");
		
		
		GUI_BUTTON_N_Reset = new GUIStyle();
        GUI_BUTTON_N_Reset.normal.background = (Texture2D)Resources.Load("btn_start_again_dontactiv");
        GUI_BUTTON_N_Reset.active.background = (Texture2D)Resources.Load("btn_start_again_dontactiv");
		

        GUI_BUTTON_Sel = new GUIStyle();
        GUI_BUTTON_Sel.alignment = TextAnchor.MiddleCenter;
        GUI_BUTTON_Sel.normal.textColor = new Color(1f, 0.8f, 0.7f);
        GUI_BUTTON_Sel.normal.background = (Texture2D)Resources.Load("bg_ocno_push");
        GUI_BUTTON_Sel.fontSize = (int)Camera.main.pixelWidth / 22;

        GUI_BUTTON_N_Sel = new GUIStyle();
        GUI_BUTTON_N_Sel.alignment = TextAnchor.MiddleCenter;
        GUI_BUTTON_N_Sel.normal.textColor = new Color(1f, 0.8f, 0.7f);
        GUI_BUTTON_N_Sel.normal.background = (Texture2D)Resources.Load("bg_ocno");
        GUI_BUTTON_N_Sel.fontSize = (int)Camera.main.pixelWidth / 22;

        GUI_LABEL = new GUIStyle();
        GUI_LABEL.normal.textColor = new Color(1f, 0.8f, 0.7f);
        GUI_LABEL.fontSize = (int)Camera.main.pixelWidth / 10;
        GUI_LABEL.alignment = TextAnchor.MiddleCenter;
		 GUI_LABEL.font = (Font) Resources.Load("STM65");

        GUI_LABEL_Q = new GUIStyle();
        GUI_LABEL_Q.normal.textColor = new Color(1f, 0.8f, 0.7f);
        GUI_LABEL_Q.fontSize = (int)Camera.main.pixelWidth / 20;
        GUI_LABEL_Q.alignment = TextAnchor.MiddleCenter;
		 GUI_LABEL_Q.font = (Font) Resources.Load("STM65");

        GUI_LABEL_small = new GUIStyle();
        GUI_LABEL_small.normal.textColor = new Color(1f, 0.8f, 0.7f);
        GUI_LABEL_small.fontSize = (int)Camera.main.pixelWidth / 25;
        GUI_LABEL_small.alignment = TextAnchor.MiddleCenter;

        GUI_LABEL_L = new GUIStyle();
        GUI_LABEL_L.normal.textColor = new Color(1f, 0.8f, 0.7f);
        GUI_LABEL_L.fontSize = (int)Camera.main.pixelWidth / 25;
        GUI_LABEL_L.alignment = TextAnchor.MiddleLeft;
		 GUI_LABEL_L.font = (Font) Resources.Load("STM65");
        GUI_INPUT = new GUIStyle();
        GUI_INPUT.fontSize = (int)Camera.main.pixelWidth / 30;
        GUI_INPUT.normal.textColor = new Color(1f, 0.8f, 0.7f);
        GUI_INPUT.normal.background = (Texture2D)Resources.Load("bg_pole_voda_inf");
        GUI_INPUT.alignment = TextAnchor.MiddleCenter;

        GUI_BUTTON_L = new GUIStyle();
        GUI_BUTTON_L.normal.background = (Texture2D)Resources.Load("bg_arow_left");
        GUI_BUTTON_L.active.background = (Texture2D)Resources.Load("bg_arow_left_push");

        GUI_BUTTON_R = new GUIStyle();
        GUI_BUTTON_R.normal.background = (Texture2D)Resources.Load("bg_arow_right");
        GUI_BUTTON_R.active.background = (Texture2D)Resources.Load("bg_arow_right_push");

        // A null background draws no texture, so buttons with these styles show only their
        // content.
        GUI_BUTTON_LL = new GUIStyle();
        GUI_BUTTON_LL.normal.background = null;
        GUI_BUTTON_LL.active.background = null;

        GUI_BUTTON_RR = new GUIStyle();
        GUI_BUTTON_RR.normal.background = null;
        GUI_BUTTON_RR.active.background = null;

        // The pushed texture is used for both states, so these buttons look pressed and do not
        // change when tapped.
        GUI_BUTTON_N_L = new GUIStyle();
        GUI_BUTTON_N_L.normal.background = (Texture2D)Resources.Load("bg_arow_left_push");
        GUI_BUTTON_N_L.active.background = (Texture2D)Resources.Load("bg_arow_left_push");

        GUI_BUTTON_N_R = new GUIStyle();
        GUI_BUTTON_N_R.normal.background = (Texture2D)Resources.Load("bg_arow_right_push");
        GUI_BUTTON_N_R.active.background = (Texture2D)Resources.Load("bg_arow_right_push");

        GUI_BUTTON_O = new GUIStyle();
        GUI_BUTTON_O.normal.background = (Texture2D)Resources.Load("btn_play_normal");
        GUI_BUTTON_O.active.background = (Texture2D)Resources.Load("btn_play_push");

        GUI_BUTTON_D = new GUIStyle();
        GUI_BUTTON_D.normal.background = (Texture2D)Resources.Load("btn_delite_normal");
        GUI_BUTTON_D.active.background = (Texture2D)Resources.Load("btn_delite_push");

        GUI_BUTTON_S = new GUIStyle();
        GUI_BUTTON_S.normal.background = (Texture2D)Resources.Load("btn_save_normal");
        GUI_BUTTON_S.active.background = (Texture2D)Resources.Load("btn_save_push");

        GUI_BUTTON_Q = new GUIStyle();
        GUI_BUTTON_Q.normal.background = (Texture2D)Resources.Load("btn_yes-no_normal");
        GUI_BUTTON_Q.active.background = (Texture2D)Resources.Load("btn_yes-no_push");
        GUI_BUTTON_Q.alignment = TextAnchor.MiddleCenter;
        GUI_BUTTON_Q.normal.textColor = new Color(1f, 0.8f, 0.7f);
        GUI_BUTTON_Q.active.textColor = new Color(1f, 0.8f, 0.7f);
        GUI_BUTTON_Q.fontSize = (int)Camera.main.pixelWidth / 10;

        GUI_Scroll = new GUIStyle();
        GUI_Scroll.normal.background = (Texture2D)Resources.Load("bg_begunock");
        
        // Half the visible height in world units. Uncapped, the visible width is
        // 2*size*width/height = 15 units on any screen. At 720x1280 the formula gives 1280*7.5/720
        // ≈ 13.3, which is capped to 10. At 1280x720 it gives 4.2.
        Camera.main.orthographicSize = Mathf.Min((Camera.main.pixelHeight * 15f / 2f) / Camera.main.pixelWidth,10f);
        Input.multiTouchEnabled = false;
        CountPlayers = 1;
        MenuGUI.color = true;
    }
    void Update()
    {
        // Escape also covers the Android back key. The first press opens the exit dialog and a
        // second press closes it.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (State == 0)
                State = 1;
            else
                State = 0;
        }
    }
    void OnGUI()
    {
        if (State == 1)
        {
			Debug.Log("State1");
            // The dialog background is a square 0.88 of the screen width on a side, centred
            // vertically. The label and the two buttons below are placed inside it using offsets
            // from half the screen height.
            GUI.DrawTexture(new Rect(Camera.main.pixelWidth / 16, Camera.main.pixelHeight / 2 - 0.44f * Camera.main.pixelWidth, 0.88f * Camera.main.pixelWidth, 0.88f * Camera.main.pixelWidth), (Texture)Resources.Load("bg_plashka 3"));
            GUI.Label(new Rect(0, Camera.main.pixelHeight / 2 - Camera.main.pixelWidth / 3, Camera.main.pixelWidth, Camera.main.pixelWidth / 6), Locale.EXIT, GUI_LABEL);
            // Yes ends the application through Application.Quit, and No returns to the player
            // buttons by setting State back to 0.
            if (GUI.Button(new Rect(camera.pixelWidth / 4, Camera.main.pixelHeight / 2.3f, 1f * camera.pixelWidth / 2, Camera.main.pixelWidth / 8), Locale.YES, MainGui.GUI_BUTTON_Z))
                Application.Quit();
            if (GUI.Button(new Rect(camera.pixelWidth / 4, Camera.main.pixelHeight / 2.3f + Camera.main.pixelWidth / 6, 1f * camera.pixelWidth / 2, Camera.main.pixelWidth / 8), Locale.NO, MainGui.GUI_BUTTON_Z))
                State = 0;
        }
        else
        {
            // The button width is 3.8 times its height of one eighth of the screen height, and x
            // centres it horizontally.
            float pw=3.8f * camera.pixelHeight / 8f;
            float x = (camera.pixelWidth - pw) / 2;
			float ph=camera.pixelHeight/8f;
			// On narrow screens the width is capped at 7/9 of the screen width, and the height is
			// scaled by the same factor to keep the ratio. For example, at 480x1280 pw is 608,
			// which is capped to ≈373, and ph becomes 160*373/608 ≈ 98.
			if(pw>7f*camera.pixelWidth/9)
			{
			// The order matters here: ph has to be divided by the old pw before pw is overwritten.
			// Otherwise the aspect ratio is lost.
			ph/=pw;
			ph*=7f*camera.pixelWidth/9;
			pw=7f*camera.pixelWidth/9;
			x=(camera.pixelWidth-pw)/2;
			}
            // The tops sit at h/3 - h/27 and h/3 + h/9, which is 4h/27 ≈ 0.148h apart. That is
            // more than the uncapped height of h/8, so the buttons do not overlap. At a height of
            // 1280 the tops are at about 379 and 569.
            if (GUI.Button(new Rect(x, camera.pixelHeight / 3 - camera.pixelHeight /27f, pw, ph), Locale.ONEPL, MainGui.GUI_BUTTON))
            {
                MainGui.CountPlayers = 1;
                // Loads the scene by the name "Menu". CountPlayers is static, so it survives the
                // load and stays readable in that scene.
                Application.LoadLevel("Menu");
            }
            if (GUI.Button(new Rect(x, camera.pixelHeight / 3 + camera.pixelHeight / 9, pw, ph), Locale.TOWPL, MainGui.GUI_BUTTON))
            {
                MainGui.CountPlayers = 2;
                Application.LoadLevel("Menu");
            }
        }
    }
}
