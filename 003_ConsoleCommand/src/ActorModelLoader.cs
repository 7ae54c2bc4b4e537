/*
 * Holds character model data. NrSwitchPartArgument bundles three strings naming an actor class,
 * part type and gear. NrCharacterModel keeps a root object plus two name-keyed dictionaries of
 * animation clips and model objects, which back the IDebugCharModel counts and enumerations. The
 * enumerations hand out the dictionaries' live Values views, so later additions show up in them.
 */
using Teldetec.Framework			;
using Teldetec.Memory				;
using System.Collections		;
using System.Collections.Generic;
using UnityEngine				;

public class NrSwitchPartArgument
{
	public		string	strActorClass	;
	public		string	strPartType		;
	public		string strGearName		;
}

internal class NrCharacterModel
	: IDebugCharModel
{
	/// <summary>
	/// These members are implemented explicitly, so they are reachable only through an
	/// IDebugCharModel reference.
	/// </summary>
	int IDebugCharModel.AnimationClipCount
	{
		get { return mapAnimationClip.Count; }
	}

	int IDebugCharModel.CharacterModelCount
	{
		get { return actorModels.Count; }
	}

	System.Collections.Generic.IEnumerable<AnimationClip>        IDebugCharModel.AnimationClips()
	{
		return mapAnimationClip.Values;
	}

	System.Collections.Generic.IEnumerable<GameObject>        IDebugCharModel.CharacterModels()
	{
		return actorModels.Values;
	}

	// 캐릭터 외형
	internal GameObject							actorModelRoot					;
	internal Dictionary<string, AnimationClip>	mapAnimationClip = new Dictionary<string, AnimationClip>();
	internal Dictionary<string, GameObject>		actorModels = new Dictionary<string,GameObject>() ;
}
