/*
 * GetInstance lazily creates an Effect_InstantManager (kept as object) and a root GameObject named
 * __effectInstant. ADDEffect and Clone parent new effects under that root. Clone coerces the
 * source with the Boo runtime, instantiates it, takes the result as a Transform and reparents it.
 * CreateAble decides by quality level whether effects may be created, and counts its calls so
 * unused assets are unloaded from time to time. GetInstance must run before ADDEffect or Clone,
 * because only GetInstance creates InstantBase.
 */
using System;

[Serializable]
public class TsEffect_InstantManager
{
    [NonSerialized()]
    public static object instance;
    [NonSerialized()]
    public static UnityEngine.GameObject InstantBase;
    [NonSerialized()]
    public static int CreateCount;
    [NonSerialized()]
    public static int CreateLimit = 500;
    public static object GetInstance()
    {
        if (!Boo.Lang.Runtime.RuntimeServices.ToBool(TsEffect_InstantManager.instance))
        {
            TsEffect_InstantManager.instance = new Effect_InstantManager();
        }
        // Unity's bool conversion is false for a destroyed object as well as for null, so the root
        // is rebuilt if it was destroyed.
        if (!(bool)TsEffect_InstantManager.InstantBase)
        {
            TsEffect_InstantManager.InstantBase = new UnityEngine.GameObject("__effectInstant");
        }
        return TsEffect_InstantManager.instance;
    }
    public virtual void ADDEffect(UnityEngine.GameObject _clone)
    {
        _clone.transform.parent = TsEffect_InstantManager.InstantBase.transform;
    }
    public virtual bool CreateAble()
    {
        // The count advances on every call, even when the quality test below refuses creation.
        this.CreateAbleCountCheck();
        return UnityEngine.QualitySettings.GetQualityLevel() > 2;
    }
    public virtual void CreateAbleCountCheck()
    {
        // Every 500th call unloads unused assets and restarts the count at 0; for example, a
        // CreateCount of 499 becomes 500, which triggers the unload.
        if ((TsEffect_InstantManager.CreateCount = TsEffect_InstantManager.CreateCount + 1) >= TsEffect_InstantManager.CreateLimit)
        {
            UnityEngine.Resources.UnloadUnusedAssets();
            TsEffect_InstantManager.CreateCount = 0;
        }
    }
    public virtual object Clone(object original, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation)
    {
        object source = original;
        if (!(original is UnityEngine.Object))
        {
            source = Boo.Lang.Runtime.RuntimeServices.Coerce(source, typeof(UnityEngine.Object));
        }
        object created = UnityEngine.Object.Instantiate((UnityEngine.Object)source, position, rotation);
        if (!(created is UnityEngine.Transform))
        {
            created = Boo.Lang.Runtime.RuntimeServices.Coerce(created, typeof(UnityEngine.Transform));
        }
        UnityEngine.Transform cloneTransform = (UnityEngine.Transform)created;
        this.ADDEffect(cloneTransform.gameObject);
        return cloneTransform;
    }
}
