/*
 * A single parameterless call that makes an object destroy itself immediately.
 */
using UnityEngine;

public interface ITsSelfDestroyer
{
    void DestroyImmediate();
}
