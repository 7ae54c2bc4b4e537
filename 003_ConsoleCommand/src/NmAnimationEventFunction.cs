/*
 * Empty virtual animation-event hooks. Animation events call methods by name; here those calls do
 * nothing unless a subclass overrides the hook.
 */
using UnityEngine;

[AddComponentMenu("Animation/AnimationEventFunction")]
public class NmAnimationEventFunction : MonoBehaviour {
    virtual protected void DAMAGE() { }
    virtual protected void DAMAGE1() { }
    virtual protected void DAMAGE2() { }
    virtual protected void DAMAGE3() { }
    virtual protected void DAMAGE4() { }
    virtual protected void SlowStart() { }
    virtual protected void SlowEnd() { }
    virtual protected void EffectStart() { }
    virtual protected void EffectEnd() { }
}
