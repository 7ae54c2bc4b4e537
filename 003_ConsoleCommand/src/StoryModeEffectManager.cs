using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The effects of a story-mode (or colosseum) battle window: the generals' stage with their
/// animations, the weapon hits, the skill effects, the status effects, the skill cut-scenes and
/// the camera moves. Each group is loaded once through the effect manager (BaseEffectManager) onto
/// the panel it is given and kept; the story window loads the hit, status and cut-scene effects
/// ahead and lends them to the battle window, which moves them onto its own panel and back
/// (Set...EffectParent). Generals are named by their place on screen: 0 to MEMBER_NUM - 1 the
/// player's side, the rest the other side.
/// </summary>
public class StoryModeEffectManager
{
	public enum eEffectType
	{
		GENERAL = 0,		// the stage with the generals
		HIT,				// weapon hits
		MAGIC_EFFECT,		// skill effects
		BUFF_EFFECT,		// status effects
		MAGIC_CUTSCENE,		// skill cut-scenes
		CAMERA,				// camera moves of the skills

		TYPE_NUM
	}

	/// <summary>
	/// The animations a general plays when struck.
	/// </summary>
	public enum eAniType
	{
		HIT = 0,
		DIE,
	}

	// The effect keys of the groups that have no key in the skill table.
	static readonly string GENERAL_EFFECT_5VS5 = "fx_storymode_battle_5vs5";
	static readonly string GENERAL_EFFECT_5VS1 = "fx_storymode_battle_5vs1";
	static readonly string CAMERA_EFFECT = "fx_storymode_battle_camera";

	// The nodes of the stage: a general's root (user_01.., boss_01..), its picture, the place its
	// bars hang from and the place it is hit at; the caster's picture in a cut-scene and the place
	// the skill's name shows at.
	static readonly string ASIDE_ROOT_FORMAT = "user_{0:00}";
	static readonly string BSIDE_ROOT_FORMAT = "boss_{0:00}";
	static readonly string GENERAL_IMAGE = "user_image";
	static readonly string HEADUP_TARGET = "hud_target";
	static readonly string HIT_TARGET = "dm_target";
	static readonly string CUTSCENE_CASTER = "skillscene_user01";
	static readonly string CUTSCENE_WORD = "skillscene_word";

	// Animator states of a general and of the camera; the camera plays the state named after the
	// skill's camera type (ATTACK01...).
	static readonly string ANI_IDLE = "idle";
	static readonly string ANI_HIT = "hit";
	static readonly string ANI_DIE = "die";
	static readonly string ANI_ATTACK_FORMAT = "attack_{0}";
	static readonly string CAMERA_IDLE = "NONE";

	public FormContainer container;

	StoryModeBattleDlg.eMode mode = StoryModeBattleDlg.eMode.NONE;

	float animationSpeed = 1.0f;

	// The stage.
	BaseEffect generalEffect = null;
	Action onGeneralLoaded = null;
	Transform[] generalRoots = null;
	Animator[] generalAnis = null;
	Transform[] aSideHeadups = null;
	Transform[] aSideHitTargets = null;
	Transform[] bSideHeadups = null;
	Transform[] bSideHitTargets = null;

	// One effect of each kind; the status effects get a copy for each general that shows one.
	Dictionary<eCHAR_WEAPON_TYPE, BaseEffect> hitEffects = new Dictionary<eCHAR_WEAPON_TYPE, BaseEffect>();
	BaseEffect[] magicEffects = new BaseEffect[(int)MagicKindInfoTable.eMagicEffectType.TYPE_NUM];
	BaseEffect[] buffEffects = new BaseEffect[(int)MagicKindInfoTable.eMagicBuffEffectType.TYPE_NUM];
	Dictionary<int, GameObject> buffEffectCopies = new Dictionary<int, GameObject>();
	BaseEffect[] castEffects = new BaseEffect[(int)MagicKindInfoTable.eMagicCutsceneType.TYPE_NUM];
	BaseEffect cameraEffect = null;
	Animator cameraAni = null;

	public StoryModeBattleDlg.eMode Mode
	{
		get { return mode; }
		set { mode = value; }
	}

	public Transform[] ASideHeadups
	{
		get { return aSideHeadups; }
	}

	public Transform[] ASideHitTargets
	{
		get { return aSideHitTargets; }
	}

	public Transform[] BSideHeadups
	{
		get { return bSideHeadups; }
	}

	public Transform[] BSideHitTargets
	{
		get { return bSideHitTargets; }
	}

	int MemberNum
	{
		get { return NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM; }
	}

	int FullGeneralNum
	{
		get { return NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM; }
	}

	#region load / release
	/// <summary>
	/// Loads a group onto the panel. A group already loaded is not loaded twice: it is only moved
	/// onto the panel. onLoaded is called once the stage has loaded (other groups do not call it),
	/// as the stage's places are known only then.
	/// </summary>
	public void LoadEffects(UIPanel parent, eEffectType type, Action onLoaded = null)
	{
		if (parent == null)
		{
			return;
		}

		GameObject parentObject = parent.gameObject;
		switch (type)
		{
		case eEffectType.GENERAL:
			{
				if (generalEffect != null)
				{
					SetParent(generalEffect, parent);
					onGeneralLoaded = onLoaded;
					if (generalEffect.DOWNLOAD_COMPLETE)
					{
						GeneralEffectInit();
					}
					break;
				}

				string key = (mode == StoryModeBattleDlg.eMode.FIVE_VS_ONE) ? GENERAL_EFFECT_5VS1 : GENERAL_EFFECT_5VS5;
				onGeneralLoaded = onLoaded;
				generalEffect = CreateEffect(parentObject, key);
				if (generalEffect != null)
				{
					generalEffect.LoadInstant = GeneralEffectInit;
					// An effect read before is made at once, before its call could be set.
					if (generalEffect.DOWNLOAD_COMPLETE)
					{
						GeneralEffectInit();
					}
				}
			}
			break;

		case eEffectType.HIT:
			{
				LoadHitEffect(parent, eCHAR_WEAPON_TYPE.SWORD, "fx_attack_hit_sword");
				LoadHitEffect(parent, eCHAR_WEAPON_TYPE.SPEAR, "fx_attack_hit_spear");
				LoadHitEffect(parent, eCHAR_WEAPON_TYPE.BOW, "fx_attack_hit_arrow");
				LoadHitEffect(parent, eCHAR_WEAPON_TYPE.FAN, "fx_attack_hit_fan");
			}
			break;

		case eEffectType.MAGIC_EFFECT:
			for (int i = 0; i < magicEffects.Length; ++i)
			{
				string key = NrTSingleton<MagicKindInfoManager>.Instance.GetEffectKey((MagicKindInfoTable.eMagicEffectType)i);
				LoadIndexedEffect(parent, magicEffects, i, key);
			}
			break;

		case eEffectType.BUFF_EFFECT:
			for (int i = 0; i < buffEffects.Length; ++i)
			{
				string key = NrTSingleton<MagicKindInfoManager>.Instance.GetBuffEffectKey((MagicKindInfoTable.eMagicBuffEffectType)i);
				LoadIndexedEffect(parent, buffEffects, i, key);
			}
			break;

		case eEffectType.MAGIC_CUTSCENE:
			for (int i = 0; i < castEffects.Length; ++i)
			{
				string key = NrTSingleton<MagicKindInfoManager>.Instance.GetEffectCutsceneKey((MagicKindInfoTable.eMagicCutsceneType)i);
				LoadIndexedEffect(parent, castEffects, i, key);
			}
			break;

		case eEffectType.CAMERA:
			{
				if (cameraEffect != null)
				{
					SetParent(cameraEffect, parent);
					break;
				}

				cameraEffect = CreateEffect(parentObject, CAMERA_EFFECT);
				if (cameraEffect != null)
				{
					cameraEffect.LoadInstant = CameraEffectInit;
					if (cameraEffect.DOWNLOAD_COMPLETE)
					{
						CameraEffectInit();
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Destroys a group's effects; the group is loaded again by the next LoadEffects.
	/// </summary>
	public void ReleaseEffect(eEffectType type)
	{
		switch (type)
		{
		case eEffectType.GENERAL:
			DestroyEffect(generalEffect);
			generalEffect = null;
			onGeneralLoaded = null;
			generalRoots = null;
			generalAnis = null;
			aSideHeadups = null;
			aSideHitTargets = null;
			bSideHeadups = null;
			bSideHitTargets = null;
			break;

		case eEffectType.HIT:
			foreach (BaseEffect effect in hitEffects.Values)
			{
				DestroyEffect(effect);
			}
			hitEffects.Clear();
			break;

		case eEffectType.MAGIC_EFFECT:
			DestroyEffects(magicEffects);
			break;

		case eEffectType.BUFF_EFFECT:
			foreach (GameObject copy in buffEffectCopies.Values)
			{
				if (copy != null)
				{
					UnityEngine.Object.Destroy(copy);
				}
			}
			buffEffectCopies.Clear();
			DestroyEffects(buffEffects);
			break;

		case eEffectType.MAGIC_CUTSCENE:
			DestroyEffects(castEffects);
			break;

		case eEffectType.CAMERA:
			DestroyEffect(cameraEffect);
			cameraEffect = null;
			cameraAni = null;
			break;
		}
	}

	public void SetHitEffectParent(UIPanel parent)
	{
		foreach (BaseEffect effect in hitEffects.Values)
		{
			SetParent(effect, parent);
		}
	}

	public void SetMagicEffectParent(UIPanel parent)
	{
		for (int i = 0; i < magicEffects.Length; ++i)
		{
			SetParent(magicEffects[i], parent);
		}
	}

	public void SetMagicBuffEffectParent(UIPanel parent)
	{
		for (int i = 0; i < buffEffects.Length; ++i)
		{
			SetParent(buffEffects[i], parent);
		}
		if (parent == null)
		{
			return;
		}
		foreach (GameObject copy in buffEffectCopies.Values)
		{
			if (copy != null)
			{
				copy.transform.parent = parent.transform;
			}
		}
	}

	public void SetCutsceneEffectParent(UIPanel parent)
	{
		for (int i = 0; i < castEffects.Length; ++i)
		{
			SetParent(castEffects[i], parent);
		}
	}
	#endregion

	#region generals
	/// <summary>
	/// Puts a general's picture (of the given image type) on its place on the stage; the other
	/// side's generals face the other way.
	/// </summary>
	public void SetGeneralAniTexture(int position, int generalKind, StoryModeBattleDlg.eTeam team, eCHAR_IMG_TYPE imgType)
	{
		Transform root = GetGeneralRoot(position);
		if (root == null)
		{
			return;
		}

		root.gameObject.SetActive(true);
		Transform image = FindChild(root, GENERAL_IMAGE);
		if (image == null)
		{
			return;
		}

		GameObject imageObject = image.gameObject;
		SpineObjectImporter.SpineOption option = new SpineObjectImporter.SpineOption();
		option.useActionAnimation = false;
		option.flip = (team == StoryModeBattleDlg.eTeam.ASIDE);

		G_ID formId = (container != null) ? container.formId : G_ID.NONE;
		int createId = (container != null) ? container.createId : 0;
		NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait(formId, createId, ref imageObject, generalKind, imgType,
			(int)UnityDefine.TsLayer.EFFECT_MIDDLE, true, option, string.Empty);
	}

	/// <summary>
	/// Shows or hides the stage; shown, every general stands idle.
	/// </summary>
	public void ShowGeneralAni(bool show)
	{
		if (generalEffect == null || generalEffect.GetEffect() == null)
		{
			return;
		}

		generalEffect.GetEffect().SetActive(show);
		if (!show || generalAnis == null)
		{
			return;
		}

		for (int i = 0; i < generalAnis.Length; ++i)
		{
			PlayAni(generalAnis[i], ANI_IDLE);
		}
	}

	/// <summary>
	/// Shows or hides one node (by name) of a general, e.g. its picture while its own cut-scene
	/// plays.
	/// </summary>
	public void ShowGeneralAniTexture(int position, bool show, string childName)
	{
		Transform root = GetGeneralRoot(position);
		if (root == null)
		{
			return;
		}

		Transform child = FindChild(root, childName);
		if (child != null)
		{
			child.gameObject.SetActive(show);
		}
	}

	/// <summary>
	/// The speed the generals' and the camera's animations play at (1 normal; the fast button
	/// raises it).
	/// </summary>
	public void SetAnimationSpeed(float speed)
	{
		animationSpeed = speed;
		if (generalAnis != null)
		{
			for (int i = 0; i < generalAnis.Length; ++i)
			{
				if (generalAnis[i] != null)
				{
					generalAnis[i].speed = animationSpeed;
				}
			}
		}
		if (cameraAni != null)
		{
			cameraAni.speed = animationSpeed;
		}
	}

	/// <summary>
	/// The attacker plays the attack of its weapon (attack_SWORD...).
	/// </summary>
	public void PlayGeneralAttackAni(int offensePosition, eCHAR_WEAPON_TYPE weaponType, int defencePosition)
	{
		Animator ani = GetGeneralAni(offensePosition);
		PlayAni(ani, string.Format(ANI_ATTACK_FORMAT, weaponType));
	}

	/// <summary>
	/// The general struck plays its hit or death; an offense place of -1 names no attacker.
	/// </summary>
	public void PlayGeneralAni(int offensePosition, int defencePosition, eAniType type)
	{
		Animator ani = GetGeneralAni(defencePosition);
		switch (type)
		{
		case eAniType.HIT:
			PlayAni(ani, ANI_HIT);
			break;
		case eAniType.DIE:
			PlayAni(ani, ANI_DIE);
			break;
		}
	}
	#endregion

	#region fire
	/// <summary>
	/// The hit of the attacker's weapon where the general struck is hit; a bow's arrow hits with
	/// the arrow's effect.
	/// </summary>
	public void FireHitEffect(eCHAR_WEAPON_TYPE weaponType, int defencePosition, Vector3 hitPosition)
	{
		if (weaponType == eCHAR_WEAPON_TYPE.ARROW || weaponType == eCHAR_WEAPON_TYPE.eCHAR_WEAPON_TYPE_ARCHER)
		{
			weaponType = eCHAR_WEAPON_TYPE.BOW;
		}

		BaseEffect effect = null;
		if (!hitEffects.TryGetValue(weaponType, out effect))
		{
			return;
		}

		GameObject go = (effect != null) ? effect.GetEffect() : null;
		if (go == null)
		{
			return;
		}

		go.transform.position = hitPosition;
		Fire(go);
	}

	/// <summary>
	/// A skill's effect over the caster's place.
	/// </summary>
	public void FireMagicEffect(int position, MagicKindInfoTable.eMagicEffectType effectType)
	{
		GameObject go = GetEffectObject(magicEffects, (int)effectType);
		if (go == null)
		{
			return;
		}

		Transform root = GetGeneralRoot(position);
		if (root != null)
		{
			go.transform.position = root.position;
		}
		// The other side casts towards the player's side: the effect is turned round.
		Vector3 scale = go.transform.localScale;
		scale.x = (position < MemberNum) ? Mathf.Abs(scale.x) : -Mathf.Abs(scale.x);
		go.transform.localScale = scale;

		Fire(go);
	}

	/// <summary>
	/// A status effect where a general is hit; each general shows its own copy, so several
	/// generals can show the same status at once.
	/// </summary>
	public void FireMagicBuffEffect(int position, Vector3 hitPosition, MagicKindInfoTable.eMagicBuffEffectType effectType)
	{
		GameObject source = GetEffectObject(buffEffects, (int)effectType);
		if (source == null)
		{
			return;
		}

		int copyKey = (int)effectType * FullGeneralNum + position;
		GameObject copy = null;
		if (!buffEffectCopies.TryGetValue(copyKey, out copy) || copy == null)
		{
			copy = UnityEngine.Object.Instantiate(source) as GameObject;
			if (copy == null)
			{
				return;
			}
			copy.transform.parent = source.transform.parent;
			buffEffectCopies[copyKey] = copy;
		}

		copy.transform.position = hitPosition;
		Fire(copy);
	}

	/// <summary>
	/// The cut-scene of a skill (attack, buff or debuff) with the caster's picture in it.
	/// </summary>
	public void FireCastEffect(int position, MagicKindInfoTable.eMagicCutsceneType cutsceneType)
	{
		GameObject go = GetEffectObject(castEffects, (int)cutsceneType);
		if (go == null)
		{
			return;
		}

		CopyToCastTexture(go, position);
		Fire(go);
	}

	/// <summary>
	/// The skill's name moves into the cut-scene, to the place it shows at.
	/// </summary>
	public void AttachMagicWordToCast(MagicKindInfoTable.eMagicCutsceneType castType, UILabel label)
	{
		if (label == null)
		{
			return;
		}

		GameObject go = GetEffectObject(castEffects, (int)castType);
		if (go == null)
		{
			return;
		}

		Transform word = FindChild(go.transform, CUTSCENE_WORD);
		if (word == null)
		{
			return;
		}

		label.transform.position = word.position;
	}

	/// <summary>
	/// Hides the skill effects (all of them when false; true shows those that were fired last).
	/// </summary>
	public void ShowMagicEffect(bool show)
	{
		for (int i = 0; i < magicEffects.Length; ++i)
		{
			GameObject go = GetEffectObject(magicEffects, i);
			if (go == null)
			{
				continue;
			}

			AnimatorWatcher watcher = go.GetComponent<AnimatorWatcher>();
			if (!show || (watcher != null && watcher.IsWatching))
			{
				go.SetActive(show);
			}
		}
	}

	/// <summary>
	/// The camera move of a skill (NONE moves nothing).
	/// </summary>
	public void CameraMagicAnimation(MagicKindInfoTable.eCameraAniType type)
	{
		if (type == MagicKindInfoTable.eCameraAniType.NONE || type == MagicKindInfoTable.eCameraAniType.TYPE_MAX)
		{
			return;
		}

		PlayAni(cameraAni, type.ToString());
	}

	/// <summary>
	/// The camera back at rest.
	/// </summary>
	public void ReleaseCameraAnimation()
	{
		if (cameraAni == null)
		{
			return;
		}

		cameraAni.Rebind();
		cameraAni.Play(CAMERA_IDLE);
	}
	#endregion

	#region inner
	void LoadHitEffect(UIPanel parent, eCHAR_WEAPON_TYPE weaponType, string key)
	{
		BaseEffect effect = null;
		if (hitEffects.TryGetValue(weaponType, out effect) && effect != null)
		{
			SetParent(effect, parent);
			return;
		}

		effect = CreateEffect(parent.gameObject, key);
		if (effect == null)
		{
			return;
		}

		hitEffects[weaponType] = effect;
		effect.LoadInstant = () => HideLoadedEffect(effect);
		if (effect.DOWNLOAD_COMPLETE)
		{
			HideLoadedEffect(effect);
		}
	}

	void LoadIndexedEffect(UIPanel parent, BaseEffect[] effects, int index, string key)
	{
		if (effects[index] != null)
		{
			SetParent(effects[index], parent);
			return;
		}

		if (string.IsNullOrEmpty(key))
		{
			return;
		}

		BaseEffect effect = CreateEffect(parent.gameObject, key);
		if (effect == null)
		{
			return;
		}

		effects[index] = effect;
		effect.LoadInstant = () => HideLoadedEffect(effect);
		if (effect.DOWNLOAD_COMPLETE)
		{
			HideLoadedEffect(effect);
		}
	}

	BaseEffect CreateEffect(GameObject parent, string key)
	{
		BaseEffect effect = null;
		if (container != null)
		{
			effect = BaseEffectManager.GetInstance().CreateUnit(container, (int)UnityDefine.TsLayer.EFFECT_MIDDLE,
				parent, parent, key, float.PositiveInfinity, Vector3.zero);
		}
		else
		{
			effect = BaseEffectManager.GetInstance().CreateUnit(parent, parent, key, float.PositiveInfinity, Vector3.zero);
		}

		if (effect != null)
		{
			effect.SetLayer((int)UnityDefine.TsLayer.EFFECT_MIDDLE);
		}
		return effect;
	}

	/// <summary>
	/// A loaded one-shot effect waits hidden until it is fired.
	/// </summary>
	void HideLoadedEffect(BaseEffect effect)
	{
		GameObject go = effect.GetEffect();
		if (go != null)
		{
			go.SetActive(false);
		}
	}

	void GeneralEffectInit()
	{
		if (generalEffect == null || generalEffect.GetEffect() == null)
		{
			return;
		}

		Transform stage = generalEffect.GetEffect().transform;
		int memberNum = MemberNum;
		generalRoots = new Transform[FullGeneralNum];
		generalAnis = new Animator[FullGeneralNum];
		aSideHeadups = new Transform[memberNum];
		aSideHitTargets = new Transform[memberNum];
		bSideHeadups = new Transform[memberNum];
		bSideHitTargets = new Transform[memberNum];

		for (int position = 0; position < generalRoots.Length; ++position)
		{
			bool isASide = position < memberNum;
			int slot = isASide ? position : position - memberNum;
			string rootName = string.Format(isASide ? ASIDE_ROOT_FORMAT : BSIDE_ROOT_FORMAT, slot + 1);
			Transform root = FindChild(stage, rootName);
			generalRoots[position] = root;
			if (root == null || slot >= memberNum)
			{
				continue;
			}

			generalAnis[position] = root.GetComponentInChildren<Animator>();
			if (generalAnis[position] != null)
			{
				generalAnis[position].speed = animationSpeed;
			}

			if (isASide)
			{
				aSideHeadups[slot] = FindChild(root, HEADUP_TARGET);
				aSideHitTargets[slot] = FindChild(root, HIT_TARGET);
			}
			else
			{
				bSideHeadups[slot] = FindChild(root, HEADUP_TARGET);
				bSideHitTargets[slot] = FindChild(root, HIT_TARGET);
			}
		}

		if (onGeneralLoaded != null)
		{
			Action loaded = onGeneralLoaded;
			onGeneralLoaded = null;
			loaded();
		}
	}

	void CameraEffectInit()
	{
		if (cameraEffect == null || cameraEffect.GetEffect() == null)
		{
			return;
		}

		cameraAni = cameraEffect.GetEffect().GetComponentInChildren<Animator>();
		if (cameraAni != null)
		{
			cameraAni.speed = animationSpeed;
		}
	}

	/// <summary>
	/// Shows a one-shot effect from its start: its animator starts over, its particles play and it
	/// hides itself when the animation ends.
	/// </summary>
	void Fire(GameObject go)
	{
		go.SetActive(true);
		Animator ani = go.GetComponentInChildren<Animator>();
		if (ani != null)
		{
			ani.Rebind();
		}

		ParticleSystem[] particles = go.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particles.Length; ++i)
		{
			particles[i].Play();
		}

		if (ani == null)
		{
			return;
		}

		AnimatorWatcher watcher = go.GetComponent<AnimatorWatcher>();
		if (watcher == null)
		{
			watcher = go.AddComponent<AnimatorWatcher>();
		}
		watcher.WatchAnimatorPlayEnd(ani);
	}

	/// <summary>
	/// The caster's picture (the texture of its place's picture) goes into the cut-scene.
	/// </summary>
	void CopyToCastTexture(GameObject castEffect, int position)
	{
		Transform root = GetGeneralRoot(position);
		Transform image = (root != null) ? FindChild(root, GENERAL_IMAGE) : null;
		Transform caster = FindChild(castEffect.transform, CUTSCENE_CASTER);
		if (image == null || caster == null)
		{
			return;
		}

		Renderer from = image.GetComponent<Renderer>();
		Renderer to = caster.GetComponent<Renderer>();
		if (from == null || to == null || from.sharedMaterial == null || to.sharedMaterial == null)
		{
			return;
		}

		to.sharedMaterial.SetTexture("_MainTex", from.sharedMaterial.mainTexture);
	}

	Transform GetGeneralRoot(int position)
	{
		if (generalRoots == null || position < 0 || position >= generalRoots.Length)
		{
			return null;
		}
		return generalRoots[position];
	}

	Animator GetGeneralAni(int position)
	{
		if (generalAnis == null || position < 0 || position >= generalAnis.Length)
		{
			return null;
		}
		return generalAnis[position];
	}

	void PlayAni(Animator ani, string state)
	{
		if (ani == null)
		{
			return;
		}
		ani.Play(state, 0, 0.0f);
	}

	static GameObject GetEffectObject(BaseEffect[] effects, int index)
	{
		if (index < 0 || index >= effects.Length || effects[index] == null)
		{
			return null;
		}
		return effects[index].GetEffect();
	}

	static void SetParent(BaseEffect effect, UIPanel parent)
	{
		if (effect == null || parent == null)
		{
			return;
		}

		GameObject go = effect.GetEffect();
		if (go != null)
		{
			go.transform.parent = parent.transform;
		}
	}

	static void DestroyEffect(BaseEffect effect)
	{
		if (effect == null)
		{
			return;
		}

		// Its objects go now; the effect manager retires the expired effect on its next pass.
		effect.OnDestroy();
	}

	static void DestroyEffects(BaseEffect[] effects)
	{
		for (int i = 0; i < effects.Length; ++i)
		{
			DestroyEffect(effects[i]);
			effects[i] = null;
		}
	}

	/// <summary>
	/// The first node below root (at any depth) with the name; root itself is not tested.
	/// </summary>
	static Transform FindChild(Transform root, string childName)
	{
		if (root == null)
		{
			return null;
		}

		for (int i = 0; i < root.childCount; ++i)
		{
			Transform child = root.GetChild(i);
			if (child.name.Equals(childName))
			{
				return child;
			}

			Transform found = FindChild(child, childName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
	#endregion
}
