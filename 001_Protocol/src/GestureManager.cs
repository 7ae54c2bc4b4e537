/*
 * Singleton MonoBehaviour that turns gesture messages of the form "[x]value[/][y]value[/]" into
 * vectors and passes them to subscribed delegates. OnFling and OnDown parse the text with
 * GetVec2ByInfo, then invoke callOnFlingFuncs or callOnDownFuncs when a handler is attached.
 */
using UnityEngine;

public class GestureManager : MonoBehaviour {
    private static GestureManager mThisComponent = null;
    public static GestureManager Instance
    {
        get
        {
            if (mThisComponent == null)
            {
                GameObject gestureObject = new GameObject("@Gesture");
                mThisComponent = gestureObject.AddComponent<AndroidGestureManager>();
                DontDestroyOnLoad(gestureObject);
            }

            return mThisComponent;
        }
    }

    public delegate void callOnFling(Vector2 flingSpeed);
    public callOnFling callOnFlingFuncs;


    public delegate void callOnDown(Vector3 downPosition);
    public callOnFling callOnDownFuncs;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnDestroy()
    {
        mThisComponent = null;

        callOnFlingFuncs = null;
        callOnDownFuncs = null;
    }

    public void OnFling(string info)
    {
        // While CollectFlingSwitchOn is set, exactly one fling is swallowed: the flag is reset and
        // no handlers run.
        if (UIManager.instance.CollectFlingSwitchOn == true)
        {
            UIManager.instance.CollectFlingSwitchOn = false;
            return;
        }

        Vector2 pos = GetVec2ByInfo(info);
        if (callOnFlingFuncs != null)
            callOnFlingFuncs(pos);
    }

    public void OnDown(string info)
    {
        Vector2 pos = GetVec2ByInfo(info);
        if (callOnDownFuncs != null)
            callOnDownFuncs(pos);
    }

    /// <summary>
    /// Example: "[x]3.5[/][y]2[/]" gives (3.5, -2), so y is negated. Both tags must be present and
    /// hold numbers, or parsing fails.
    /// </summary>
    private Vector2 GetVec2ByInfo(string info)
    {
        int x_begin = info.IndexOf("[x]") + 3;
        int x_end = info.IndexOf("[/]", x_begin);

        int y_begin = info.IndexOf("[y]") + 3;
        int y_end = info.IndexOf("[/]", y_begin);

        string str_x = info.Substring(x_begin, x_end - x_begin);
        string str_y = info.Substring(y_begin, y_end - y_begin);

        float x = float.Parse(str_x);
        float y = float.Parse(str_y);

        return new Vector2(x, -y);
    }
}
