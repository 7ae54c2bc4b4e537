/*
 * Spawns an effect through the manager returned by Effect_InstantManager.GetInstance. The original
 * is instantiated at the given pose only when the manager's CreateAble returns true; the result is
 * then coerced to a Transform and its GameObject is passed to ADDEffect.
 */
using System;

[Serializable]
public class TsJavaEF
{
    public static UnityEngine.Transform Instante(object original, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation)
    {
        object managerObject = Effect_InstantManager.GetInstance();
        if (!(managerObject is Effect_InstantManager))
        {
            managerObject = Boo.Lang.Runtime.RuntimeServices.Coerce(managerObject, typeof(Effect_InstantManager));
        }
        Effect_InstantManager manager = (Effect_InstantManager)managerObject;
        // This stays null when creation is refused; the emitter checks for null and stops spawning
        // for that burst or frame.
        UnityEngine.Transform result = default(UnityEngine.Transform);
        if (manager.CreateAble())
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
            result = (UnityEngine.Transform)created;
            manager.ADDEffect(result.gameObject);
        }
        return result;
    }
}
