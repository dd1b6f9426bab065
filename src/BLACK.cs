/*
 * Dims the whole screen with 40%-opaque black whenever the static Block flag is false; Block
 * starts true.
 */
using UnityEngine;

public class BLACK : MonoBehaviour {

    public static bool Block = true;
    private Texture2D nullTexture;

    void Start()
    {

        nullTexture = new Texture2D(1, 1);
        nullTexture.SetPixel(0, 0, Color.black);
        nullTexture.Apply();

    }

    void Update()
    {
    }

    void OnGUI()
    {
        if(Block)
        {
            return;
        }
        Color alph = Color.black;
        // A depth of 10 puts this behind any GUI drawn at a lower depth.
        GUI.depth = 10;
        alph.a = 0.4f;
        GUI.color = alph;
        
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), nullTexture, ScaleMode.StretchToFill, true);
    }
}
