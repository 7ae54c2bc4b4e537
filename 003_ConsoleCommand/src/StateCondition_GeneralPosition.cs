/*
 * Is met when the character returned by GetChar(1) has a game object whose horizontal distance to
 * (X, Y) is within Range.
 */
using System;
using Protocol;
using UnityEngine;
/// <summary>
/// 군주와의 거리
/// </summary>
public class StateCondition_GeneralPosition : EventTriggerItem_StateCondition
{
    /// <summary>
    /// Y is matched against the object's world z coordinate, and height is ignored.
    /// </summary>
    public float X = 0;
    public float Y = 0;
    public double Range = 0.0;

    public override bool IsVaildValue()
    {
        if ( X <= 0 || Y <= 0 || Range <= 0 )
            return false;
        
        return true;
    }

    public override bool Verify()
    {
        NrCharBase charBase = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
        if ( null == charBase )
            return false;
        GameObject obj = charBase.GetCharObject();
        if ( null == obj )
            return false;
        // Example: X=10, Y=20 and an object at x=13, z=24 give sqrt(9+16)=5, which passes when
        // Range is 5 or more.
        double range = Math.Sqrt(Math.Pow(obj.transform.position.x - X, 2) + Math.Pow(obj.transform.position.z - Y, 2));
        if ( range <= Range )
            return true;
        return false;
    }

    public override string GetComment()
    {
        return "군주 위치가 X: " + X.ToString() + " Y: " + Y.ToString() + " 근처면";
    }
}
