/*
 * Overrides the rotation tween to interpolate the from and to Euler vectors with Vector3.Slerp,
 * then convert the result to a rotation.
 */
using UnityEngine;



/// <summary>
/// 重写TweenRotation，恢复180度插值的bug
/// </summary>
[AddComponentMenu("NGUI/Tween/360Rotation")]
public class TweenRotation360 :TweenRotation
{
    override protected void OnUpdate(float factor, bool isFinished)
    {
        cachedTransform.localRotation = Quaternion.Euler(Vector3.Slerp(from, to, factor));
    }
}
