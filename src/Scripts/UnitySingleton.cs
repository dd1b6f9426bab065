using UnityEngine;

namespace Scripts
{
    /// <summary>
    /// The first instance keeps its object across scene loads and then calls LateAwake; a later
    /// duplicate destroys its own object.
    /// </summary>
    public class UnitySingleton<T> : MonoBehaviour where T : UnitySingleton<T>
    {
        private static T _instance;

        void Awake()
        {
            if (_instance != null)
            {
                Destroy(gameObject);
                return;
            }
            _instance = (T)this;
            DontDestroyOnLoad(gameObject);
            LateAwake();
        }

        protected virtual void LateAwake()
        {
        }
    }
}
