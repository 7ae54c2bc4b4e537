using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The drawn part of a character: a root object named after it with the skeleton (the base object
/// carrying the Animation) under it. Loading the model bundle fills the skeleton; the model counts
/// as created once the load has answered. It also moves the root toward a target and keeps the
/// illumination the battle effects fade.
/// </summary>
public class Nr3DCharBase
{
	protected int m_nCharID;
	protected string m_strName = string.Empty;
	protected GameObject m_kRoot;
	protected GameObject m_kBase;
	protected bool m_bCreated;
	protected bool m_bLoading;
	protected string m_strModelPath = string.Empty;
	private NrCharBase m_kParentChar;
	private NrCharAnimation m_kAnimation = new NrCharAnimation();
	private string m_strCurrentAni = string.Empty;

	private bool m_bMoveToTarget;
	private Vector3 m_vTarget;

	private bool m_bIllumination;
	private float m_fIlluminationFadeSpeed = 1f;
	private bool m_bHitFade;
	private bool m_bSlowHitFade;
	private float m_fAlpha = 1f;
	private bool m_bShow = true;

	public Bounds m_bounds = new Bounds(Vector3.zero, new Vector3(1f, 2f, 1f));
	public float DefaultIllumination;
	public float CurrentIllumination;
	public bool m_bChangeAppearance;

	/// <summary>
	/// The animation clips go under this folder, one per clip name.
	/// </summary>
	public const string ANIMATION_FOLDER = "Animation/";

	public virtual void Init(int a_nCharID, string a_strName)
	{
		m_nCharID = a_nCharID;
		m_strName = a_strName ?? string.Empty;
		m_bCreated = false;
		m_bLoading = false;
	}

	public void SetParentChar(NrCharBase a_kChar)
	{
		m_kParentChar = a_kChar;
	}

	public NrCharBase GetParentChar()
	{
		return m_kParentChar;
	}

	public NrCharAnimation GetCharAnimation()
	{
		return m_kAnimation;
	}

	public GameObject GetRootGameObject()
	{
		return m_kRoot;
	}

	/// <summary>
	/// The object holding the skeleton and its Animation.
	/// </summary>
	public GameObject GetBaseObject()
	{
		return m_kBase;
	}

	public bool IsCreated()
	{
		return m_bCreated;
	}

	/// <summary>
	/// Makes the root and skeleton and starts loading the model bundle. Without a bundle the bare
	/// skeleton is the model.
	/// </summary>
	public virtual void Create()
	{
		if (m_bCreated || m_bLoading)
			return;
		if (m_kRoot == null)
		{
			m_kRoot = new GameObject(m_nCharID + "_" + m_strName);
			m_kBase = new GameObject("skeleton");
			m_kBase.transform.parent = m_kRoot.transform;
			m_kBase.AddComponent<Animation>();
		}
		if (string.IsNullOrEmpty(m_strModelPath))
		{
			OnModelLoaded(null);
			return;
		}
		m_bLoading = true;
		Teldetec.Memory.ResourceCache.LoadAsyncFromWWW(m_strModelPath, _OnModelDownloaded, null, Nr3DCharPreLoader.MobBundleStackName, TsBundle.ItemType.prefab);
	}

	private void _OnModelDownloaded(TsBundle.IDownloadedItem a_kItem, object a_kParam)
	{
		m_bLoading = false;
		if (m_kRoot == null)
			return;
		GameObject prefab = (a_kItem != null) ? a_kItem.mainAsset as GameObject : null;
		if (prefab == null)
			TsLog.LogWarning("Nr3DCharBase model not loaded -> Path = {0}", m_strModelPath);
		OnModelLoaded(prefab);
	}

	/// <summary>
	/// The loaded model takes the skeleton's place; the character is then created.
	/// </summary>
	protected virtual void OnModelLoaded(GameObject a_kPrefab)
	{
		if (a_kPrefab != null)
		{
			GameObject model = (GameObject)Object.Instantiate(a_kPrefab);
			model.transform.parent = m_kRoot.transform;
			model.transform.localPosition = Vector3.zero;
			if (model.GetComponent<Animation>() == null)
				model.AddComponent<Animation>();
			Object.Destroy(m_kBase);
			m_kBase = model;
		}
		m_kAnimation.Init(this);
		m_bCreated = true;
		m_kRoot.SetActive(m_bShow);
		CalcBounds();
	}

	public virtual void Release()
	{
		if (m_kRoot != null)
			Object.Destroy(m_kRoot);
		m_kRoot = null;
		m_kBase = null;
		m_bCreated = false;
		m_bLoading = false;
		m_bMoveToTarget = false;
	}

	/// <summary>
	/// Rebuilds the model from its current parts.
	/// </summary>
	public virtual void Reset()
	{
		if (!m_bCreated)
			return;
		m_kAnimation.Init(this);
		CalcBounds();
	}

	public void SetLayer(int a_nLayer)
	{
		if (m_kRoot == null)
			return;
		foreach (Transform child in m_kRoot.GetComponentsInChildren<Transform>(true))
			child.gameObject.layer = a_nLayer;
	}

	/// <summary>
	/// The bounds of every renderer of the model, relative to the root.
	/// </summary>
	public void CalcBounds()
	{
		if (m_kRoot == null)
			return;
		Renderer[] renderers = m_kRoot.GetComponentsInChildren<Renderer>(true);
		if (renderers.Length == 0)
			return;
		Bounds bounds = renderers[0].bounds;
		for (int i = 1; i < renderers.Length; i++)
			bounds.Encapsulate(renderers[i].bounds);
		bounds.center -= m_kRoot.transform.position;
		m_bounds = bounds;
	}

	public void SetPosition(Vector3 a_vPos)
	{
		if (m_kRoot != null)
			m_kRoot.transform.position = a_vPos;
	}

	public void SetShowHide(bool a_bShow)
	{
		m_bShow = a_bShow;
		if (m_kRoot != null)
			m_kRoot.SetActive(a_bShow);
	}

	public void SetAlpha(float a_fAlpha)
	{
		m_fAlpha = a_fAlpha;
		if (m_kRoot == null)
			return;
		foreach (Renderer renderer in m_kRoot.GetComponentsInChildren<Renderer>(true))
		{
			if (renderer.material == null)
				continue;
			Color color = renderer.material.color;
			color.a = a_fAlpha;
			renderer.material.color = color;
		}
	}

	public float GetAlpha()
	{
		return m_fAlpha;
	}

	public void SetBlobShadowEnable(bool a_bEnable)
	{
		if (m_kRoot == null)
			return;
		Transform shadow = m_kRoot.transform.Find("BlobShadow");
		if (shadow != null)
			shadow.gameObject.SetActive(a_bEnable);
	}

	#region Move
	public void MoveTo(Vector3 a_vTarget)
	{
		m_vTarget = a_vTarget;
		m_bMoveToTarget = true;
	}

	public bool IsMoveToTarget()
	{
		return m_bMoveToTarget;
	}

	public void MoveStop()
	{
		m_bMoveToTarget = false;
	}

	/// <summary>
	/// Stops the move; with a_bSetAni the model stands idle.
	/// </summary>
	public void MoveStop(bool a_bSetAni)
	{
		MoveStop();
		if (a_bSetAni)
			SetAnimation(NrCharDefine.eCharAnimationType.Idle.ToString(), true, true);
	}

	/// <summary>
	/// Turns the model toward the direction and, with a_bMove, steps it one frame that way.
	/// </summary>
	public void DirectionMove(Vector3 a_vDirection, bool a_bMove)
	{
		if (m_kRoot == null || a_vDirection == Vector3.zero)
			return;
		m_kRoot.transform.rotation = Quaternion.LookRotation(new Vector3(a_vDirection.x, 0f, a_vDirection.z));
		if (a_bMove)
		{
			float fSpeed = (m_kParentChar != null) ? m_kParentChar.GetMoveSpeed() : 1f;
			m_kRoot.transform.position += a_vDirection * fSpeed * Time.deltaTime;
		}
	}

	/// <summary>
	/// One frame: steps toward the target at the speed given, turning to face it, and runs the
	/// animation queue and the illumination fade.
	/// </summary>
	public virtual void Update(float a_fSpeed)
	{
		if (m_kRoot != null && m_bMoveToTarget)
		{
			Vector3 vPos = m_kRoot.transform.position;
			Vector3 vDir = m_vTarget - vPos;
			float fStep = a_fSpeed * Time.deltaTime;
			if (vDir.magnitude <= fStep)
			{
				m_kRoot.transform.position = m_vTarget;
				m_bMoveToTarget = false;
				if (m_kParentChar != null)
					m_kParentChar.SetAnimation(NrCharDefine.eCharAnimationType.Idle);
			}
			else
			{
				m_kRoot.transform.position = vPos + vDir.normalized * fStep;
				DirectionMove(vDir.normalized, false);
			}
		}
		if (m_bCreated)
			m_kAnimation.ProcessAnimation(false, false);
		UpdateIllumination();
	}
	#endregion

	#region Animation
	/// <summary>
	/// The clip name of an animation for this model.
	/// </summary>
	public virtual string MakeAnimationFileName(string a_strAniName)
	{
		return a_strAniName;
	}

	/// <summary>
	/// Plays the clip (cross-fading with a_bBlend) and returns it, or null when the model has no
	/// such clip.
	/// </summary>
	public AnimationClip SetAnimation(string a_strAniName, bool a_bBlend, bool a_bLoop)
	{
		if (m_kBase == null)
			return null;
		Animation ani = m_kBase.GetComponent<Animation>();
		if (ani == null)
			return null;
		string strClip = MakeAnimationFileName(a_strAniName);
		AnimationClip clip = ani.GetClip(strClip);
		if (clip == null)
			return null;
		clip.wrapMode = a_bLoop ? WrapMode.Loop : WrapMode.Once;
		if (a_bBlend)
			ani.CrossFade(strClip, NrCharAnimation.G_FCROSS_LENGTH);
		else
			ani.Play(strClip);
		m_strCurrentAni = a_strAniName;
		return clip;
	}

	public string GetCurrentAniType()
	{
		return m_strCurrentAni;
	}

	public bool IsAniPlay()
	{
		if (m_kBase == null)
			return false;
		Animation ani = m_kBase.GetComponent<Animation>();
		return ani != null && ani.isPlaying;
	}
	#endregion

	#region Illumination
	public void SetIlluminationState(bool a_bOn)
	{
		m_bIllumination = a_bOn;
		CurrentIllumination = a_bOn ? Mathf.Max(CurrentIllumination, DefaultIllumination + 1f) : DefaultIllumination;
	}

	public void SetIlluminationCurrentValue(float a_fValue)
	{
		CurrentIllumination = a_fValue;
	}

	/// <summary>
	/// Brightens toward one above the default; a hit fades back down.
	/// </summary>
	public void FadeInIllumination()
	{
		m_bIllumination = true;
	}

	public void FadeOutIllumination()
	{
		m_bIllumination = false;
	}

	public void SetHitFade(bool a_bHitFade)
	{
		m_bHitFade = a_bHitFade;
	}

	/// <summary>
	/// A slow hit fade takes four times as long.
	/// </summary>
	public void SetSlowHitFade(bool a_bSlow)
	{
		m_bSlowHitFade = a_bSlow;
	}

	private void UpdateIllumination()
	{
		float fTarget = m_bIllumination ? DefaultIllumination + 1f : DefaultIllumination;
		float fSpeed = m_fIlluminationFadeSpeed * (m_bHitFade ? 4f : 1f) / (m_bSlowHitFade ? 4f : 1f);
		float fBefore = CurrentIllumination;
		CurrentIllumination = Mathf.MoveTowards(CurrentIllumination, fTarget, fSpeed * Time.deltaTime * Mathf.Max(1f, Mathf.Abs(CurrentIllumination - fTarget)));
		if (CurrentIllumination == fTarget)
			m_bHitFade = false;
		if (CurrentIllumination != fBefore)
			TBSUTIL.RimFloat(m_kRoot, PMSHADER.RIM_IL, CurrentIllumination);
	}
	#endregion

	#region Weapons
	/// <summary>
	/// Moves the weapon from one bone to another.
	/// </summary>
	public void ReplaceWeapon(string a_strFromBone, string a_strToBone)
	{
		if (m_kRoot == null || string.IsNullOrEmpty(a_strFromBone) || string.IsNullOrEmpty(a_strToBone) || a_strFromBone == a_strToBone)
			return;
		Transform from = NrUtil.GetChild(m_kRoot.transform, a_strFromBone);
		Transform to = NrUtil.GetChild(m_kRoot.transform, a_strToBone);
		if (from == null || to == null)
			return;
		List<Transform> items = new List<Transform>();
		foreach (Transform child in from)
			items.Add(child);
		foreach (Transform item in items)
		{
			item.parent = to;
			item.localPosition = Vector3.zero;
			item.localRotation = Quaternion.identity;
		}
	}
	#endregion
}
