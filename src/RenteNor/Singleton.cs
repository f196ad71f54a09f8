/*
 * Lazy singleton. The first Instance access finds an object of type T in the scene and caches it.
 * If there is none, it logs an error and returns null.
 */
using UnityEngine;

namespace RenteNor {
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
        protected static T instance;

        public static T Instance {
            get {
                if(instance == null) {
                    instance = FindObjectOfType<T>();
					if (instance == null) {
						Debug.LogError (string.Format("An instance of {0} is needed in scene, but there is none.", typeof(T)));
					}
                }
                return instance;
            }
        }
    }
}
