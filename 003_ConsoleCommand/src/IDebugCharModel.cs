using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug view of a character model's loaded animation clips and actor models.
/// </summary>
public interface IDebugCharModel
{
	int AnimationClipCount { get; }
	int CharacterModelCount { get; }
	IEnumerable<AnimationClip> AnimationClips();
	IEnumerable<GameObject> CharacterModels();
}
