/*
 * Reads Unity touch input each frame and reports gestures through the base class's OnFling and
 * OnDown, using the same tagged text form. While a single finger is down, its positions are kept
 * in a five-slot ring buffer. When that finger lifts without a second finger having joined, a
 * fling speed is computed from the buffer. Separately, the first frame with any touch raises
 * OnDown once, and it is not raised again until all touches end.
 */
using UnityEngine;

public class TouchGestureManager : GestureManager
{
    private const int lastFramesNum = 5;

    // Use this for initialization
    void Start()
    {
        lastFramesPosition = new Vector2[lastFramesNum];
    }

    // Update is called once per frame
    void Update()
    {
        FlingProcess();
        TouchDownProcess();
    }

    bool OnSingleTouch = false;
    int currentFrame = 0;
    Vector2[] lastFramesPosition;

    bool IsSingleTouch()
    {
        return Input.touches.Length == 1;
    }

    bool IsNoneTouch()
    {
        return Input.touches.Length == 0;
    }

    bool IsMultiTouch()
    {
        return Input.touches.Length > 1;
    }

    void FlingProcess()
    {
        if(IsFlingCondition())
        {
            CalcFlingSpeed();
            // Y is negated here because GetVec2ByInfo negates it again, so handlers receive
            // deltaSpeed unchanged.
            string info = string.Format("[x]{0}[/][y]{1}[/]", deltaSpeed.x, -deltaSpeed.y);
            OnFling(info);
        }

        if (IsSingleTouch() == true)
            RecordLastTouchInfo(Input.touches[0].position);
    }

    Vector2 deltaSpeed = Vector2.zero;
    int firstFrame = 0;
    int onFlingFrameCount = 0;

    void CalcFlingSpeed()
    {
        int lastFrame = currentFrame;
        // Slot currentFrame holds the oldest of the last five samples, and the slot before it
        // (wrapping from 0 to 4) holds the newest.
        int firstFrame = (currentFrame == 0) ? 4 : (currentFrame - 1);

        // With fewer than five samples since the touch began, the oldest valid sample is the one
        // in the touch's starting slot.
        if(onFlingFrameCount < lastFramesNum)
        {
            lastFrame = this.firstFrame;
        }

        Vector2 lastFrameInfo = lastFramesPosition[lastFrame];
        Vector2 firstFrameInfo = lastFramesPosition[firstFrame];

        Vector2 deltaPos = firstFrameInfo - lastFrameInfo;
        // Example: newest (120,40) and oldest (100,50) give a speed of (200,-100).
        deltaSpeed = deltaPos * 10;

        onFlingFrameCount = 0;
    }

    bool IsFlingCondition()
    {
        if (OnSingleTouch == false && IsSingleTouch() == true)
        {
            OnSingleTouch = true;
            firstFrame = currentFrame;
            onFlingFrameCount = 0;
            return false;
        }

        if (OnSingleTouch == true && IsMultiTouch() == true)
        {
            OnSingleTouch = false;
            return false;
        }

        if (OnSingleTouch == true && IsNoneTouch() == true)
        {
            OnSingleTouch = false;
            return true;
        }

        return false;
    }

    void RecordLastTouchInfo(Vector2 position)
    {

        lastFramesPosition[currentFrame++] = position;
        onFlingFrameCount++;

        if (currentFrame >= lastFramesNum)
            currentFrame = 0;
    }


    bool OnTouchDown = false;
    void TouchDownProcess()
    {
        if(OnTouchDown == false && IsNoneTouch() == false)
        {
            Vector2 position = Input.touches[0].position;
            string info = string.Format("[x]{0}[/][y]{1}[/]", position.x, position.y);
            OnDown(info);

            OnTouchDown = true;
        }
        else if(OnTouchDown == true && IsNoneTouch() == true)
        {
            OnTouchDown = false;
        }
    }
}
