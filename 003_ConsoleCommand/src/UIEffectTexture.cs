using UnityEngine;

/// <summary>
/// Marks a part of a UI effect whose texture the game sets (a portrait, a background): its mesh
/// or skinned mesh renderer takes the texture.
/// </summary>
public class UIEffectTexture : MonoBehaviour
{
}
