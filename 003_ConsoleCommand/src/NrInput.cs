//------------------------------------------------------------------------------
//
// NrInput.cs
//
// Nr Game 의 Input 처리 합니다.
//
//------------------------------------------------------------------------------
using UnityEngine;

public class NrInput
{
    //{{ // 기본 API
    //. 축정보 얻기.
    public static float GetAxis(string axisName)
    {
        return UnityEngine.Input.GetAxis(axisName);
    }

    //. 키 ONCE 처리 입력됨.
    public static bool GetKeyDown(KeyCode eKey)
    {
        return UnityEngine.Input.GetKeyDown(eKey);
    }

    //. 키 ONCE 뗌.
    public static bool GetKeyUp(KeyCode eKey)
    {
        return UnityEngine.Input.GetKeyUp(eKey);
    }

    //. 키 누르고 있음.
    public static bool GetKey(KeyCode eKey)
    {
        return NrTSingleton<NrInputSytem>.Instance.GetKey(eKey);
    }
    //}}

    //{{ // 추가 API
    //. Mouse Click 정보.
    public static bool GetClickMouse(KeyCode eKey)
    {
        return NrTSingleton<NrInputSytem>.Instance.GetClickMouse(eKey);
    }

    //. 마우스 드래그 중 직전 프레임부터 움직인 픽셀 변이값.
    //  드래깅이 끝나면 Vector2.Zero 리턴 함.
    public static Vector2 DragingPos
    {
        get
        {
            return NrTSingleton<NrInputSytem>.Instance.GetDragingPos();
        }
    }
    //}}

}
