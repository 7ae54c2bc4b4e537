//------------------------------------------------------------------------------
//
// NrIncreValueHelper.cs
//
// 값을 증가 시킬 때 사용하는 클래스 입니다.
//
//------------------------------------------------------------------------------
using UnityEngine;

/// <summary>
/// Steps a float toward a target: SetValue fixes the target and step size, and each UpdateChange
/// call, meant once per frame, moves the value by one step.
/// </summary>
public class NrIncreValueHelper
{
    float mReachValue;                  // 증가외에 도달시킬 값.
    float mCurrentValue;                // 현재 값.
    float mfIncreValue;                 // 증감 값.
    float mfIncreTime = 0.01f;

    float MAX_COUNT_LIMIT = 100;

    public float GetValue()
    {
        return mCurrentValue;
    }

    //{{ //. 증감할 값 목표 값 설정.
    public void SetValue(float _Value)
    {
        // Setting the same target again keeps the current step.
        if (mReachValue != _Value)
        {
            float flGap = _Value - mCurrentValue;
            float flCount = Mathf.Clamp(Mathf.Abs(flGap), 0, MAX_COUNT_LIMIT);
            float flSec = mfIncreTime * flCount;
            // Example: going from 0 to 50 at targetFrameRate 60 gives count 50, 0.5 seconds and a
            // step of 50/30 ≈ 1.67; all gaps beyond 100 take one second.
            mfIncreValue = flGap / (flSec * Application.targetFrameRate);
            
            mReachValue = _Value;
        }
    }
    //}}

    public bool UpdateChange()
    {
        if( mReachValue != mCurrentValue )
        {
            float fValue = Mathf.Abs(mReachValue - mCurrentValue);
            // Snaps to the target once the gap is under one step, so the value never overshoots.
            if( fValue < Mathf.Abs(mfIncreValue) )
            {
                mCurrentValue = mReachValue;
            }
            else
            {
                mCurrentValue += mfIncreValue;
            }
            return true;
        }

        return false;
    }

    public static implicit operator float(NrIncreValueHelper value)
    {
        return value.GetValue();
    }
}
