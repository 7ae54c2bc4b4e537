/*
 * Keeps one shared manager object and an empty GameObject named __effectInstant, under which
 * spawned effects are parented. GetInstance must be called before ADDEffect or Clone, since it
 * creates the manager and remakes the parent object whenever it is missing or destroyed.
 * CreateAble decides from the quality level whether effects may be spawned, and on every call it
 * also advances a wrapping counter.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Effect_InstantManager
{
    [NonSerialized]
    public static int CreateLimit = 500;

    [NonSerialized]
    public static object instance;

    [NonSerialized]
    public static GameObject InstantBase;

    [NonSerialized]
    public static int CreateCount;

    public static object GetInstance()
    {
        // RuntimeServices.ToBool treats null as false, so the manager is built on the first call.
        if (!RuntimeServices.ToBool(Effect_InstantManager.instance))
        {
            Effect_InstantManager.instance = new Effect_InstantManager();
        }

        // Unity's Object bool test is also false for destroyed objects, so a parent that was
        // destroyed is created again.
        if (!(bool)((UnityEngine.Object)Effect_InstantManager.InstantBase))
        {
            Effect_InstantManager.InstantBase = new GameObject("__effectInstant");
        }

        return Effect_InstantManager.instance;
    }

    public virtual void ADDEffect(GameObject _clone)
    {
        _clone.transform.parent = Effect_InstantManager.InstantBase.transform;
    }

    public virtual bool CreateAble()
    {
        this.CreateAbleCountCheck();
        // Quality level indices count from 0 in the project's list, so only the fourth level and
        // above allow effects.
        return QualitySettings.GetQualityLevel() > 2;
    }

    public virtual void CreateAbleCountCheck()
    {
        ++Effect_InstantManager.CreateCount;
        // The counter runs from 1 to CreateLimit − 1 and then wraps, so with 500 the 500th call
        // sets it back to 0.
        if (Effect_InstantManager.CreateCount >= Effect_InstantManager.CreateLimit)
            Effect_InstantManager.CreateCount = 0;
    }

    public virtual object Clone(
        object original,
        Vector3 position,
        Quaternion rotation)
    {
        object source = original;
        if (!(original is UnityEngine.Object))
        {
            source = RuntimeServices.Coerce((object)source, typeof(UnityEngine.Object));
        }

        object created = UnityEngine.Object.Instantiate((UnityEngine.Object)source, position, rotation);
        // The cast needs the copy to be a Transform, as it is when original is a Transform.
        if (!(created is Transform))
        {
            created = RuntimeServices.Coerce((object)created, typeof(Transform));
        }

        Transform result = (Transform)created;
        this.ADDEffect(result.gameObject);
        return result;
    }
}
