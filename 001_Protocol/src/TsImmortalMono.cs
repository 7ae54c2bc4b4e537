/*
 * Keeps the object across scene loads only when it sits on TsImmortal.gameObject; any other copy
 * logs an error.
 */
using UnityEngine;

public class TsImmortalMono : MonoBehaviour
{
    void Awake()
    {
        if (gameObject == TsImmortal.gameObject)
        {
            DontDestroyOnLoad(this);
        }
        else
        {
            TsLog.LogError("TsImmortalMono component allowed only one instance! this component is in " + gameObject.name);
        }
    }
}
