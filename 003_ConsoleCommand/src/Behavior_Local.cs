/*
 * Defines delayed event-trigger actions. Each class records Time.time in Init and waits
 * m_WaitTime_Second (WaitTime_Second in the sound classes) before acting. Some act directly on
 * meshes, colliders, spawned objects, captions or a voice. Others defer the inherited behavior's
 * Init and then hand over to its Excute. Excute is polled repeatedly: it returns true while the
 * action is pending or running and false once it has finished, so Init must run before polling to
 * set the start time and clear the phase flag. The create and destroy actions share state, because
 * the destroy action removes the object the create action stored. EventTrigger_GameDrama drives
 * trigger updates from FixedUpdate.
 */
using System;
using UnityEngine;
using UnityForms;

/// <summary>
/// After the delay, turns off updateWhenOffscreen on the SkinnedMeshRenderers found under m_Object.
/// Acting on the renderers takes two calls: one notices the end of the wait, and the next call
/// applies the change and finishes.
/// </summary>
public class Behavior_MeshOffScreenUpdateOff_TimeAfterActive : EventTriggerItem_Behavior,EventTriggerItem_TimeAfterActive
{
    public GameObject m_Object = null;
    /// <summary>
    /// Wraps m_WaitTime_Second, so the property and the public field always hold the same delay in
    /// seconds.
    /// </summary>
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    /// <summary>
    /// False while waiting and true once the delay has elapsed. This flag is separate from the
    /// inherited m_Excute used elsewhere in this file.
    /// </summary>
    protected bool m_bExcute = false;
    /// <summary>
    /// Time.time captured by Init; the delay is measured from this value.
    /// </summary>
    protected float m_fWaitStartTime = 0.0f;

    /// <summary>
    /// Must run before Excute is polled and again before any rerun, because it restarts the clock
    /// and puts the action back into its waiting phase.
    /// </summary>
    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    /// <summary>
    /// Two phases. Example: Init at 10 s with a 2 s delay; a call at 11.9 s returns true; a call at
    /// 12.0 s only sets m_bExcute and returns true; the following call changes the renderers and
    /// returns false.
    /// </summary>
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            // Since Time.time does not go backward, the absolute difference is the elapsed time. A
            // zero or negative delay passes on the first call.
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
                m_bExcute = true;
        }
        else
        {
            if (m_Object != null)
            {
                // GetComponentsInChildren also returns a renderer on m_Object itself, but skips
                // children that are inactive.
                SkinnedMeshRenderer[] meshRendererArry = m_Object.GetComponentsInChildren<SkinnedMeshRenderer>();
                if (meshRendererArry != null)
                {
                    foreach (SkinnedMeshRenderer meshRenderer in meshRendererArry)
                        meshRenderer.updateWhenOffscreen = false;
                }
            }
            // The second-phase call returns false whether or not m_Object was set, so the action
            // finishes either way.
            return false;
        }

        // Reached while waiting and on the call where the wait ends; the renderers are only
        // touched on the next call.
        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    /// <summary>
    /// Categorised as OBJECT. ExcuteTiemSecond returns 0, meaning no running time is reported
    /// beyond the delay.
    /// </summary>
    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return Behavior._BEHAVIORTYPE.OBJECT;
    }
    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    /// <summary>
    /// Builds a description from the delay and the object's name; when m_Object is null the name
    /// part is empty.
    /// </summary>
    public override string GetComment()
    {
        string strObjectName=string.Empty;
        if (m_Object != null)
        {
            strObjectName = m_Object.name;
        }

        return m_WaitTime_Second.ToString() + "초 후 " + strObjectName + "의 Mesh를 OffScreen에서 Update가 되도록 한다.";
    }
}

/// <summary>
/// Same two-phase timing as the Off variant, but sets updateWhenOffscreen to true on each skinned
/// renderer found.
/// </summary>
public class Behavior_MeshOffScreenUpdateOn_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
    public GameObject m_Object = null;

    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    /// <summary>
    /// Restarts the wait clock and returns the action to its waiting phase.
    /// </summary>
    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
                m_bExcute = true;
        }
        else
        {
            // With no object assigned, nothing changes, yet the action still finishes on this
            // call.
            if (m_Object != null)
            {
                SkinnedMeshRenderer[] meshRendererArry = m_Object.GetComponentsInChildren<SkinnedMeshRenderer>();
                if (meshRendererArry != null)
                {
                    foreach (SkinnedMeshRenderer meshRenderer in meshRendererArry)
                        meshRenderer.updateWhenOffscreen = true;
                }
            }
            return false;
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return Behavior._BEHAVIORTYPE.OBJECT;
    }
    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    public override string GetComment()
    {
        string strObjectName = string.Empty;
        if (m_Object != null)
        {
            strObjectName = m_Object.name;
        }

        return m_WaitTime_Second.ToString() + "초 후 " + strObjectName + "의 Mesh를 OffScreen에서 Update가 되지 안토록 한다.";
    }
}

/// <summary>
/// Puts a delay in front of Behavior_ObjectActiveWithChild. The inherited behavior is initialised
/// only when the wait ends, and its own Excute then decides when the whole action finishes.
/// </summary>
public class Behavior_ObjectActiveWithChild_TimeAfterActive : Behavior_ObjectActiveWithChild, EventTriggerItem_TimeAfterActive
{
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    /// <summary>
    /// Does not call base.Init here; the base setup is postponed until the wait ends instead of
    /// happening at trigger start.
    /// </summary>
    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                // base.Init runs exactly once per wait, on the call where the delay elapses.
                base.Init();
                m_bExcute = true;
            }
        }
        else
        {
            // The inherited m_Excute flag is set before each delegated call. From this point the
            // return value of base.Excute is passed straight through.
            m_Excute = true;
            return base.Excute();
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        // Prefixes the inherited description with the delay in seconds.
        return m_WaitTime_Second.ToString() + "초 후 " + base.GetComment();
    }
}

/// <summary>
/// The same deferred-Init wrapper, applied to Behavior_ObjectActive.
/// </summary>
public class Behavior_ObjectActive_TimeAfterActive : Behavior_ObjectActive,EventTriggerItem_TimeAfterActive
{
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                // The base behavior is set up only at the end of the wait, so it starts from the
                // state it finds at that moment.
                base.Init();
                m_bExcute = true;
            }
        }
        else
        {
            // Every call after the wait delegates to the base and returns whatever it returns.
            m_Excute = true;
            return base.Excute();
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return m_WaitTime_Second.ToString() + "초 후 " + base.GetComment();
    }
}

/// <summary>
/// Deferred-Init wrapper around Behavior_ObjectAniSet; the animation settings from the base are
/// applied only once the delay has passed.
/// </summary>
public class Behavior_ObjectAniSet_TimeAfterActive : Behavior_ObjectAniSet,EventTriggerItem_TimeAfterActive
{
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                // base.Init is deferred to this call rather than running in this class's Init.
                base.Init();
                m_bExcute = true;
            }
        }
        else
        {
            m_Excute = true;
            return base.Excute();
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return m_WaitTime_Second.ToString() + "초 후 " + base.GetComment();
    }
}

/// <summary>
/// Deferred-Init wrapper around Behavior_ObjectAttach. The timing pattern is identical to the other
/// wrappers in this file.
/// </summary>
public class Behavior_ObjectAttach_TimeAfterActive : Behavior_ObjectAttach,EventTriggerItem_TimeAfterActive
{
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                // The base Attach behavior is initialised at the end of the wait, one call before
                // it first executes.
                base.Init();
                m_bExcute = true;
            }
        }
        else
        {
            m_Excute = true;
            return base.Excute();
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return m_WaitTime_Second.ToString() + "초 후 " + base.GetComment();
    }
}

/// <summary>
/// After the delay, sets enabled to false on every Collider on m_Object and on its active children,
/// then finishes on that same call.
/// </summary>
public class Behavior_ObjectColliderDisable_TimeAfterActive : EventTriggerItem_Behavior,EventTriggerItem_TimeAfterActive
{
    public GameObject m_Object = null;

    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
                m_bExcute = true;
        }
        else
        {
            // GetComponents covers m_Object alone. The second query also returns m_Object's own
            // colliders, so those are set twice with the same result.
            Collider[] colliderArry = m_Object.GetComponents<Collider>();
            if (colliderArry != null)
            {
                foreach (Collider collider in colliderArry)
                    collider.enabled = false;
            }

            // GetComponentsInChildren without an includeInactive argument skips colliders on
            // inactive children.
            colliderArry = m_Object.transform.GetComponentsInChildren<Collider>();
            if (colliderArry != null)
            {
                foreach (Collider collider in colliderArry)
                    collider.enabled = false;
            }

            // This action reports that it has finished once the colliders are set.
            m_Excute = true;
            // Returns false on the call that changes the colliders, so this second phase runs
            // once.
            return false;
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return Behavior._BEHAVIORTYPE.OBJECT;
    }
    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    public override string GetComment()
    {
        string strObjectName=string.Empty;
        if (m_Object != null)
        {
            strObjectName = m_Object.name;
        }

        return m_WaitTime_Second.ToString() + "초 후 " + strObjectName + "의 Collider를 활성화 한다.";
    }
}

/// <summary>
/// Counterpart of the disable action: after the delay it sets enabled to true on the same set of
/// colliders.
/// </summary>
public class Behavior_ObjectColliderEnable_TimeAfterActive : EventTriggerItem_Behavior,EventTriggerItem_TimeAfterActive
{
    public GameObject m_Object = null;

    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
                m_bExcute = true;
        }
        else
        {
            // Colliders on m_Object itself are handled here, then again together with its active
            // children below.
            Collider[] colliderArry = m_Object.GetComponents<Collider>();
            if (colliderArry != null)
            {
                foreach (Collider collider in colliderArry)
                    collider.enabled = true;
            }

            colliderArry = m_Object.transform.GetComponentsInChildren<Collider>();
            if (colliderArry != null)
            {
                foreach (Collider collider in colliderArry)
                    collider.enabled = true;
            }

            // The inherited flag is set before the action reports that it has finished.
            m_Excute = true;
            return false;
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return Behavior._BEHAVIORTYPE.OBJECT;
    }
    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    public override string GetComment()
    {
        string strObjectName=string.Empty;
        if (m_Object != null)
        {
            strObjectName = m_Object.name;
        }

        return m_WaitTime_Second.ToString() + "초 후 " + strObjectName + "의 Collider를 비활성화 한다.";
    }
}

/// <summary>
/// After the delay, instantiates m_Object at m_Position's world pose and keeps the clone in
/// m_CreateObject for a destroy action to use.
/// </summary>
public class Behavior_ObjectCreate_TimeAfterActive : EventTriggerItem_Behavior,EventTriggerItem_TimeAfterActive
{
    /// <summary>
    /// Its transform supplies both the world position and the rotation used for the spawn.
    /// </summary>
    public GameObject m_Position = null;

    /// <summary>
    /// Typed as UnityEngine.Object, so the result of Instantiate is cast with as GameObject;
    /// m_CreateObject stays null unless the clone is a GameObject.
    /// </summary>
    public UnityEngine.Object m_Object = null;

    // 생성된 오브젝트 레퍼런스.
    // run-time 에 설정됨.
    public GameObject m_CreateObject = null;

    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;	

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    /// <summary>
    /// Spawning happens on the call after the wait ends, and that call returns false.
    /// </summary>
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
                m_bExcute = true;
        }
        else
        {
            // World position and rotation of m_Position are used. The spawned object is kept so a
            // destroy action can find it.
            m_CreateObject = Instantiate(
                m_Object,
                m_Position.transform.position,
                m_Position.transform.rotation) as GameObject;

            return false;
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    /// <summary>
    /// Categorised as ETC rather than OBJECT.
    /// </summary>
    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return Behavior._BEHAVIORTYPE.ETC;
    }
    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    /// <summary>
    /// Builds a description from the delay and both names; either name part is empty when its field
    /// is null.
    /// </summary>
    public override string GetComment()
    {
        string strPositionObjectName = string.Empty;
        if (m_Position != null)
        {
            strPositionObjectName = m_Position.name;
        }

        string strCreateObjectName = string.Empty;
        if (m_Object != null)
        {
            strCreateObjectName = m_Object.name;
        }

        return m_WaitTime_Second.ToString() + "초 후 " + strPositionObjectName + "위치에 " + strCreateObjectName + "를(을) 생성한다.";
    }
}

/// <summary>
/// Deferred-Init wrapper around Behavior_ObjectDeActiveWithChild, mirroring the ActiveWithChild
/// wrapper.
/// </summary>
public class Behavior_ObjectDeActiveWithChild_TimeAfterActive : Behavior_ObjectDeActiveWithChild,EventTriggerItem_TimeAfterActive
{
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                // The base behavior is prepared only when the delay has elapsed.
                base.Init();
                m_bExcute = true;
            }
        }
        else
        {
            m_Excute = true;
            return base.Excute();
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return m_WaitTime_Second.ToString() + "초 후 " + base.GetComment();
    }
}

/// <summary>
/// Deferred-Init wrapper around Behavior_ObjectDeActive.
/// </summary>
public class Behavior_ObjectDeActive_TimeAfterActive : Behavior_ObjectDeActive,EventTriggerItem_TimeAfterActive
{
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                // base.Init is postponed to the end of the wait, and its Excute drives the action
                // from the next call on.
                base.Init();
                m_bExcute = true;
            }
        }
        else
        {
            m_Excute = true;
            return base.Excute();
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return m_WaitTime_Second.ToString() + "초 후 " + base.GetComment();
    }
}

/// <summary>
/// After the delay, destroys the object that the referenced create action spawned.
/// </summary>
public class Behavior_ObjectDestory_TimeAfterActive : EventTriggerItem_Behavior,EventTriggerItem_TimeAfterActive
{
    // 생성한 오브젝트를 삭제하기 위해 참조

    public Behavior_ObjectCreate_TimeAfterActive m_Behavior = null;

    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
                m_bExcute = true;
        }
        else
        {
            // The reference is read at this moment, so the create action must already have
            // spawned. If that action ran more than once, only its latest clone is held here.
            if (m_Behavior != null)
                Destroy(m_Behavior.m_CreateObject);

            // Finishes on this call whether or not m_Behavior was assigned.
            return false;
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return Behavior._BEHAVIORTYPE.ETC;
    }
    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    public override string GetComment()
    {
        string strBehaviorName = string.Empty;
        if (m_Behavior != null)
        {
            // Uses the behavior's ToString, which for a Unity component gives its GameObject name
            // and type.
            strBehaviorName = m_Behavior.ToString();
        }

        return m_WaitTime_Second.ToString() + "초 후 " + strBehaviorName + "에서 생성한 오브젝트를 삭제한다.";
    }
}

/// <summary>
/// Deferred-Init wrapper around Behavior_ObjectMoveRotate; movement and rotation are prepared at
/// the end of the wait.
/// </summary>
public class Behavior_ObjectMoveRotate_TimeAfterActive : Behavior_ObjectMoveRotate,EventTriggerItem_TimeAfterActive
{
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                // base.Init runs once, on the call where the delay passes.
                base.Init();
                m_bExcute = true;
            }
        }
        else
        {
            m_Excute = true;
            return base.Excute();
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return m_WaitTime_Second.ToString() + "초 후 " + base.GetComment();
    }
}

/// <summary>
/// Deferred-Init wrapper around Behavior_ObjectMove.
/// </summary>
public class Behavior_ObjectMove_TimeAfterActive : Behavior_ObjectMove,EventTriggerItem_TimeAfterActive
{
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                // The base move is set up when the wait ends, so it starts from the object's pose
                // at that moment.
                base.Init();
                m_bExcute = true;
            }
        }
        else
        {
            m_Excute = true;
            return base.Excute();
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return m_WaitTime_Second.ToString() + "초 후 " + base.GetComment();
    }
}

/// <summary>
/// Deferred-Init wrapper around Behavior_ObjectRotate.
/// </summary>
public class Behavior_ObjectRotate_TimeAfterActive : Behavior_ObjectRotate,EventTriggerItem_TimeAfterActive
{
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                // The base rotation is set up only after the delay.
                base.Init();
                m_bExcute = true;
            }
        }
        else
        {
            m_Excute = true;
            return base.Excute();
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return m_WaitTime_Second.ToString() + "초 후 " + base.GetComment();
    }
}

/// <summary>
/// Deferred-Init wrapper around Behavior_SoundPlayLoop. Its delay field is WaitTime_Second, without
/// the m_ prefix, and the property maps onto it.
/// </summary>
public class Behavior_SoundPlayLoop_TimeAfterActive : Behavior_SoundPlayLoop,EventTriggerItem_TimeAfterActive
{
    public float m_fWaitTime_Second
    {
        get { return WaitTime_Second; }
        set { WaitTime_Second = value; }
    }
    public float WaitTime_Second = 0.0f;
    /// <summary>
    /// Private, so subclasses cannot read the start of the wait.
    /// </summary>
    private float m_fWaitStartTime = 0.0f;    
    protected bool m_bExcute = false;

    /// <summary>
    /// Unlike most classes in this file, IsPopNext is not overridden, so the inherited answer
    /// applies.
    /// </summary>
    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second)
            {
                // base.Init is postponed to this call; playback is then driven by base.Excute from
                // the next call on.
                base.Init();
                m_bExcute = true;
            }
        }
        else
        {
            m_Excute = true;
            return base.Excute();
        }

        return true;
    }

    /// <summary>
    /// Builds its own description instead of prefixing the base one.
    /// </summary>
    public override string GetComment()
    {
        string SoundName = string.Empty;
        if (Sound != null)
        {
            SoundName = Sound.name;
        }

        // A LoopCount of 0 selects the repeat text without a count; any other value is written
        // into the text as the number of plays.
        if (LoopCount == 0)
        {
            return WaitTime_Second.ToString() + "초 후 " + SoundName + "을(를) 반복 재생한다.";
        }
        else
        {
            return WaitTime_Second.ToString() + "초 후 " + SoundName + "을(를) " + LoopCount.ToString() + "번 재생한다.";
        }
    }
}

/// <summary>
/// A single-step delay: on the first call where the wait has elapsed, it sets m_Excute, calls
/// base.Init and returns false. base.Excute is never called from this class.
/// </summary>
public class Behavior_SoundPlay_TimeAfterActive : Behavior_SoundPlay,EventTriggerItem_TimeAfterActive
{
    public float m_fWaitTime_Second
    {
        get { return WaitTime_Second; }
        set { WaitTime_Second = value; }
    }
    public float WaitTime_Second = 0.0f;
    private float m_fWaitStartTime = 0.0f;

    /// <summary>
    /// Only the start time is reset, because this class has no phase flag.
    /// </summary>
    public override void Init()
    {
        m_fWaitStartTime = Time.time;
    }
    public override bool Excute()
    {
        // The wait and the handoff happen in the same call, so there is no extra call between the
        // end of the wait and base.Init.
        if (Mathf.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second)
        {
            m_Excute = true;
            base.Init();
            return false;
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return WaitTime_Second.ToString() + "초 후 " + base.GetComment();
    }
}

/// <summary>
/// Same single-step pattern as the SoundPlay wrapper, applied to Behavior_Sound.
/// </summary>
public class Behavior_Sound_TimeAfterActive : Behavior_Sound,EventTriggerItem_TimeAfterActive
{
    public float m_fWaitTime_Second
    {
        get { return WaitTime_Second; }
        set { WaitTime_Second = value; }
    }
    public float WaitTime_Second = 0.0f;
    private float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
    }
    public override bool Excute()
    {
        // Once the delay has passed, base.Init runs and the action finishes in this call.
        if (Mathf.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second)
        {
            m_Excute = true;
            base.Init();
            return false;
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return WaitTime_Second.ToString() + "초 후 " + base.GetComment();
    }
}

/// <summary>
/// After the delay, plays a voice clip and can start a looping talk face and a text-driven lip sync
/// on m_Character. Once the clip length has passed, it switches the face to m_FaceLaterAni.
/// </summary>
public class Behavior_Voice_TimeAfterActive : EventTriggerItem_Behavior,EventTriggerItem_TimeAfterActive
{
    public GameObject m_Character = null; // LipSync 애니메이션 에 사용할 캐릭터.
    public AudioClip m_Voice = null;	// 보이스 리소스
    public AnimationClip m_FaceTalkAni = null;
    public AnimationClip m_FaceLaterAni = null;
    public TextAsset m_LipSyncText = null; // 립 싱크 맨트에 따른 자동립싱크.

    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    /// <summary>
    /// Cross-fade length in seconds, used for both the talk face and the later face.
    /// </summary>
    public float m_FadeLength = 0.3f; // 페이지 블렌딩 지속 시간 - 전이 구간 ( blender 의 transtion 구간 )

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    /// <summary>
    /// Unlike the object actions, the voice, face and lip sync all start on the same call where the
    /// wait ends. The second phase only waits for the voice to end.
    /// </summary>
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                // Play Voice
                if (m_Voice != null)
                {
                    // The spawned sound object is scheduled for destruction after the clip's
                    // length.
                    GameObject createSound = EventTriggerHelper.SoundPlay(name, m_Voice, true);
                    Destroy(createSound, m_Voice.length);
                }

                if (m_Character != null)
                {
                    // Play AniClip
                    if (m_FaceTalkAni != null && EventTriggerHelper.AddAniClip(m_Character, m_FaceTalkAni) == true)
                    {
                        // Loop is set on both the clip asset and its AnimationState, so the talk
                        // face repeats until another clip replaces it.
                        m_FaceTalkAni.wrapMode = WrapMode.Loop;

                        m_Character.GetComponent<Animation>()[m_FaceTalkAni.name].wrapMode = WrapMode.Loop;   // Animation.wrapmode 는 Loop를 사용해도 animation clip에서 설정한 wrapmode에 영향을 받음
                        // Layer 1 keeps the face clip apart from clips on layer 0, and the end
                        // phase below looks up exactly this layer.
                        m_Character.GetComponent<Animation>()[m_FaceTalkAni.name].layer = 1; // 우선순위를 지정해주어 상체 animation 에서〃 Aniation.clip.wrapmode 와 충돌 발생 배제
                        m_Character.GetComponent<Animation>().CrossFade(m_FaceTalkAni.name, m_FadeLength); // 방치하면 다음 AniClip Add 할 때까지 같은 애니를 반복하기 때문에 세밀한 조정을 위해서 Speak(AniClip 조정) 사용하지 않고 Sync + Talk(Lipsync Text 조정) 만 사용함
                    }

                    // LipSync
                    if (m_LipSyncText != null)
                    {
                        // Talk 함수 내에서 Update 계속 호출하며 lipsync 진행. Text 에 맞게 재생 끝나면 정지.
                        TsLipSync lipSync = m_Character.GetComponent<TsLipSync>();

                        // Reuses an existing TsLipSync or adds one, so repeated voice actions on
                        // one character do not add further components.
                        if (lipSync == null)
                            lipSync = m_Character.AddComponent<TsLipSync>();
                            
                        lipSync.Speak(m_LipSyncText.text);
                    }
                }
                
                // Set only after everything has started; later calls enter the waiting-for-end
                // branch.
                m_bExcute = true;
            }
        }
        else
        {
            // Ends once the clip length has passed since the scheduled start (m_fWaitStartTime
            // plus the delay). Example: Init at 10 s, a 2 s delay and a 3 s clip end on the first
            // call at or after 15 s. With no clip, the left operand short-circuits and the action
            // ends on the next call.
            if (m_Voice == null || Mathf.Abs(Time.time - (m_fWaitStartTime + m_WaitTime_Second)) >= m_Voice.length)
            {                
                if (m_Character != null)
                {
                    #region 치고 들어왔을 경우 기본 애니로 돌아갈때 끊김 현상 : 이노고 조건식 참이면 정상 작동 // 경우의 수. 1.중간에 치고 들어온문구 , 2.애니끝// 3. 맨 처음 시작문구.
                    // Switches the clip of every layer-1 state to Once before queuing the later
                    // face, so a looping talk clip stops repeating.
                    foreach (AnimationState s in m_Character.GetComponent<Animation>())
                    {
                        if (s.layer == 1)
                            s.clip.wrapMode = WrapMode.Once;
                    }
                    #endregion

                    // Play AniClip
                    if (m_FaceLaterAni != null && EventTriggerHelper.AddAniClip(m_Character, m_FaceLaterAni) == true)
                    {
                        // The later face loops with the same layer and fade settings as the talk
                        // face.
                        m_FaceLaterAni.wrapMode = WrapMode.Loop;

                        m_Character.GetComponent<Animation>()[m_FaceLaterAni.name].wrapMode = WrapMode.Loop;   // Animation.wrapmode 는 Loop를 사용해도 animation clip에서 설정한 wrapmode에 영향을 받음
                        m_Character.GetComponent<Animation>()[m_FaceLaterAni.name].layer = 1; // 우선순위를 지정해주어 상체 animation 에서〃 Aniation.clip.wrapmode 와 충돌 발생 배제
                        m_Character.GetComponent<Animation>().CrossFade(m_FaceLaterAni.name, m_FadeLength); // 방치하면 다음 AniClip Add 할 때까지 같은 애니를 반복하기 때문에 세밀한 조정을 위해서 Speak(AniClip 조정) 사용하지 않고 Sync + Talk(Lipsync Text 조정) 만 사용함
                    }
                }
                // Returns false even without a character, so the action always ends once the voice
                // length has passed.
                return false;
            }
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        string VoiceName = string.Empty;
        if (m_Voice != null)
        {
            VoiceName = m_Voice.name;
        }

        return m_WaitTime_Second.ToString() + "초 후 " + VoiceName + "을(를) 재생한다.";
    }

    /// <summary>
    /// Reports only the clip length; unlike the caption action, the delay is not added.
    /// </summary>
    public override float ExcuteTiemSecond()
    {
        if (m_Voice != null)
        {
            return m_Voice.length;
        }
        return 0.0f;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        // Categorised as SOUND.
        return Behavior._BEHAVIORTYPE.SOUND;
    }
}

// --------------------------------------------------------------------------------------
// 드라마 팩. 때려박은 클래스들.
// --------------------------------------------------------------------------------------

// EventTriggerManager에 등록 시키기 위한 클래스 생성.
public class EventTrigger_GameDrama : EventTrigger
{
    /// <summary>
    /// Calls TriggerUpdate on each fixed physics step instead of once per rendered frame.
    /// </summary>
    public override void FixedUpdate()
    {
        TriggerUpdate();
    }
}
/// <summary>
/// After the delay, shows a coloured name, and an optional explanation, on the drama movie form.
/// The name is cleared after m_Time_Second seconds.
/// </summary>
public class Behavior_CaptionName_TimeAfterActive : EventTriggerItem_Behavior,EventTriggerItem_TimeAfterActive
{	
    // 표시할 시간.
	public float m_Time_Second;
	
	// 이 행동이 시작된 시간.
	protected float m_fStartTime = 0.0f;

    // 이벤트 딜레이 초
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    public float m_WaitTime_Second = 0.0f;

    // 표시할 텍스트.
    public string m_Text = string.Empty;
    
    // 설명할 텍스트
    public string m_Explain = string.Empty;

    /// <summary>
    /// Codes passed to GetTextColor; the string it returns is prepended to the text looked up for
    /// each line.
    /// </summary>
    private string NameColorCode = "1107";
    private string ExplainColorCode = "1105";

    protected bool m_bExcute = false;
    protected float m_fWaitStartTime = 0.0f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }
    /// <summary>
    /// Example: delay 1 s and display 3 s with Init at 10 s. The name is shown on the first call at
    /// or after 11 s, and it is cleared, returning false, on the first call at or after 14 s.
    /// </summary>
    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (Mathf.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                // 시작 시간
                m_fStartTime = Time.time;

                // 화면에 표시.
                UI_GameDramaMovie movieForm = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.GDTention_MOVIE_DLG) as UI_GameDramaMovie;
                // If the form is not found, nothing is shown, but the display timer still runs and
                // the action still ends on schedule.
                if (movieForm != null)
                {
                    // m_Text and m_Explain go through GetTextEventTrigger, and the explanation is
                    // passed as null when m_Explain is null or empty.
                    movieForm.SetName(NrTSingleton<CTextParser>.Instance.GetTextColor(NameColorCode) + NrTSingleton<NrTextMgr>.Instance.GetTextEventTrigger(m_Text),  // 닉네임
                                        (!string.IsNullOrEmpty(m_Explain)) ? NrTSingleton<CTextParser>.Instance.GetTextColor(ExplainColorCode) + NrTSingleton<NrTextMgr>.Instance.GetTextEventTrigger(m_Explain) : null);    // 아래 설명 텍스트
                }

                m_bExcute = true;
            }
        }
        else
        {
            // The inherited flag is set on every call during the display phase.
            m_Excute = true;

            // Display time counts from m_fStartTime, the moment the name was set, not from Init.
            if (Mathf.Abs(m_fStartTime - Time.time) >= m_Time_Second)
            {
                UI_GameDramaMovie movieForm = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.GDTention_MOVIE_DLG) as UI_GameDramaMovie;
                if (movieForm != null)
                {
                    // Clears both lines with empty strings rather than null.
                    movieForm.SetName(string.Empty, string.Empty);
                }

                return false;
            }
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        // The ##.## format drops trailing zeros, so 2.5 gives 2.5 and 1.234 gives 1.23; this text
        // leaves out the delay.
        return string.Format("(Name) {0:##.##}초 {1}",m_Time_Second,m_Text);
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return Behavior._BEHAVIORTYPE.DRAMA;
    }

    /// <summary>
    /// Total span from trigger start: delay plus display time, e.g. 1.5 + 3 = 4.5 seconds.
    /// </summary>
    public override float ExcuteTiemSecond()
    {
        return m_WaitTime_Second + m_Time_Second;
    }
}
