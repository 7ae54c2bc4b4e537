/*
 * Lazily resolves one T1 component, found in the scene or created on demand, and calls Init on it
 * when it is first resolved.
 */
using UnityEngine;

public class MonoBehaviour_Singleton<T1> : MonoBehaviour where T1 : MonoBehaviour
{
	public MonoBehaviour_Singleton()
	{
	}

    private static T1 _instance = null;
    private static object _syncobj = new object();
    private static bool applsColsing = false;

    /// <summary>
    /// Under the lock, active T1 objects are searched first: the first one is kept, and an error is
    /// logged if there are several. Next comes a GameObject named after the type, and failing that
    /// a new one. T1 must derive from this class, or the cast before Init is null and throws.
    /// </summary>
    public static T1 Instance
    {
        get
        {

            lock (_syncobj)
            {
                if (_instance == null)
                {
                    T1[] typelist = FindObjectsOfType<T1>();
                    if (typelist.Length > 0)
                    {
                        _instance = typelist[0];
                    }
                    if (typelist.Length > 1)
                    {
                        Debug.LogError("Not Found Obj " + typeof(T1).Name);
                    }
                    if (_instance == null)
                    {
                        string typename = typeof(T1).ToString();
                        var t = GameObject.Find(typename);
                        if (t == null)
                        {
                            t = new GameObject(typename);
                        }

                        _instance = t.AddComponent<T1>();
                    }

                    (_instance as MonoBehaviour_Singleton<T1>).Init();
                }

                return _instance;
            }
        }
    }

    /// Instance 초기화
    public virtual void Init()
    {
    }
}
