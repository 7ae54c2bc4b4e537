/*
 * Holds one global on/off flag, which the property and the public field both read and write.
 */
using UnityEngine;

public static class TUTORIAL_MODE {

    public static  bool _onTutorial = false;
    public static bool onTutorial
    {
        get
        {
            return _onTutorial;
        }
        set
        {
            _onTutorial = value;
        }
    }
}
