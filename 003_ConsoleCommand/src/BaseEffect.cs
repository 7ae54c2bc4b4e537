using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Memory;

public delegate void BaseEffectDelegate();

/// <summary>
/// One running effect, kept and retired by BaseEffectManager. Its base unit is an object made at
/// once (so that callers can place it, scale it and register it) and filled when the unit's
/// bundle has been read; the effect follows its parent or flies to its enemy as its kind says,
/// calls its load and finish callbacks, and sets off its hit, loop and finish units. It ends when
/// its destroy time (counted after its delay) has run out, when its turns have run out, or when
/// it is destroyed; a negative or infinite destroy time never runs out.
/// </summary>
public class BaseEffect
{
	/// <summary>
	/// The seconds a launched projectile takes to reach its target.
	/// </summary>
	public const float BULLET_REACH_TIME = 0.5f;

	private static int s_NextEffectID = 0;

	public delegate void LoadedInstantDelegate(GameObject goEffect, BaseEffect effect, Dictionary<string, string> matData);

	/// <summary>
	/// A call made with its value once the effect has loaded.
	/// </summary>
	public class LoadFinish
	{
		private Action<int> _Func = null;
		private int _Param = 0;

		public void Init(Action<int> func, int param)
		{
			_Func = func;
			_Param = param;
		}

		public void Call()
		{
			if (_Func != null)
				_Func(_Param);
		}
	}

	public GameObject mParent = null;
	public GameObject mEnemy = null;
	public Vector3 m_vSize = Vector3.zero;

	public bool TOUCH_CLOSE = false;
	public float fUIEffectSetTime = 0f;

	public G_ID formId = G_ID.NONE;
	public int formCreateId = 0;

	public Action LoadInstant = null;
	public Action Finish = null;
	public LoadedInstantDelegate LoadedInstant_GameObject = null;
	public LoadFinish onLoadFinish = new LoadFinish();

	// Child object names and the values the loaded-object callback applies to them.
	private Dictionary<string, string> m_MatData = new Dictionary<string, string>();

	protected int m_EF_ID = 0;
	protected int m_OrderUnique = 0;
	protected int m_EffectID = 0;

	protected EffectPFUnit m_DelayUnit = null;
	protected EffectPFUnit m_BaseUnit = null;
	protected EffectPFUnit m_HitUnit = null;
	protected EffectPFUnit m_LoopUnit = null;
	protected EffectPFUnit m_FinishUnit = null;

	protected float m_fCreateTime = 0f;
	protected float m_fDestroyTime = -1f;
	protected float m_fDestroySetTime = 0f;
	protected float m_fDelayTime = 0f;
	protected float m_fGravity = 0f;
	protected float m_fLaunchTime = -1f;

	protected int m_iKeepTurn = -1;
	protected bool m_bActive = false;
	protected bool m_bDownloadComplete = false;
	protected bool m_bFinished = false;
	protected bool m_bHit = false;

	protected GameObject m_goEffect = null;
	protected GameObject m_goLoaded = null;
	protected Vector3 m_vStart = Vector3.zero;

	private int m_iLayer = -1;
	private float m_fZoomRate = 1f;
	private string m_strAnimation = null;
	private string m_strActiveParent = null;
	private string m_strActive = null;
	private string m_strInstantEffectKey = string.Empty;
	private BaseEffectDelegate m_FinishDelegate = null;

	private Dictionary<string, GameObject> m_LoopList = new Dictionary<string, GameObject>();

	private string[] m_Sound = null;
	private float m_fSoundTime = -1f;

	public BaseEffect()
	{
		InitForPoolStack();
	}

	public bool DOWNLOAD_COMPLETE
	{
		get { return m_bDownloadComplete; }
	}

	public GameObject EffectObject
	{
		get { return m_goEffect; }
	}

	public int Layer
	{
		get { return m_iLayer; }
		set { SetLayer(value); }
	}

	/// <summary>
	/// Sets the effect back to new, for a pooled effect handed out again.
	/// </summary>
	public virtual void InitForPoolStack()
	{
		mParent = null;
		mEnemy = null;
		m_vSize = Vector3.zero;
		TOUCH_CLOSE = false;
		fUIEffectSetTime = 0f;
		formId = G_ID.NONE;
		formCreateId = 0;
		LoadInstant = null;
		Finish = null;
		LoadedInstant_GameObject = null;
		onLoadFinish = new LoadFinish();
		m_MatData.Clear();

		m_EF_ID = 0;
		m_OrderUnique = 0;
		m_EffectID = ++s_NextEffectID;
		m_DelayUnit = m_BaseUnit = m_HitUnit = m_LoopUnit = m_FinishUnit = null;
		m_fCreateTime = Time.time;
		m_fDestroyTime = -1f;
		m_fDestroySetTime = Time.time;
		m_fDelayTime = 0f;
		m_fGravity = 0f;
		m_fLaunchTime = -1f;
		m_iKeepTurn = -1;
		m_bActive = false;
		m_bDownloadComplete = false;
		m_bFinished = false;
		m_bHit = false;
		m_goEffect = null;
		m_goLoaded = null;
		m_iLayer = -1;
		m_fZoomRate = 1f;
		m_strAnimation = null;
		m_strActiveParent = null;
		m_strActive = null;
		m_strInstantEffectKey = string.Empty;
		m_FinishDelegate = null;
		m_LoopList.Clear();
		m_Sound = null;
		m_fSoundTime = -1f;
	}

	public void Create(int EF_ID, int OrderUnique, GameObject Parent, GameObject Target)
	{
		m_EF_ID = EF_ID;
		m_OrderUnique = OrderUnique;
		mParent = Parent;
		mEnemy = Target;
		m_fCreateTime = Time.time;
	}

	public void CreateExtern(int EF_ID, GameObject Parent)
	{
		Create(EF_ID, 0, Parent, null);
	}

	public void AddDetail(EffectPFUnit DelayUnit, EffectPFUnit BaseUnit, EffectPFUnit HitUnit, EffectPFUnit LoopUnit, EffectPFUnit FinishUnit)
	{
		m_DelayUnit = DelayUnit;
		m_BaseUnit = BaseUnit;
		m_HitUnit = HitUnit;
		m_LoopUnit = LoopUnit;
		m_FinishUnit = FinishUnit;
	}

	/// <summary>
	/// A new effect of the same kind with the same units, parent, enemy and times, listed with the
	/// manager; not yet active.
	/// </summary>
	public BaseEffect CloneBase()
	{
		BaseEffect clone = NewSameKind();
		clone.Create(m_EF_ID, m_OrderUnique, mParent, mEnemy);
		clone.AddDetail(m_DelayUnit, m_BaseUnit, m_HitUnit, m_LoopUnit, m_FinishUnit);
		clone.SetDestroyTime(m_fDestroyTime);
		clone.SetDelayTime(m_fDelayTime);
		clone.SetGravity(m_fGravity);
		clone.m_vSize = m_vSize;
		BaseEffectManager.GetInstance().ADDList(clone);
		return clone;
	}

	protected virtual BaseEffect NewSameKind()
	{
		return BaseEffectManager.GetInstance().GetInstanceEffect();
	}

	public void SetEnemy(GameObject Enemy)
	{
		mEnemy = Enemy;
	}

	public void SetDestroyTime(float DestroyTime)
	{
		m_fDestroyTime = DestroyTime;
		m_fDestroySetTime = Time.time;
	}

	public float GetDestroyTime()
	{
		return m_fDestroyTime;
	}

	public void SetDelayTime(float DelayTime)
	{
		m_fDelayTime = DelayTime;
	}

	public void SetGravity(float Gravity)
	{
		m_fGravity = Gravity;
	}

	/// <summary>
	/// True once the destroy time, counted after the delay from when it was set, has run out.
	/// </summary>
	public bool IsDestroyTime()
	{
		if (m_fDestroyTime < 0f || float.IsInfinity(m_fDestroyTime))
			return false;

		return Time.time - m_fDestroySetTime >= m_fDelayTime + m_fDestroyTime;
	}

	/// <summary>
	/// True while the effect may still be used: its delay and destroy time, counted from its
	/// creation, have not run out.
	/// </summary>
	public bool IsLifeTime()
	{
		if (m_fDestroyTime < 0f || float.IsInfinity(m_fDestroyTime))
			return true;

		return Time.time - m_fCreateTime < m_fDelayTime + m_fDestroyTime;
	}

	public void SetKeepTurn(int KeepTurn)
	{
		m_iKeepTurn = KeepTurn;
	}

	public void UpdateKeepTurn()
	{
		if (m_iKeepTurn > 0)
			m_iKeepTurn--;
	}

	/// <summary>
	/// True when the effect was given a number of turns and they have run out.
	/// </summary>
	public bool IsKeepTurnEnd()
	{
		return m_iKeepTurn == 0;
	}

	public void SetActive(bool bActive)
	{
		m_bActive = bActive;
	}

	public bool IsActive()
	{
		return m_bActive;
	}

	public virtual bool IsBulletEffect()
	{
		return false;
	}

	public GameObject GetEffect()
	{
		return m_goEffect;
	}

	public string GetEffectKey()
	{
		return (m_BaseUnit != null) ? m_BaseUnit.EffectKey : string.Empty;
	}

	public int GetEffectID()
	{
		return m_EffectID;
	}

	public void SetInstantEffectKey(string key)
	{
		m_strInstantEffectKey = key;
	}

	public string GetInstantEffectKey()
	{
		return m_strInstantEffectKey;
	}

	public void SetEffectFinishDelegate(BaseEffectDelegate FinishDelegate)
	{
		m_FinishDelegate = FinishDelegate;
	}

	/// <summary>
	/// Makes the base unit's object, placed as the unit's attach type says, and starts reading the
	/// unit; hands back the unit, or null when the effect has none.
	/// </summary>
	public EffectPFUnit OnMultiBase()
	{
		if (m_BaseUnit == null)
			return null;

		if (m_goEffect == null)
		{
			m_goEffect = MakeUnitObject(m_BaseUnit, IsBulletEffect() ? mParent : null);
			m_vStart = m_goEffect.transform.position;
			if (m_iLayer >= 0)
				SetLayer(m_iLayer);
			if (m_vSize != Vector3.zero)
				m_goEffect.transform.localScale = m_vSize;

			LoadUnit(m_BaseUnit, m_goEffect, true);
		}
		return m_BaseUnit;
	}

	/// <summary>
	/// Sets off the hit unit on the enemy.
	/// </summary>
	public void OnMultiHit()
	{
		m_bHit = true;
		if (m_HitUnit == null)
			return;

		GameObject go = MakeUnitObject(m_HitUnit, null);
		LoadUnit(m_HitUnit, go, false);
		UnityEngine.Object.Destroy(go, m_HitUnit.DestroyTime);
	}

	/// <summary>
	/// Sets off the loop unit on the target, kept by the target's name until DestroyLoopUnit.
	/// </summary>
	public void OnMultiLoop(GameObject Target)
	{
		if (m_LoopUnit == null || Target == null || m_LoopList.ContainsKey(Target.name))
			return;

		GameObject go = new GameObject(m_LoopUnit.EffectKey);
		go.transform.parent = Target.transform;
		go.transform.localPosition = Vector3.zero;
		LoadUnit(m_LoopUnit, go, false);
		m_LoopList.Add(Target.name, go);
	}

	public void DestroyLoopUnit(string TargetName)
	{
		GameObject go;
		if (TargetName != null && m_LoopList.TryGetValue(TargetName, out go))
		{
			if (go != null)
				UnityEngine.Object.Destroy(go);
			m_LoopList.Remove(TargetName);
		}
	}

	/// <summary>
	/// Drops the loop units whose objects are gone.
	/// </summary>
	public void DeleteLoopListUpdate()
	{
		List<string> gone = new List<string>();
		foreach (KeyValuePair<string, GameObject> pair in m_LoopList)
		{
			if (pair.Value == null)
				gone.Add(pair.Key);
		}
		foreach (string key in gone)
			m_LoopList.Remove(key);
	}

	/// <summary>
	/// Sets off the finish unit where the effect is and calls the finish callbacks; once.
	/// </summary>
	public void OnFinish()
	{
		if (m_bFinished)
			return;

		m_bFinished = true;
		if (m_FinishUnit != null)
		{
			GameObject go = new GameObject(m_FinishUnit.EffectKey);
			go.transform.position = (m_goEffect != null) ? m_goEffect.transform.position : ((mParent != null) ? mParent.transform.position : Vector3.zero);
			NrEffectRoot.AddRoot(go);
			LoadUnit(m_FinishUnit, go, false);
			UnityEngine.Object.Destroy(go, m_FinishUnit.DestroyTime);
		}

		if (Finish != null)
			Finish();
		if (m_FinishDelegate != null)
			m_FinishDelegate();
	}

	/// <summary>
	/// Ends the effect: the finish runs if it has not, and the effect's objects go.
	/// </summary>
	public void OnDestroy()
	{
		OnFinish();

		foreach (GameObject go in m_LoopList.Values)
		{
			if (go != null)
				UnityEngine.Object.Destroy(go);
		}
		m_LoopList.Clear();

		if (m_goEffect != null)
			UnityEngine.Object.Destroy(m_goEffect);

		m_goEffect = null;
		m_goLoaded = null;
		m_bActive = false;
		Expire();
	}

	void Expire()
	{
		m_fDestroyTime = 0f;
		m_fDestroySetTime = Time.time - m_fDelayTime;
	}

	/// <summary>
	/// Ends the effect at once without its finish: the callbacks are dropped and the manager
	/// retires it on its next pass. The caller destroys the object.
	/// </summary>
	public void DestroyInstant()
	{
		m_bFinished = true;
		LoadInstant = null;
		Finish = null;
		LoadedInstant_GameObject = null;
		m_FinishDelegate = null;
		m_bActive = false;
		Expire();
	}

	/// <summary>
	/// One frame of the effect: its delayed sound, then its movement (which its kind decides).
	/// </summary>
	public void BullitMove(float DeltaTime)
	{
		if (m_Sound != null && Time.time >= m_fSoundTime)
		{
			GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", m_Sound[0], m_Sound[1], m_Sound[2]);
			m_Sound = null;
		}

		if (Time.time - m_fCreateTime < m_fDelayTime)
			return;

		Move(DeltaTime);
	}

	/// <summary>
	/// The effect follows its parent, which holds its object; nothing is left to move.
	/// </summary>
	protected virtual void Move(float DeltaTime)
	{
	}

	/// <summary>
	/// The time a projectile was launched, so that it reaches its target BULLET_REACH_TIME later.
	/// </summary>
	public void LineEffectEndTime(float LaunchTime)
	{
		m_fLaunchTime = LaunchTime;
	}

	/// <summary>
	/// Moves a projectile from where it started to the enemy, lifted by the gravity on the way;
	/// on arrival the hit unit goes off and the effect ends.
	/// </summary>
	protected void Fly(bool bOrient)
	{
		if (m_goEffect == null || m_bHit)
			return;

		if (m_fLaunchTime < 0f)
		{
			m_fLaunchTime = Time.time;
			m_vStart = m_goEffect.transform.position;
		}

		Vector3 end = (mEnemy != null) ? mEnemy.transform.position : m_vStart;
		float t = Mathf.Clamp01((Time.time - m_fLaunchTime) / BULLET_REACH_TIME);
		Vector3 pos = Vector3.Lerp(m_vStart, end, t);
		pos.y += m_fGravity * 4f * t * (1f - t);

		if (bOrient && pos != m_goEffect.transform.position)
			m_goEffect.transform.rotation = Quaternion.LookRotation(pos - m_goEffect.transform.position);

		m_goEffect.transform.position = pos;

		if (t >= 1f)
		{
			OnMultiHit();
			Expire();
		}
	}

	public void SetLayer(int layer)
	{
		m_iLayer = layer;
		if (m_goEffect != null && layer >= 0)
			SetLayerAll(m_goEffect.transform, layer);
	}

	public void SetEffectLayer(int layer)
	{
		SetLayer(layer);
	}

	static void SetLayerAll(Transform t, int layer)
	{
		t.gameObject.layer = layer;
		for (int i = 0; i < t.childCount; i++)
			SetLayerAll(t.GetChild(i), layer);
	}

	/// <summary>
	/// Scales the effect object by the rate, for effects shown on a scaled panel.
	/// </summary>
	public void SetZoomRate(float rate)
	{
		m_fZoomRate = rate;
		if (m_goEffect != null)
			m_goEffect.transform.localScale = Vector3.one * rate;
	}

	public void SetLocalScale(float x, float y, float z)
	{
		if (m_goEffect != null)
			m_goEffect.transform.localScale = new Vector3(x * m_fZoomRate, y * m_fZoomRate, z * m_fZoomRate);
	}

	public void SetPositionLocal(Vector3 pos)
	{
		if (m_goEffect != null)
			m_goEffect.transform.localPosition = pos;
	}

	public Vector3 GetPositionLocal()
	{
		return (m_goEffect != null) ? m_goEffect.transform.localPosition : Vector3.zero;
	}

	public void SetPosition(Vector3 pos)
	{
		if (m_goEffect != null)
			m_goEffect.transform.position = pos;
	}

	public Vector3 GetPosition()
	{
		return (m_goEffect != null) ? m_goEffect.transform.position : Vector3.zero;
	}

	/// <summary>
	/// The animation the loaded effect plays.
	/// </summary>
	public void SetAnimation(string strAnimation)
	{
		m_strAnimation = strAnimation;
		if (m_goLoaded != null)
			PlayAnimation();
	}

	/// <summary>
	/// A child of the loaded effect (strActive, under the child strActiveParent) to switch on.
	/// </summary>
	public void SetLoadedActive(string strActiveParent, string strActive)
	{
		m_strActiveParent = strActiveParent;
		m_strActive = strActive;
		if (m_goLoaded != null)
			ApplyLoadedActive();
	}

	/// <summary>
	/// Plays the sound (domain, category, key) Delay seconds from now.
	/// </summary>
	public void PlayEffectSound(string DomainKey, string CategoryKey, string AudioKey, float Delay)
	{
		m_Sound = new string[] { DomainKey, CategoryKey, AudioKey };
		m_fSoundTime = Time.time + Delay;
	}

	/// <summary>
	/// The time line of the loaded effect, null before it has loaded or when it has none.
	/// </summary>
	public TsEffectTimeControl GetTimeControl()
	{
		return (m_goLoaded != null) ? m_goLoaded.GetComponentInChildren<TsEffectTimeControl>() : null;
	}

	public string DebugOut()
	{
		return string.Format("E:{0} O:{1} Key:{2} Active:{3} Destroy:{4} Delay:{5} Loaded:{6}",
			m_EF_ID, m_OrderUnique, GetEffectKey(), m_bActive, m_fDestroyTime, m_fDelayTime, m_bDownloadComplete);
	}

	/// <summary>
	/// An object for the unit: under the holder the unit's attach type names (the parent or the
	/// enemy), or standing where that holder is; a projectile starts where its parent is.
	/// </summary>
	GameObject MakeUnitObject(EffectPFUnit unit, GameObject startAt)
	{
		GameObject go = new GameObject(unit.EffectKey);
		GameObject holder = mParent;
		bool attach = true;

		switch (unit.AttachType)
		{
			case E_EFECT_ATTACH_TYPE.ME: attach = false; break;
			case E_EFECT_ATTACH_TYPE.ATTACH_TARGET: holder = (mEnemy != null) ? mEnemy : mParent; break;
			case E_EFECT_ATTACH_TYPE.TARGET: holder = (mEnemy != null) ? mEnemy : mParent; attach = false; break;
		}

		if (startAt != null)
		{
			holder = startAt;
			attach = false;
		}

		if (holder != null && attach)
		{
			go.transform.parent = holder.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
		}
		else
		{
			if (holder != null)
				go.transform.position = holder.transform.position;
			NrEffectRoot.AddRoot(go);
		}
		return go;
	}

	/// <summary>
	/// Reads the unit's bundle (from the cache when it is there) and puts a copy of it under the
	/// object; for the base unit the load callbacks follow.
	/// </summary>
	void LoadUnit(EffectPFUnit unit, GameObject holder, bool bBase)
	{
		if (string.IsNullOrEmpty(unit.Res))
		{
			if (bBase)
				OnLoaded(null);
			return;
		}

		string path = unit.Res + TsBundle.Option.extAsset;
		UnityEngine.Object cached = ResourceCache.GetResource(path);
		if (cached != null)
		{
			// Put in on the next frame, as a read one is: callers set the load callbacks after making the effect.
			TsImmortal.bundleService.StartCoroutine(AttachNextFrame(cached, holder, bBase));
			return;
		}

		ResourceCache.LoadAsyncFromWWW(path, delegate (TsBundle.IDownloadedItem wItem, object obj)
		{
			Attach(wItem.isSuccess ? wItem.mainAsset : null, holder, bBase);
		}, null, TsBundle.Option.defaultStackName);
	}

	IEnumerator AttachNextFrame(UnityEngine.Object asset, GameObject holder, bool bBase)
	{
		yield return null;
		Attach(asset, holder, bBase);
	}

	void Attach(UnityEngine.Object asset, GameObject holder, bool bBase)
	{
		if (holder == null)
			return;

		GameObject loaded = null;
		if (asset is GameObject)
		{
			loaded = (GameObject)UnityEngine.Object.Instantiate(asset);
			loaded.transform.parent = holder.transform;
			loaded.transform.localPosition = Vector3.zero;
			loaded.transform.localRotation = Quaternion.identity;
		}

		if (bBase && holder == m_goEffect)
			OnLoaded(loaded);
	}

	void OnLoaded(GameObject loaded)
	{
		m_bDownloadComplete = true;
		m_goLoaded = loaded;

		if (loaded != null)
		{
			if (m_iLayer >= 0)
				SetLayerAll(loaded.transform, m_iLayer);
			PlayAnimation();
			ApplyLoadedActive();

			if (LoadedInstant_GameObject != null)
				LoadedInstant_GameObject(loaded, this, m_MatData);
		}

		if (LoadInstant != null)
			LoadInstant();
		onLoadFinish.Call();
	}

	void PlayAnimation()
	{
		if (string.IsNullOrEmpty(m_strAnimation))
			return;

		Animation ani = m_goLoaded.GetComponentInChildren<Animation>();
		if (ani != null)
			ani.Play(m_strAnimation);
	}

	void ApplyLoadedActive()
	{
		if (string.IsNullOrEmpty(m_strActive))
			return;

		Transform parent = string.IsNullOrEmpty(m_strActiveParent) ? m_goLoaded.transform : FindChild(m_goLoaded.transform, m_strActiveParent);
		Transform child = (parent != null) ? FindChild(parent, m_strActive) : null;
		if (child != null)
			child.gameObject.SetActive(true);
	}

	static Transform FindChild(Transform t, string name)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.name == name)
				return child;

			Transform found = FindChild(child, name);
			if (found != null)
				return found;
		}
		return null;
	}
}
