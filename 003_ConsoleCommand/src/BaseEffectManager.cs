/*
 * Keeps one shared manager that creates, tracks, ages and retires visual effects attached to game
 * objects. Effects are taken from three recycled pools (instance, line and bullet), set up from
 * effect-unit definitions looked up by key, and appended to one live list. The per-tick Update
 * walks that list to move effects and retire finished ones. A retired effect is pushed back to its
 * pool during the walk and only afterwards stripped from the live list. Side dictionaries index
 * some of the same effects by order number, buff owner, grid key or caller-chosen instant key, so
 * they can be found or destroyed later, and Clear empties them all.
 */
using System;
using UnityEngine;

using System.Collections.Generic;

using System.Text;



public class BaseEffectManager
{
	/// <summary>
	/// Live list of every effect handed out by the create methods. Only RemoveUpdate takes entries
	/// out, so an effect destroyed through a dictionary helper stays here until Update or Clear
	/// pushes it into a pool.
	/// </summary>
	private List<BaseEffect> BulletList = new List<BaseEffect>();

	/// <summary>
	/// Filled only by CreateEffectElement. The first effect added for an order number is kept, and
	/// later effects with the same number are not indexed.
	/// </summary>
	private Dictionary<int, BaseEffect> mOrderEffectHash = new Dictionary<int, BaseEffect>();

	/// <summary>
	/// One buff effect per owning BUID; CreateBuffSkillUnit destroys and replaces the previous one.
	/// </summary>
	private Dictionary<int, BaseEffect> mBuffEffectHash = new Dictionary<int, BaseEffect>();

	/// <summary>
	/// Keyed by grid effect key; only the first effect created for a key is indexed.
	/// </summary>
	private Dictionary<string, BaseEffect> mGridEffectHash = new Dictionary<string, BaseEffect>();

	/// <summary>
	/// Entries go stale once their effect's GameObject is gone; ContainsInstantEffectKey prunes
	/// such entries when it meets them.
	/// </summary>
	private Dictionary<string, BaseEffect> mInstantEffect = new Dictionary<string, BaseEffect>();

	/// <summary>
	/// Created lazily by GetInstance; the constructor is private, so there is no other way to get
	/// one.
	/// </summary>
	private static BaseEffectManager Instance = null;

	/// <summary>
	/// The pools are static, so pooled effects survive Clear and Release. Each Get method pops from
	/// its pool before allocating a new effect.
	/// </summary>
	private static Stack<InstanceEffect> InstanceEffectStack = new Stack<InstanceEffect>();

	private static Stack<LineEffect> LineEffectStack = new Stack<LineEffect>();

	private static Stack<BulletEffect> BulletEffectStack = new Stack<BulletEffect>();



	/// <summary>
	/// Registering Update makes the manager run on every tick of the update processor. Release
	/// undoes only this registration, not the UI event subscriptions.
	/// </summary>
	private BaseEffectManager()
	{
		NrTSingleton<NrUpdaeProcessor>.Instance.AddUpdate(Update);

		MonoBehaviour_Singleton<UIMgr>.Instance.OnOpen += OnOpenForm;
		MonoBehaviour_Singleton<UIMgr>.Instance.OnClose += OnCloseForm;
	}

	/// <summary>
	/// Plays the retreat effect on Parent through the GameObject overload, so its lifetime comes
	/// from the unit definition.
	/// </summary>
	public static void AddDieEffect(GameObject Parent)
	{		
		GetInstance().CreateUnit(Parent, "bf_char_retreat");
	}

	public static BaseEffectManager GetInstance()
	{
		// The first call builds the manager, which also hooks Update and the UI form events.
		if (Instance == null)
		{
			Instance = new BaseEffectManager();
		}

		return Instance;
	}

	public void Release()
	{
		NrTSingleton<NrUpdaeProcessor>.Instance.DellUpdate(Update);
	}

	public void OnOpenForm(G_ID _curFormId, G_ID _prevFormId, int _formCreateId, int _currentDepth)
	{
		// 이전 폼 아이디에 따른 처리
		if (_prevFormId == G_ID.FORM_LEVELUP)
		{
			// Whatever form opens, the focus effect is disabled whenever the form being left is
			// the level-up form.
			FocusEffect.DisableEffect();
		}
	}
	
	/// <summary>
	/// Subscribed in the constructor but does nothing.
	/// </summary>
	public void OnCloseForm(G_ID _curFormId, G_ID _prevFormId, int _formCreateId, int _currentDepth)
	{

	}

    public void Clear()
    {
        // The loop only pushes effects into pools and never changes BulletList, so enumerating it
        // stays valid; RemoveUpdate then strips every pooled entry.
        foreach (BaseEffect Base in BulletList)
        {
            Base.OnDestroy();

            ADDRemoveList(Base);
        }
        
        RemoveUpdate();

		// Every indexed effect was added to BulletList when it was created, so any that were still
		// live were already destroyed above; here only the indexes are dropped.
		mOrderEffectHash.Clear ();
		mBuffEffectHash.Clear ();
		mGridEffectHash.Clear ();

		// Instant effects get an extra finish, reset and GameObject destroy pass on top of the
		// pooling above.
		RemoveInstantEffectAll ();
    }

	public Int32 Count
	{
		// Includes effects already destroyed through a dictionary helper but not yet pooled by
		// Update or Clear.
		get{ return BulletList.Count; }
	}

	public InstanceEffect GetInstanceEffect()
	{
		// A reused effect is reset with InitForPoolStack before it is returned. Once popped it is
		// no longer in the stack, so RemoveUpdate will not strip it after it is re-added to
		// BulletList.
		if (InstanceEffectStack.Count > 0)
		{
			InstanceEffect _Base = InstanceEffectStack.Pop();
				_Base.InitForPoolStack();
			return _Base;
		}

		return new InstanceEffect();
	}

	public LineEffect GetLineEffect()
	{	
		if (LineEffectStack.Count > 0)
		{
			LineEffect _Base = LineEffectStack.Pop();
				_Base.InitForPoolStack();
			return _Base;
		}

		return new LineEffect();
	}

	public BulletEffect GetBulletEffect(bool bRotate)
	{	
		if (BulletEffectStack.Count > 0)
		{
			BulletEffect _Base = BulletEffectStack.Pop();
			// Resets first, then applies bRotate, because a pooled bullet must get the same
			// orientation flag a fresh one receives through its constructor.
			_Base.InitForPoolStack();
				_Base.SetOrientPath(bRotate);
			return _Base;
		}

		return new BulletEffect(bRotate);
	}

	public BaseEffect GetBase(Int32 OrderUnique)
	{
		// Returns null for a number that was never registered, or for any number after Clear.
		if (mOrderEffectHash.ContainsKey(OrderUnique))
		{
			return mOrderEffectHash[OrderUnique];
		}

		return null;
	}

	public BaseEffect GetBuffBase(Int32 OrderUnique)
	{
		if (mBuffEffectHash.ContainsKey(OrderUnique))
		{
			return mBuffEffectHash[OrderUnique];
		}
		
		return null;
	}

	public Boolean BaseOrderUnique(Int32 OrderUnique, CPlayer _Target)
	{
		BaseEffect Base = GetBase(OrderUnique);

		if(Base != null)
		{
			Base.OnMultiBase();
			return true;
		}

		return false;
	}

	public Boolean HitOrderUnique(Int32 OrderUnique, CPlayer _Target)
	{
		BaseEffect Base = GetBase(OrderUnique);
		GameObject _TargetObject = (null == _Target) ? null : _Target.gameObject;

		if(Base != null)
		{
			Base.SetEnemy(_TargetObject);
			Base.OnMultiHit();


			// Facing is adjusted only when both the effect's parent and the target object exist,
			// the target occupies fewer than 2 cells, and IsBattleUnitATB(64) is false.
			if ((Base.mParent && _TargetObject) && _Target.GetCellSize() < 2 && !_Target.IsBattleUnitATB(64))
			{
				P_State pCur = _Target.GetPlayerState();

				// A target that is in any attack state keeps its current facing.
				if (pCur != P_State.ATTACK && pCur != P_State.COMBO_ATTACK &&
					pCur != P_State.CRIT_ATTACK)
				{
					// The look direction points from the target toward the effect's parent.
					Quaternion lookRotation = Quaternion.LookRotation(Base.mParent.transform.position - _Target.GetPosition());
					Quaternion fromRotate = Base.mEnemy.transform.rotation;
					// With t fixed at 1.00, Slerp returns lookRotation itself, so fromRotate does
					// not affect the result and the target snaps straight to face the parent.
					Quaternion qRet = Quaternion.Slerp(fromRotate, lookRotation, 1.00f);

					Base.mEnemy.gameObject.transform.rotation = qRet;
					_Target.SetRotate(true);
				}
			}

			return true;
		}
		return false;
	}

	public Boolean LoopOrderUnique(Int32 OrderUnique, CPlayer _Target)
	{
		BaseEffect Base = GetBase(OrderUnique);
		GameObject _TargetObject = (null == _Target) ? null : _Target.gameObject;

		if(Base != null)
		{
			Base.SetEnemy(_TargetObject);
			Base.OnMultiLoop(_TargetObject);
			return true;
		}
		return false;
	}

	public Boolean DestroyLoopOrderUnique(Int32 OrderUnique, CPlayer _Target)
	{
		BaseEffect Base = GetBase(OrderUnique);
		
		if(Base != null)
		{
			// The target's name selects which loop unit to remove before DeleteLoopListUpdate
			// runs.
			Base.DestroyLoopUnit(_Target.name);
			Base.DeleteLoopListUpdate();
			return true;
		}
		return false;
	}

	public BaseEffect CreateUnit(NrCharBase _Parent, String _Key)
	{
		// Returns null when the character or its 3D data is missing. Otherwise it continues from
		// the character's root object with the unit's default destroy time.
		if((_Parent != null) && (_Parent.Get3DGraphicData() != null))
		{
			GameObject	rootObject = _Parent.Get3DGraphicData().GetRootGameObject();
			return GetInstance().CreateUnit(rootObject, _Key); 
		}

		return null;
	}

    public BaseEffect CreateUnit(GameObject _Parent, String _Key)
    {
		// Chain: zero size, then the definition's DestroyTime, then the seven-argument overload,
		// then the ten-argument one with form id 0, create id 0 and layer 0. Effects made this way
		// are therefore recorded with EffectLayerMgr under form 0.
		return CreateUnit(_Parent, Vector3.zero,_Key);
    }

	public BaseEffect CreateUnit(GameObject _Parent, Vector3 vSize, String _Key)
	{		
		// Returns null when the key has no effect-unit definition.
		EffectPFUnit Base = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(_Key);
		if(Base != null)
		{
			return CreateUnit(_Parent, _Key, vSize, Base.DestroyTime, null, null, null);
		}
		return null;
	}

	public BaseEffect CreateUnit(GameObject _Parent, String _Key, Single _DestroyTime)
	{
		return CreateUnit(_Parent, _Key, Vector3.zero, _DestroyTime, null, null, null);
	}

	public BaseEffect CreateUnit(G_ID _formId, int _formCreateId, int a_layer, GameObject _Parent, String _Key, Single _DestroyTime)
	{
		return CreateUnit(_formId, _formCreateId, a_layer, _Parent, _Key, Vector3.zero, _DestroyTime, null, null, null);
	}

	public BaseEffect CreateUnit(NrCharBase _Parent, Vector3 vSize, String _Key, String _strAnimation, String strActiveParent, String strActive)
	{		
		EffectPFUnit Base = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(_Key);
		if(Base != null && (_Parent != null) && (_Parent.Get3DGraphicData() != null))
		{
			GameObject	rootObject = _Parent.Get3DGraphicData().GetRootGameObject();
			return CreateUnit(rootObject, _Key, vSize, Base.DestroyTime, _strAnimation, strActiveParent, strActive);
		}

		return null;
	}

	public BaseEffect CreateUnit(ref BaseEffect Base, String _Key)
	{	
		// Sets up the caller-supplied effect instead of a pooled one, on a new holder named after
		// the key, placed at the origin under the effect root.
		GameObject Obj = new GameObject(_Key);		
		Obj.transform.position = Vector3.zero;
        

		NrEffectRoot.AddRoot(Obj);
		EffectPFUnit ObjBase = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(_Key);

		if(ObjBase != null)
		{
			Base.CreateExtern(0, Obj);
			Base.AddDetail(null, ObjBase, null, null, null);
            Base.SetDelayTime(0);
			Base.m_vSize = Vector3.zero;
			Base.OnMultiBase();
			Base.SetActive(true);
			// No destroy time is set here. The creation moment is recorded with
			// Time.realtimeSinceStartup, which ignores time scale.
			Base.fUIEffectSetTime = Time.realtimeSinceStartup;
			ADDList(Base);
			return Base;
		}

		return null;
	}

    public BaseEffect CreateUnit(GameObject _Parent, String _Key, Vector3 vSize, Single DestroyTime, String strAnimation,
                                String strActiveParent,String strActive)
    {
        return CreateUnit((G_ID)0, 0, 0, _Parent, _Key, vSize, DestroyTime, strAnimation, strActiveParent, strActive);
    }

	public BaseEffect CreateUnit(G_ID _formId, int _formCreateId, int a_layer, 
		GameObject _Parent, String _Key, Vector3 vSize, Single DestroyTime, 
		String strAnimation, String strActiveParent,String strActive)
	{
		EffectPFUnit Base = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(_Key);
		
		// Both the definition and the parent are required; otherwise nothing is pooled, listed or
		// registered and null is returned.
		if(Base != null && _Parent != null)
		{
			BaseEffect script = GetInstanceEffect();
			script.CreateExtern(0, _Parent);
			script.AddDetail(null, Base, null, null, null);
			script.SetDestroyTime(DestroyTime);
			script.SetDelayTime(0);
			script.m_vSize = vSize;
			script.OnMultiBase();
			script.SetActive(true);
			script.SetAnimation(strAnimation);
			script.SetLoadedActive(strActiveParent, strActive);			
			// EffectLayer 추가. (!formEffect.cs!)
				script.SetLayer(a_layer);

			ADDList(script);

			// The layer is set on the effect before EffectLayerMgr records its ID, layer and
			// GameObject under the form id and create id.
			MonoBehaviour_Singleton<EffectLayerMgr>.Instance.AddFromSaveEffectInfo(_formId, _formCreateId, script.GetEffectID(),
				a_layer, script.GetEffect());

			return script;
		}

		return null;
	}

	/// <summary>
	/// Unlike the seven-argument overload with the same leading parameters, this one sets no
	/// animation, active objects or layer and does not register with EffectLayerMgr.
	/// </summary>
	public BaseEffect CreateUnit(GameObject _Parent, String _Key, Vector3 vSize, Single DestroyTime)
	{
		EffectPFUnit Base = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(_Key);

		if(Base != null && _Parent != null)
		{
			InstanceEffect script = GetInstanceEffect();
			script.CreateExtern(0, _Parent);
			script.AddDetail(null, Base, null, null, null);
			script.SetDestroyTime(DestroyTime);
			script.SetDelayTime(0);
			script.m_vSize = vSize;
			script.OnMultiBase();
			script.SetActive(true);
			ADDList(script);
			return script;
		}

		return null;
	}

	public BaseEffect CreateUnit(GameObject _Parent, GameObject _Enemy, String _Key, Vector3 vSize)
	{
		EffectPFUnit Base = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(_Key);

		if(Base != null && _Parent != null)
		{
			InstanceEffect script = GetInstanceEffect();
			script.CreateExtern(0, _Parent);
			script.AddDetail(null, Base, null, null, null);
			script.SetEnemy(_Enemy);
			// The destroy time comes from the definition; the five-argument overload below
			// overrides it afterwards.
			script.SetDestroyTime(Base.DestroyTime);
			script.SetDelayTime(0);
			script.m_vSize = vSize;
			script.OnMultiBase();
			script.SetActive(true);
			ADDList(script);
			return script;
		}

		return null;
	}
	
	public BaseEffect CreateUnit(GameObject _Parent, GameObject _Enemy, String _Key, Vector3 vSize, Single DestroyTime)
	{
		BaseEffect Base = CreateUnit(_Parent, _Enemy, _Key, vSize);
		if(Base != null)
		{
			Base.SetDestroyTime(DestroyTime);
		}
		
		return Base;
	}

	public BaseEffect CreateUnit(GameObject _Parent, GameObject _Enemy, String _Key, Single DestroyTime, Vector3 _addPos)
	{		
		return CreateUnit((G_ID)0, 0, 0, _Parent, _Enemy, _Key, DestroyTime, _addPos);
	}

	public BaseEffect CreateUnit(G_ID _formId, int _formCreateId, int _layer,
		GameObject _Parent, GameObject _Enemy, String _Key, Single DestroyTime, Vector3 _addPos)
	{
		EffectPFUnit Base = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(_Key);
		
		if(Base != null && _Parent != null)
		{
			BaseEffect script = GetInstanceEffect();
			script.CreateExtern(0, _Parent);
			script.AddDetail(null, Base, null, null, null);
			script.SetEnemy(_Enemy);
			script.SetDestroyTime(DestroyTime);
			script.SetDelayTime(0);
			script.OnMultiBase();
			// The offset is applied as a local position after OnMultiBase, and the local scale is
			// then reset to 1,1,1.
			script.SetPositionLocal(_addPos);
			script.SetActive(true);
			script.SetLocalScale(1, 1, 1);
			script.SetLayer(_layer);
			ADDList(script);

			MonoBehaviour_Singleton<EffectLayerMgr>.Instance.AddFromSaveEffectInfo(_formId, _formCreateId, script.GetEffectID(),
				_layer, script.GetEffect());


			return script;
		}
		
		return null;
	}

	public BaseEffect CreateUnit(FormContainer _formContainer, int _layer,
		GameObject _Parent, GameObject _Enemy, String _Key, Single DestroyTime, Vector3 _addPos)
	{
		EffectPFUnit Base = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(_Key);
		
		if(Base != null && _Parent != null)
		{
			BaseEffect script = GetInstanceEffect();
			// Stores the form id and create id on the effect itself rather than recording it with
			// EffectLayerMgr.
			script.formId = _formContainer.formId;
			script.formCreateId = _formContainer.createId;
			script.CreateExtern(0, _Parent);
			script.AddDetail(null, Base, null, null, null);
			script.SetEnemy(_Enemy);
			script.SetDestroyTime(DestroyTime);
			script.SetDelayTime(0);
			script.OnMultiBase();
			script.SetPositionLocal(_addPos);
			script.SetActive(true);
			script.SetLocalScale(1, 1, 1);
			ADDList(script);
			return script;
		}
		
		return null;
	}

	public BaseEffect CreateUnit(GameObject _Parent, String _Key, Vector3 _addPos)
	{		
		EffectPFUnit Base = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(_Key);
		
		if(Base != null && _Parent != null)
		{
			BaseEffect script = GetInstanceEffect();
			script.CreateExtern(0, _Parent);
			script.AddDetail(null, Base, null, null, null);
			script.SetDestroyTime(Base.DestroyTime);
			script.SetDelayTime(0);
			script.OnMultiBase();
			script.SetPositionLocal(_addPos);
			script.SetActive(true);
			ADDList(script);
			return script;
		}
		
		return null;
	}

	public BaseEffect CreateUnit(GameObject _Parent, String _Key, Vector3 _addPos, Vector3 vSize)
	{		
		EffectPFUnit Base = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(_Key);
		
		if(Base != null && _Parent != null)
		{
			BaseEffect script = GetInstanceEffect();
			script.CreateExtern(0, _Parent);
			script.AddDetail(null, Base, null, null, null);
			script.SetDestroyTime(Base.DestroyTime);
			script.SetDelayTime(0);
			script.m_vSize = vSize;
			script.OnMultiBase();
			script.SetPositionLocal(_addPos);
			script.SetActive(true);
			ADDList(script);
			return script;
		}
		return null;
	}
	
	public void CreateUnit(Vector3 _Position, Vector3 _Euler, String _Key, Int32 iType, String szName, Int32 iEffectLayer, NrCharBase _Parent)
	{
		// E_LOCK.CREATE and E_LOCK.BIND create an effect, E_UNLOCK.DISTROY ends one by name, and
		// any other iType does nothing.
		if(((Int32)E_LOCK.CREATE) == iType || ((Int32)E_LOCK.BIND) == iType)
		{
			String szObjectName = null;

			if(((Int32)E_LOCK.CREATE) == iType)
			{
				// A CREATE holder takes szName, so a later DISTROY call with the same name can
				// find it through ExternDestroyTime.
				szObjectName = szName;
			}
			else if(((Int32)E_LOCK.BIND) == iType)
			{
				szObjectName = _Key;
			}

			GameObject Obj = new GameObject(szObjectName);
			Obj.transform.position = _Position;
			Obj.transform.rotation = Quaternion.Euler(_Euler); 

			if (_Parent != null)
			{
				if (_Parent.Get3DGraphicData() != null)
				{
					// The position is zeroed before attaching, so _Position is discarded in this
					// case. The effect is then bound to the character root itself, which leaves
					// the named holder as a child of the effect's parent; ExternDestroyTime checks
					// child names, so it still finds it.
					Obj.transform.position	= Vector3.zero;
					GameObject	rootObject = _Parent.Get3DGraphicData().GetRootGameObject();
					TBSUTIL.Attach(Obj, rootObject);

					Obj	= rootObject;
				}
				else
				{
					// Without character graphics, the holder sits under the effect root at
					// _Position with the _Euler rotation.
					NrEffectRoot.AddRoot(Obj); 
				}
			}
			else
			{
				NrEffectRoot.AddRoot(Obj); 
			}

			EffectPFUnit Base = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(_Key);
			
			if(Base != null && Obj != null)
			{
				BaseEffect script = GetInstanceEffect();
				script.CreateExtern(0, Obj);
				script.AddDetail(null, Base, null, null, null);
				
				if(((Int32)E_LOCK.CREATE) == iType)
				{
					// CREATE effects never time out on their own and end only through a DISTROY
					// call.
					script.SetDestroyTime(Single.PositiveInfinity);
				}
				else
				{
					script.SetDestroyTime(Base.DestroyTime);
				}
				
				script.SetDelayTime(0);
				script.OnMultiBase();
				script.SetActive(true);
				script.SetEffectLayer(iEffectLayer);
				
				ADDList(script);
			}			
		}
		else if(((Int32)E_UNLOCK.DISTROY) == iType)
		{
			ExternDestroyTime(szName, 0);
		}
	}	
	
	public BaseEffect CreateUnit(Vector3 _Position, String _Key, Single DestroyTime)
	{			
		GameObject Obj = new GameObject(_Key);
		Obj.transform.position = _Position;
		// The holder goes under the UI 2D root at scale 1 and is passed as both parent and enemy.
		Obj.transform.parent = MonoBehaviour_Singleton<UIMgr>.Instance.uiRoot2D.transform;
		Obj.transform.localScale = new Vector3(1, 1, 1);

		return BaseEffectManager.GetInstance().CreateUnit(Obj, Obj, _Key, Vector3.zero, DestroyTime);
	}

	public BaseEffect CreateUnit(Vector3 _Position, String _Key)
	{
		GameObject Obj = new GameObject(_Key);
        // Unity destroys the holder after 10 seconds, whatever the effect's own destroy time is.
        GameObject.Destroy(Obj, 10.0f);
		Obj.transform.position = _Position;
		Obj.transform.parent = MonoBehaviour_Singleton<UIMgr>.Instance.uiRoot2D.transform;
		Obj.transform.localScale = new Vector3(1, 1, 1);
		
		return CreateUnit(Obj, Obj, _Key, Vector3.zero);
	}

	public BaseEffect CreateBuffSkillUnit(GameObject _Parent, GameObject _Enemy, String _Key, Int32 _KeepTurnNum, Int32 _ParentBUID)
	{
		EffectPFUnit Base = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(_Key);
		
		if(Base != null && _Parent != null)
		{
			InstanceEffect script = GetInstanceEffect();
			script.CreateExtern(0, _Parent);
			script.AddDetail(null, Base, null, null, null);
			script.SetEnemy(_Enemy);
			// Per the rule noted at MakeInstantEffect, a negative destroy time keeps the effect
			// playing, so it ends through the keep-turn count that Update checks.
			script.SetDestroyTime(-1.0f);
			script.SetDelayTime(0);
			script.m_vSize = Vector3.zero;
			// Example: a _KeepTurnNum of 2 stores 3, and UpdateTurnEffect advances the count each
			// turn.
			script.SetKeepTurn(_KeepTurnNum + 1);
			script.OnMultiBase();
			script.SetActive(true);

			// The old buff effect is destroyed and unindexed first, because Dictionary.Add throws
			// ArgumentException on an existing key.
			if (mBuffEffectHash.ContainsKey(_ParentBUID))
			{
				DeleteBuffSkillUnit(_ParentBUID);
			}

			mBuffEffectHash.Add(_ParentBUID, script);

			ADDList(script);
			return script;
		}
		return null;
	}

	public void DeleteBuffSkillUnit(Int32 _Unique)
	{
		// Destroys and unindexes the effect; its BulletList entry remains until Update or Clear
		// pools it.
		if (mBuffEffectHash.ContainsKey(_Unique))
		{
			mBuffEffectHash[_Unique].OnDestroy();
			mBuffEffectHash.Remove(_Unique);
		}
	}

    public void ExternDestroyTime(String _Parent, float DestroyTime)
	{
        String szParentName = string.Empty;

		// Scans in list order and stops at the first effect whose parent name, or the name of one
		// of the parent's direct children, equals _Parent. Deeper descendants are not checked, and
		// no match changes nothing.
		foreach (BaseEffect Base in BulletList)
		{
            if (null != Base.mParent)
            {
                szParentName = Base.mParent.name;
			    
				if(szParentName.Equals(_Parent))
				{
					Base.SetDestroyTime(DestroyTime);
					return;
				}
				else
				{
					Transform	child = null;
					for(int j = 0; j < Base.mParent.transform.childCount; ++j)
					{
						child = Base.mParent.transform.GetChild(j);
						if(child == null)
							continue;

                        szParentName = child.name;
                        
						if(szParentName.Equals(_Parent))
						{
							Base.SetDestroyTime(DestroyTime);
							return;							
						}											
					}
				}
            }
        }
        return;
    }

   
    public BaseEffect CreateEffectElement(Int32 EID, GameObject _Parent, GameObject _Target, Int32 _OrderUnique)
    {
        // A missing EID reaches the next overload as null, which logs and returns null.
        EffectElement  Element = NrTSingleton<NrEffectElementManager>.Instance.Get(EID);

        return CreateEffectElement(Element, _Parent, _Target, _OrderUnique);
    }

    public BaseEffect CreateEffectElement(EffectElement _Source, GameObject _Parent, GameObject _Target, Int32 _OrderUnique)
    {
        if (_Source == null)
        {
            TsLog.Log("errr::CreateEffectElement");
            return null;
        }

        // Parent and target are written onto the element object itself, then read back from it for
        // Create.
        _Source.Parent = _Parent.gameObject;
        _Source.Target = _Target.gameObject;

        BaseEffect Base = null;

		// INSTANCE uses the instance pool and STRAIGHT the line pool; CURVE and CURVE_ROTATE both
		// use the bullet pool, without and with rotation.
		switch (_Source.Track)
        {
            case E_EFECT_TACK.INSTANCE: Base = GetInstanceEffect();   break;
            case E_EFECT_TACK.STRAIGHT: Base = GetLineEffect();       break;
            case E_EFECT_TACK.CURVE: Base = GetBulletEffect(false);   break;
            case E_EFECT_TACK.CURVE_ROTATE: Base = GetBulletEffect(true);   break;
        }

		Base.Create(_Source.EF_ID, _OrderUnique, _Source.Parent, _Source.Target);
        Base.AddDetail(_Source.DelayUnit, _Source.BaseUnit, _Source.HitUnit, _Source.LoopUnit, _Source.FinishUnit);
        Base.SetDestroyTime(_Source.fDestroyTime);
        Base.SetGravity(_Source.fGravity);
		Base.SetDelayTime(_Source.fDelayTime);

		// Only the first effect for an order number is indexed. Later ones still run, but the
		// Base, Hit and Loop helpers reach only the first.
		if (mOrderEffectHash.ContainsKey(_OrderUnique) == false)
		    mOrderEffectHash.Add(_OrderUnique, Base);

        ADDList(Base);

        return Base;
    }

	public void ADDList(BaseEffect Base)
	{
		// No duplicate check; the same effect added twice would be walked twice by Update.
		BulletList.Add(Base);
	}

	public void ADDRemoveList(BaseEffect _Dell)
	{
		// Pushes the effect into its pool by runtime type without touching BulletList, which is
		// why it can be called while BulletList is being enumerated.
		if (_Dell is InstanceEffect)
		{
			InstanceEffectStack.Push((InstanceEffect)_Dell);
		}
		else if (_Dell is LineEffect)
		{
			LineEffectStack.Push((LineEffect)_Dell);
		}
		else if (_Dell is BulletEffect)
		{
			BulletEffectStack.Push((BulletEffect)_Dell);
		}
    }

    public void DeleteEffect(String _effectkey)
    {
        // 해당 키에 대한 이펙트가 없는 경우는 강제로 삭제가 되지 않도록 막아준다.
        if (_effectkey == string.Empty) return;

        foreach (BaseEffect Base in BulletList)
		{
			if (Base.GetEffectKey() != _effectkey)
				continue;

			// Only marks matching effects with a zero destroy time; Update retires them on later
			// ticks, one per tick.
			Base.SetDestroyTime(0);
		}
    }

	private void RemoveUpdate()
	{
		// Removes from BulletList every object now sitting in a pool stack. Objects already
		// removed make List.Remove return false and are skipped. Each pooled object costs a linear
		// search of BulletList.
		foreach (BaseEffect _Base in InstanceEffectStack)
		{
			BulletList.Remove(_Base);
		}

		foreach (BaseEffect _Base in LineEffectStack)
		{
			BulletList.Remove(_Base);
		}

		foreach (BaseEffect _Base in BulletEffectStack)
		{
			BulletList.Remove(_Base);
		}
	}
    
	public void Update()
	{
		foreach (BaseEffect Base in BulletList)
		{
			// An effect is due for removal once its destroy time has passed or its keep-turn count
			// has ended.
			Boolean IsUpdateLife = !Base.IsDestroyTime() && !Base.IsKeepTurnEnd();
			Boolean IsRemove = !IsUpdateLife;

            if (IsUpdateLife)
            {
                if (Base.IsActive())
                {
					// Active living effects advance by Time.deltaTime.
					Base.BullitMove(Time.deltaTime);
                }
                else
                {
                    // An inactive effect that still has a GameObject gets a zero destroy time so
                    // it ends on a later pass. One without a GameObject is removed only once
                    // IsLifeTime is false.
                    if (Base.GetEffect()){
                        Base.SetDestroyTime(0);
						
					}
                    else if (!Base.IsLifeTime())
						IsRemove = true;
                }
            }

			// Any touch, or a left mouse release, also retires an effect flagged TOUCH_CLOSE after
			// DOWNLOAD_COMPLETE, even if its life remains.
			if (Input.touchCount > 0 || Input.GetMouseButtonUp(0))
			{
				if (Base.TOUCH_CLOSE && Base.DOWNLOAD_COMPLETE)
				{
					IsRemove = true;
				}
			}
			
			if (IsRemove == true) 
			{
				Base.OnDestroy();
				
				ADDRemoveList(Base);

				// At most one effect is retired per call, and effects after it are not moved this
				// tick. For example, three finished effects take three ticks to clear.
				break;
			}
		}

        // Removal runs after the foreach because changing a List while it is enumerated throws
        // InvalidOperationException.
        RemoveUpdate();
	}

	public void UpdateTurnEffect()
	{
		foreach (BaseEffect Base in BulletList)
		{
			// Advances every live effect's turn counter; Update then retires those whose count has
			// ended.
			Base.UpdateKeepTurn();
		}
	}

	public bool CheckBulletEffectExist()
	{
		foreach (BaseEffect Base in BulletList)
		{
			// A destroyed Unity GameObject converts to false, so effects whose object is gone do
			// not count.
			if (Base.IsBulletEffect() && Base.GetEffect())
			{
				return true;
			}
		}

		return false;
	}

    public String ShowLog()
    {
        StringBuilder sbOut = new StringBuilder(1024);
        sbOut.AppendLine("===============================");
        sbOut.AppendFormat(" BaseEffectMgr (Count={0})\n", BulletList.Count);
        sbOut.AppendLine("===============================");
        foreach (BaseEffect Base in BulletList)
        {
            if (Base is BulletEffect)
            {
                sbOut.Append("   Type[BulletEffect] ");
            }
            else if (Base is LineEffect)
            {
                sbOut.Append("   Type[LineEffect] ");
            }
            else
            {
                // Anything that is neither a bullet nor a line effect is labelled InstanceEffect.
                sbOut.Append("   Type[InstanceEffect] ");
            }

            sbOut.Append(Base.DebugOut());
            sbOut.Append("\n");
        }
        sbOut.AppendLine("===============================");

        return sbOut.ToString();
    }

	public void ShowLevelUpEffect(NrCharBase _target)
	{
		if (_target == null)
			return;

		// The character overload still returns null when the character has no 3D data.
		BaseEffectManager.GetInstance().CreateUnit(_target, "level_up" );
	}

	public GameObject CreateGridEffect(String _Key, GameObject _Parent)
	{
		GameObject _Obj = new GameObject(_Key);
		if(_Obj != null)
			_Obj.transform.position = Vector3.zero;
		NrEffectRoot.AddRoot(_Obj);
		// Builds the definition directly from the "effectunit/" path converted by
		// TsPlatform.ConvertToMobileFileName, not from the definition manager.
		EffectPFUnit _EffectUnit = new EffectPFUnit();
		String		_EffectPath = "effectunit/" + _Key;
		_EffectPath = TsPlatform.ConvertToMobileFileName(_EffectPath);
		_EffectUnit.SetRes(_EffectPath);
		_EffectUnit.SetEffectKey(_Key);

		if(_EffectUnit != null && _Obj != null)
		{
			// Allocated fresh rather than taken from a pool, but it joins the instance pool once
			// it is retired.
			BaseEffect script = new InstanceEffect();
			script.CreateExtern(0, _Obj);
			script.AddDetail(null, _EffectUnit, null, null, null);
			script.SetDestroyTime(-1.0f);
			script.SetDelayTime(0);
			script.OnMultiBase();
			script.SetActive(true);

			// Repeat calls with the same key add more effects to BulletList that DeleteGridEffect
			// cannot reach.
			if (mGridEffectHash.ContainsKey(_Key) == false)
			{
				mGridEffectHash.Add(_Key, script);
			}

			ADDList(script);
			// Returns the holder object, not the effect.
			return _Obj;
				
		}
		return null;
	}

	public void DeleteGridEffect(String _Key)
	{
		if (mGridEffectHash.ContainsKey(_Key))
		{
			mGridEffectHash[_Key].OnDestroy();
			mGridEffectHash.Remove(_Key);
		}
	}

	#region 인스턴스 이펙트 생성
	/* ============================================================================== */
	/*	인스턴스 이펙트																	  
	/* ============================================================================== */
	// 인스턴스 이펙트 키가 존재하는지 체크한다.
	public bool ContainsInstantEffectKey(string key)
	{
		// Not read-only: an entry whose effect or GameObject is gone is removed, and false is
		// returned.
		if (mInstantEffect.ContainsKey(key))
		{
			BaseEffect effect = mInstantEffect[key];
			if (effect != null && effect.GetEffect() != null) return true;
			mInstantEffect.Remove(key);
		}

		return false;
	}

	// 이펙트를 생성시킨다. (obj에 자식으로 붙음, localPos는 obj기준으로 이동된다.)
	// lifeTime 을 0보다 작게 입력하면 계속 재생된다.
	public BaseEffect MakeInstantEffect(string key, string effectName, GameObject obj, float lifeTime, Vector3 localPos)
	{
		// Forwards with form id 0, create id 0 and layer 0.
		return MakeInstantEffect((G_ID)0, 0, 0, key, effectName, obj, lifeTime, localPos);
	}

	public BaseEffect MakeInstantEffect(G_ID _formId, int _formCreateId, int _layer, 
		string key, string effectName, GameObject obj, float lifeTime, Vector3 localPos)
	{
		// After this check the key is either absent or points at a live effect. A live one is
		// destroyed and unindexed here so the Add below cannot throw, and this happens even if the
		// new definition lookup then fails.
		if (ContainsInstantEffectKey(key))
		{
			// 키에 있는 인스턴스 키를 삭제한다.
			RemoveInstantEffect(key);
			RemoveInstantEffectKey(key);
		}

		EffectPFUnit effectBase = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(effectName);
		if(effectBase != null && obj != null)
		{
			BaseEffect script = GetInstanceEffect();
			script.CreateExtern(0, obj);
			script.AddDetail(null, effectBase, null, null, null);
			script.SetDestroyTime(lifeTime);
			script.SetDelayTime(0);
			script.OnMultiBase();
			script.SetPositionLocal(localPos);
			script.SetActive(true);

			script.SetInstantEffectKey(key);
			script.SetLayer(_layer);

			ADDList(script);
			mInstantEffect.Add(key, script);

			// EffectLayer에 등록 (true -> FormEffect.cs )
			MonoBehaviour_Singleton<EffectLayerMgr>.Instance.AddFromSaveEffectInfo(_formId, _formCreateId, script.GetEffectID(),
				_layer, script.GetEffect());

			return script;
		}

		return null;
	}

	// 키값을 이용하여 인스턴스 효과를 강제로 중지시킨다.
	public void RemoveInstantEffect(string key)
	{
		if (mInstantEffect.ContainsKey(key))
		{
			// Only destroys the effect; the key entry stays until RemoveInstantEffectKey or
			// ContainsInstantEffectKey removes it.
			mInstantEffect[key].OnDestroy();
		}
	}

	// 이펙트를 강제로 중지시킨다.
	public void RemoveInstantEffect(BaseEffect effect)
	{
		// A null effect is ignored.
		if (effect == null) return;
		effect.OnDestroy();
	}

	// 키값만 리스트에서 제거한다. (GameObject는 별도로 처리 한다.)
	public void RemoveInstantEffectKey(string key)
	{
		if (mInstantEffect.ContainsKey(key))
		{
			mInstantEffect.Remove(key);
		}
	}

	// 현재 이펙트 매니저가 가지고 있는 키에 해당하는 효과를 모두 리무브 시킨다.
	public void RemoveInstantEffectAll()
	{
		if (mInstantEffect.Count > 0)
		{
			foreach (BaseEffect effect in mInstantEffect.Values)
			{
				if (effect != null)
				{ 
					// 종료전 처리를 한번 해준다.
					effect.OnFinish();

					// 강제로 BaseEffect에 가지고 있는 값들을 변경한다
					effect.DestroyInstant();

					// Destroy 문이 여기서 두번씩 호출되어서... non instance reference 오류가 계속 발생
					// 아예 여기서는 지워주도록 한다
					GameObject go = effect.GetEffect();

					if ( go != null )
					{
						GameObject.Destroy( go );
					}
				}
			}

			// Only the index is emptied; the effects themselves remain in BulletList until Update
			// or Clear pools them.
			mInstantEffect.Clear();
		}
	}

	// 특정 키값을 가진 이펙트를 모두 제거한다.
	// 예를 들어 character_move 의 경우 이펙트 키가 여러개 있다.
	// 이때 이펙트 키를 가진 것들을 모두 제거한다.
	// 제거할 때 키에 있는 모든 문구가 들어간 이펙트를 검색해서 지운다.
	public void RemoveInstantEffectAll(string key)
	{
		// Matching is by substring, so "move" matches both "a_move" and "move_b", and an empty key
		// matches every key. Matched keys stay in the dictionary because RemoveInstantEffect only
		// destroys the effect.
		if (mInstantEffect.Count > 0)
		{
			List<string> temp = new List<string>();
			foreach (string effectKey in mInstantEffect.Keys)
			{
				if (effectKey.Contains(key))
				{
					temp.Add(effectKey);
				}
			}

			// 이펙트 제거
			for ( int i = 0; i < temp.Count; ++i )
			{
				RemoveInstantEffect(temp[i]);
			}

			temp.Clear();
			temp = null;
		}
	}



	#endregion // 인스턴스 이펙트 생성
}
