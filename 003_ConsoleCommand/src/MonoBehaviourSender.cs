/*
 * Lazily creates one persistent GameObject holding a MonoBehaviourSender and uses it to run a
 * single parameterless callback after a delay through Unity's Invoke. Only one callback can be
 * pending at a time.
 */
using UnityEngine;

public class MonoBehaviourSender : MonoBehaviour
{
    static MonoBehaviourSender   _instance;
    static GameObject           _owner = null;

    public static MonoBehaviourSender Instance
    {
        get
        {
            if(_instance == null)
                CreateInstance();

            return _instance;
        }
    }

    public static void CreateInstance()
    {
        // ЕПРЯМвРК И№ЕЮ ЧЪПфЧЯДй.
        if(_owner == null)
        {
            _owner = new GameObject("@MonoBehaviourSender");
            _owner.isStatic = true;

            DontDestroyOnLoad(_owner);
        }

        if (_instance == null)
            _instance = _owner.AddComponent<MonoBehaviourSender>();
    }

    void Awake()
    {
    }

    void Start()
    {
        DontDestroyOnLoad(this);
    }
    

    /// <summary>
    /// A second registration while one is still pending is logged and dropped; time is in seconds.
    /// </summary>
    public void InvokeResist(MonoBehaviourSender.PostDelegate a_del, float time)
    {
        if (m_PostDelegate != null)
        {
            TsLog.LogError("Already Resist Func!");
            return;
        }

        m_PostDelegate = a_del;
        // Invoke finds the method by its name, so renaming PostInvoke stops the callback from
        // firing.
        Invoke("PostInvoke", time);
    }

    public void PostInvoke()
    {
        if (m_PostDelegate != null)
        {
            // The delegate is cleared before it runs, so a callback may register a new one.
            PostDelegate del = m_PostDelegate;
            m_PostDelegate = null;
            del();
        }
    }

    /// <summary>
    /// Null means no callback is pending.
    /// </summary>
    public PostDelegate m_PostDelegate;

    public delegate void PostDelegate();
}
