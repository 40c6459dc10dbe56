/*
 * Gives each subclass T one static instance, made on a given GameObject by CreateInstance or
 * lazily by Instance on a new GameObject named after T. Either path calls Init once right after
 * creation.
 */
using UnityEngine;

namespace Typhoon
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        //线程安全
        private static object _lock = new object();
        private static T _instance = default(T);
        public static void CreateInstance(GameObject target)
        {
            if (_instance != null) return;
            _instance = target.AddComponent<T>();
            _instance.Init();
        }
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        // The second check stops a caller that waited on the lock from adding
                        // another component.
                        if (_instance == null)
                        {
                            _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                            _instance.Init();
                        }
                    }
                }

                return _instance;
            }
        }

        protected virtual void Init()
        {

        }

        public void Build()
        {

        }
    }
}
