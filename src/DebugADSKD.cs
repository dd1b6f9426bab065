using UnityEngine;
using System.Collections;

public class DebugADSKD : MonoBehaviour {
    
    public static DebugADSKD inst;

    void Start () {
        // This is the global handle, and the object survives scene loads.
        inst = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ListenForShow () {
        StartCoroutine(Listen());
    }
    private int videoDismiss {
        get {
            // Each read takes a new Java class handle, so the value is fetched fresh and never
            // cached; the handle is released after the read.
            using (AndroidJavaClass jniClass = new AndroidJavaClass("zombie.smash.evil.SDKProxy")) {
                return jniClass.GetStatic<int>("videoShowOk");
            }
        }
        set {}
    }
    private int videoShowed {
        get {
            using (AndroidJavaClass jniClass = new AndroidJavaClass("zombie.smash.evil.SDKProxy")) {
                return jniClass.GetStatic<int>("videoShowed");
            }
        }
    }
    
    /// <summary>
    /// Checks the Java static field once a second and finishes only after it reads nonzero. There
    /// is no timeout.
    /// </summary>
    IEnumerator Listen () {

        while(videoDismiss == 0) {
            yield return new WaitForSeconds(1.0f);
        }

        if(videoShowed > 0){
        }

        videoDismiss = 0;
    }

}
