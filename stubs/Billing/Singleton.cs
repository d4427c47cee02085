// Stand-in for Stan's Assets Android Native plugin: SA.Common.Pattern.Singleton<T>, a component created on demand.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        /// <summary>The one instance: found in the scene, or created on a new GameObject that survives scene loads.</summary>
        public static T Instance
        {
            get
            {
                UnityEngine.Object current = instance;
                if (current == null)
                {
                    instance = FindObjectOfType<T>();
                    current = instance;
                    if (current == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        instance = go.AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }
}
