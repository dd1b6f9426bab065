using UnityEngine;

public class KeyController : MonoBehaviour {

    private static TouchScreenKeyboard _keyboard;
	// Use this for initialization
	void Start () {
        
	}

    private static string _acceptedText=string.Empty;
    /// <summary>
    /// Opens a new on-screen keyboard with text A and placeholder B, closing any one already open.
    /// A becomes the accepted text.
    /// </summary>
    public static void SetChar(string A, string B)
    {
        _acceptedText = A;
        if (_keyboard !=null )
        _keyboard.active = false;
        _keyboard = TouchScreenKeyboard.Open(A, TouchScreenKeyboardType.Default, false, false, false, false, B);
        
    }

    void Update()
    {
        if (_keyboard == null)
            return;
        string T=_keyboard.text;
        // Rejects an edit that makes the name longer than 8 characters by putting back the last
        // accepted text, so _acceptedText never holds more than 8.
        if (T.Length > 8)
            _keyboard.text = _acceptedText;
        else
        {
            _acceptedText = T;
        }
    }
    public static bool Opened()
    {
        return _keyboard != null && _keyboard.active;
    }
	public static void OpenKey () {
	}
	public static void CloseKey () {
        if (_keyboard != null)
            _keyboard.active = false;
	}
    /// <summary>
    /// Returns the last accepted text, which stays valid after the keyboard closes.
    /// </summary>
    public static string GetChar()
    {
        return _acceptedText;
    }
}
