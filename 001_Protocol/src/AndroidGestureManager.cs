/*
 * Gesture manager subclass that creates a Java object of the named Android class when the
 * component starts.
 */
using UnityEngine;

public class AndroidGestureManager : GestureManager {
    private AndroidJavaObject gestureInfoObject;
    string androidGestureInfoClassName = "com.teldetec.deviceInfo.GestureManager";

    void Start()
    {
        gestureInfoObject = new AndroidJavaObject(androidGestureInfoClassName);
    }
}
