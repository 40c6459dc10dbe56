/*
 * Lazy singleton base for components: the first read of Instance creates a new GameObject, adds a
 * T component to it and calls Init once. Subclasses override Init and Build.
 */
using UnityEngine;

public interface IBaseSinglton
{
}

public class BaseSinglton<T> : MonoBehaviour, IBaseSinglton where T : BaseSinglton<T>
{
    private static readonly object _lock = new object();
    private static T _instance = null;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    // Checked again inside the lock so that two threads passing the outer test
                    // don't create two objects.
                    if (_instance == null)
                    {
                        _instance = new GameObject("(Singlton)" + typeof(T).ToString()).AddComponent<T>();
                        _instance.Init();
                    }

                }
            }
            return _instance;
        }
    }
    public virtual void Init()
    {


    }
    public virtual void Build()
    {

    }
}
