// Stand-in for the parts of HydraCommon that src/Hydra needs: HydraMonoBehaviour and SingletonHydraMonoBehaviour<T>.
using UnityEngine;

namespace Hydra.HydraCommon.Abstract
{
    public abstract class HydraMonoBehaviour : MonoBehaviour
    {
        /// <summary>Called on editor updates; there is no editor here, so nothing calls it.</summary>
        protected virtual void OnEditorUpdate()
        {
        }
    }

    public abstract class SingletonHydraMonoBehaviour<T> : HydraMonoBehaviour where T : SingletonHydraMonoBehaviour<T>
    {
        private static T instance;

        /// <summary>The one instance: found in the scene, or created on a new GameObject.</summary>
        public static T Instantiate()
        {
            UnityEngine.Object current = instance;
            if (current == null)
            {
                instance = FindObjectOfType<T>();
                current = instance;
                if (current == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
