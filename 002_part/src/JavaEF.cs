/*
 * Spawns an effect copy through the shared Effect_InstantManager. It asks CreateAble, instantiates
 * original at the given pose, and parents the copy under the manager's __effectInstant object. It
 * returns null when creation is refused, so callers must check the result.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class JavaEF
{
    public static Transform Instante(object original, Vector3 position, Quaternion rotation)
    {
        object manager = Effect_InstantManager.GetInstance();
        if (!(manager is Effect_InstantManager))
        {
            manager = RuntimeServices.Coerce(manager, typeof(Effect_InstantManager));
        }

        Effect_InstantManager instantManager = (Effect_InstantManager)manager;

        Transform result = null;
        // Calling CreateAble also advances the manager's counter, whether or not it allows
        // creation.
        if (instantManager.CreateAble())
        {
            object source = original;
            if (!(original is UnityEngine.Object))
            {
                source = RuntimeServices.Coerce(source, typeof(UnityEngine.Object));
            }

            object created = UnityEngine.Object.Instantiate((UnityEngine.Object)source, position, rotation);
            if (!(created is Transform))
            {
                created = RuntimeServices.Coerce(created, typeof(Transform));
            }

            result = (Transform)created;
            instantManager.ADDEffect(result.gameObject);
        }

        return result;
    }
}
