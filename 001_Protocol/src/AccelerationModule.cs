/*
 * Turns one push vector into a fading series of per-frame moves sent through CallFuncs. AddSpeed
 * fixes the direction and total size, and Update then releases the growth of a 1 - exp(-t/τ) curve
 * each frame until a step is too small, when StopMove clears all state.
 */
using UnityEngine;

public class AccelerationModule : MonoBehaviour {
    // 가속 계산된 값을 전달할 delegate 정의
    public delegate void CallBackSpeed(Vector2 delta);
    public CallBackSpeed CallFuncs;

    // 가속 비율
    private float mAccelRate = 3.84f;
    // 감속 계수
    private float mTimeConstant = 1.0f / 0.227f;

    // 이동 방향
    private Vector2 mDirection = Vector2.zero;
    // 작동 여부
    private bool mIsActive = false;
    // 이동값
    private float mAmplitude = 0.0f;
    // 경과시간
    private float mElapedsTime = 0.0f;
    // 지난 웁데이트의 가속도
    private float mPrevFactor = 0.0f;
    // delta Time 평균
    private float mAvgDelta = 0.0f;


    /// <summary>
    /// 업데이트
    /// </summary>
    void Update() {
        if (mIsActive && CallFuncs != null) {
            mElapedsTime += Time.deltaTime;
            // Each new frame time gets half the weight, so recent frames count most.
            mAvgDelta = (mAvgDelta + Time.deltaTime) * 0.5f;
            // Rises from 0 toward 1; with the default constant it reaches about 0.63 after 0.227
            // s.
            float factor = 1.0f - Mathf.Exp(-mElapedsTime * mTimeConstant);
            float delta = factor - mPrevFactor;
            float value = mAmplitude * delta;
            // Ends movement once this frame's share drops to 1 or below.
            if (value > 1.0f) {
                CallFuncs(value * mDirection);
                mPrevFactor = factor;
            } else {
                StopMove();
            }
        }
    }

    void OnDestroy() {
        CallFuncs = null;
    }


    public void AddSpeed(Vector2 delta) {
        StopMove();
        if (mAvgDelta == 0.0f)
            mAvgDelta = Time.deltaTime;
        mDirection = delta.normalized;
        // For example, magnitude 100, rate 3.84 and average 0.016 give about 6.1.
        mAmplitude = delta.magnitude * mAccelRate * mAvgDelta;
        mIsActive = true;
    }


    public void StopMove() {
        mDirection = Vector2.zero;
        mIsActive = false;
        mAmplitude = 0.0f;
        mElapedsTime = 0.0f;
        mPrevFactor = 0.0f;
    }


    public void SetOption(float accelRate, float timeConstant) {
        mAccelRate = accelRate;
        // Stored as a reciprocal so Update can multiply.
        mTimeConstant = 1.0f / timeConstant;
    }
}
