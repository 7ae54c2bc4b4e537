/*
 * Plays a named effect over a widget of an open form, placed in world space under a shared
 * WorldEffectRoot object. Init resolves the form and widget, turns the widget-local offset into a
 * world position, and creates the effect holder inactive; if preparation fails, nothing is created
 * and Excute returns false. The first Excute starts a coroutine that waits for a ParticleSystem to
 * appear, applies the rotation, restarts the particles and shows the holder. It then either ends
 * at once (duration -1) or destroys the holder after the set seconds. Excute returns true until
 * that end flag is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 한개의 행동 이벤트
/// </summary>
// EventTriggerItem_Behavior 상속
[AddComponentMenu("Event Trigger/Segment/UIEffectOn")]
// EventTrigger에 행동 만들기 위해
public class Behavior_UIEffectOn : EventTriggerItem_Behavior
{
	// Inspector창에 등록할 하나의 행동을 위한 파라메타
	public bool _loadDLG;
	public string _effectKind;
	public float _rotation;
	/// <summary>
	/// The offsets are in the widget's local space; TransformPoint turns them into the world
	/// position.
	/// </summary>
	public float _offsetX;
	public float _offsetY;
	public float _offsetZ = -9;
	/// <summary>
	/// A value of -1 equals _effectDurationDefault and lets the effect stay while the behavior ends
	/// as soon as it shows; any other value is a wait in seconds before deletion.
	/// </summary>
	public float _effectDuration = -1;

	private float _effectDurationDefault = -1;

	private Vector3 _effectWorldPos = Vector3.zero;
	
	/// <summary>
	/// Set from PrepareFormInfo in Init; false skips effect creation and makes Excute return false.
	/// </summary>
	private bool _formPrepared = false;
	
	/// <summary>
	/// Set when the coroutine shows a no-duration effect, or in DeleteEffect; Excute returns its
	/// negation.
	/// </summary>
	private bool _endEffectBehaviour = false;
	
	private GameObject _worldEffectRootObj = null;
	private GameObject _playEffect = null;
	private Form _OpenForm = null;
	private BaseEffect _createdEffect = null;
	
	[SerializeField]
	public string _formIDName = string.Empty;
	[SerializeField]
	public string _parserName = string.Empty;

	public override void Init()
	{
		// Must come first: CreateEffect uses the world position computed here, and it parents the
		// effect under the root created next.
		_formPrepared = PrepareFormInfo();
		if(_formPrepared == false)
			return;
		
		CreateWorldEffectRoot();
		
		CreateEffect();
	}
	
	public override bool Excute()
	{
		if(_formPrepared == false)
			return false;
		
		// Later calls only report progress; the coroutine is started just on the call that finds
		// m_Excute false.
		if(m_Excute == true)
		{
			return !_endEffectBehaviour;
		}
		
		m_Excute = true;
		
		StartCoroutine(PrepareParticle());
		
		return !_endEffectBehaviour;
	}
	
	public override bool IsPopNext()
	{
		return true;
	}
	
	// Inspector창에출력
	public override string GetComment()
	{
		return string.Format("{0} effect를 {1}의 {2}위치에 {3}초 동안 출력", _effectKind, _formIDName, _parserName, _effectDuration);
	}
	
	public override float ExcuteTiemSecond()
	{
		return 0;
	}
	
	public override void Draw()
	{
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		if(string.IsNullOrEmpty(_effectKind) ||
		   string.IsNullOrEmpty(_formIDName) ||
		   string.IsNullOrEmpty(_parserName))
			return false;
		
		return true;
	}

	bool PrepareFormInfo()
	{
		// The inspector name must match a G_ID member exactly; Enum.Parse throws on an unknown
		// name.
		G_ID formID = (G_ID)System.Enum.Parse(typeof(G_ID), _formIDName);

		_OpenForm = MonoBehaviour_Singleton<UIMgr>.Instance.Get(formID);


		// 어떠한 이유로 폼을 찾지 못한다면 알리고 return
		if(_OpenForm == null) 
		{
			// 월드 컨테이너처럼 싱글톤에서 관리되지 않는 폼의 경우 아래방법으로 찾아본다.
			_OpenForm = Hud_Dlg.GetMenu<Form>(formID);
			if(_OpenForm == null)
			{
				// A missing form is still accepted for the deck-change tutorial ID and for IDs 407
				// through 412, because those cases find their widget through other dialogs below.
				if(formID != G_ID.TUTORIAL_DECK_CHANGE_DLG		/* A_7. 로비에서 덱변경 화면 오픈 ~ 클로즈  뎁 변경 단체 선택용 */
				   && ((int)formID < 407 || (int)formID > 412)) /* D_2. ~ D_6. 연구소 조질 뎁 드래그 & 클릭 */
				{
					TsLog.LogError("폼 {0}이 열려있지 않아, 이펙트를 원하는 위치에 부착할 수 없습니다. 먼저 Open으로 여십시오.", formID);
					return false;
				}
			}
		}

		// 파싱하는 문자열에 \n이나 \r처럼 잘못된 문자가 파싱될 경우에 대비한다.
		_parserName = _parserName.Replace("\r", string.Empty);
		_parserName = _parserName.Replace("\n", string.Empty);
		
		ContextInfo targetUI = null;
		string key = string.Empty;

		// 예외 처리. 스킬트리가 갖고있는 현재 스킬 베이스 데이터 바인드를 참조해서 찾는다.
		if(formID == G_ID.TUTORIAL_DECK_CHANGE_DLG)
		{
			DlgGoonzuSkillTree tutorialGS = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DlgGoonzuSkillTree>(G_ID.DLG_GOONZU_SKILL_TREE);

			if(tutorialGS != null)
			{
				DlgGoonzuSkillBase gs = tutorialGS.GetCurrentSelectedSkillBase();
				if(gs != null)
				{
					// Keys have the form bindGroupKey.parserName.UIWidget; for example, group G
					// and name Btn give G.Btn.UIWidget.
					key = string.Format("{0}.{1}.{2}",
					                    gs.dataBindContext.bindGroupKey,
					                    _parserName,
					                    "UIWidget");
					if(gs.dataBindContext.dataContext.ContainsKey(key)==true)
					{
						targetUI = gs.dataBindContext.dataContext[key];								
					}
				}
			}
		}
		// 예외 처리. 연구소 현황판의 경우에는 세부 연구들인 현재 슬롯 베이스 데이터 바인드를 참조해서 찾는다.
		else if((int)formID >= 407 && (int)formID <= 412) /* D_2. ~ D_6. 연구소 조질 뎁 드래그 & 클릭 */
		{
			DlgStaffOffice staffOffice = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DlgStaffOffice>(G_ID.DLG_STAFF_OFFICE);

			if(staffOffice != null)
			{
				// The form ID becomes an index by subtracting 407, so IDs 407 through 412 map to
				// research dialogs 0 through 5.
				DlgResearch containDlg = staffOffice.GetDlgResearch((int)formID - 407);
				if(containDlg != null)
				{
					key = string.Format("{0}.{1}.{2}",
					                    containDlg.dataBindContext.bindGroupKey,
					                    _parserName,
					                    "UIWidget");
					if(containDlg.dataBindContext.dataContext.ContainsKey(key)==true)
					{
						targetUI = containDlg.dataBindContext.dataContext[key];								
					}
				}
			}
		}
		else
		{
			// _OpenForm is non-null on this branch, because a missing form with any other ID has
			// already returned false.
			key = string.Format("{0}.{1}.{2}",
			                    _OpenForm.dataBindContext.bindGroupKey,
			                    _parserName,
			                    "UIWidget");
			if(_OpenForm.dataBindContext.dataContext.ContainsKey(key)==true)
			{
				targetUI = _OpenForm.dataBindContext.dataContext[key];	
			}
		}
		
		// 어떠한 이유로 widget을 찾지 못한다면 알리고 return
		if(targetUI == null)
		{
			// No error is logged for the deck-change ID. Other misses log the group key when the
			// form exists, or the form ID when it does not.
			if(formID != G_ID.TUTORIAL_DECK_CHANGE_DLG)
			{
				TsLog.LogError("폼 {0}에서 {1} 이름으로된 {2}을(를) 찾을 수 없어, 이펙트를 부착하는데에 실패하였습니다.", _OpenForm != null ? (object)_OpenForm.dataBindContext.bindGroupKey : formID, _parserName, "UIWidget");
			}
			return false;
		}
		
		Component comp = targetUI.value as Component;
		
		// The widget-local offset becomes a world position here; CreateEffect converts it back
		// into the holder's local space.
		_effectWorldPos = comp.transform.TransformPoint(new Vector3(_offsetX, _offsetY, _offsetZ));
		
		return true;
	}
	
	private void CreateWorldEffectRoot()
	{
		// Reuses an existing WorldEffectRoot so that all effects share one parent, and creates the
		// root only when none is found.
		_worldEffectRootObj = FindGameObject("WorldEffectRoot");
		if(_worldEffectRootObj != null)
			return;
		
		_worldEffectRootObj = new GameObject("WorldEffectRoot");
	}
	
	GameObject FindGameObject(string name)
	{
		GameObject rootObj = GameObject.Find(name);
		if(rootObj == null)
		{
			Debug.Log("NORMAL,  Behavior_EffectWorld.cs, FindGameObject(), GameObject is Null : " +name);
			return null;
		}
		return rootObj;
	}
	
	void CreateEffect()
	{
		// The holder is named after the effect kind, so the effect-off behavior can find it under
		// the root by that name.
		_playEffect = new GameObject (_effectKind);
		_playEffect.transform.parent = _worldEffectRootObj.transform;

		// The lifetime is infinite, so removal depends on DeleteEffect or the effect-off behavior;
		// the position is passed in the holder's local space.
		_createdEffect = BaseEffectManager.GetInstance().CreateUnit(_playEffect, null, _effectKind, float.PositiveInfinity, _playEffect.transform.InverseTransformPoint(_effectWorldPos));
		_createdEffect.SetLayer ((int)UnityDefine.TsLayer.EFFECT_HIGH);

		// Kept inactive until the coroutine has set up the particle system.
		_playEffect.SetActive(false);
	}
	
	IEnumerator PrepareParticle()
	{
		ParticleSystem ps = null;
		// Polls once per frame until a ParticleSystem appears among the holder's descendants, and
		// stops if the holder has been destroyed.
		while(ps == null)
		{
			// 어떠한 원인으로 effect game object가 파괴되었다면 아래 작업을 할 수 없다.
			if(_playEffect == null)
			{
				yield break;
			}
			ps = FindComponetInRecursively<ParticleSystem>(_playEffect.transform);
			
			yield return null;
		}
		
		if(ps == null)
		{
			yield break;
		}

		// startRotation takes radians; for example, 90 degrees becomes about 1.571.
		ps.startRotation = _rotation * Mathf.Deg2Rad;
		// Stop, a one-frame wait, then Play(true) restarts the particles, child systems included,
		// with the new rotation.
		ps.Stop();
		
		yield return null;
		
		if(ps == null)
		{
			yield break;
		}

		ps.Play(true);
		
		if(_playEffect == null)
		{
			yield break;
		}
		_playEffect.SetActive(true);

		// Exact float comparison with -1: a duration of -1 ends the behavior now and leaves the
		// effect running.
		if(_effectDuration == _effectDurationDefault)
		{
			_endEffectBehaviour = true;
			yield break;
		}
		// Excute keeps returning true during this wait.
		yield return new WaitForSeconds(_effectDuration);
		
		DeleteEffect();
	}

	/// <summary>
	/// Depth-first search of the descendants in child order. The target's own components are not
	/// checked, and the first match found is returned.
	/// </summary>
	T FindComponetInRecursively<T>(Transform target) where T: Component
	{
		T findedComponent = (T)null;
		
		foreach (Transform child in target)
		{
			findedComponent = child.GetComponent<T>();
			if(findedComponent == null && child.childCount > 0)
				findedComponent = FindComponetInRecursively<T>(child);
			
			if(findedComponent != null)
				return findedComponent;
		}
		
		return (T)null;
	}

	void DeleteEffect()
	{
		if(_playEffect == null)
		{
			Debug.Log("NORMAL, Behavior_EffectWorld.cs, DeleteEffect(), _playEffect is Null");
			return;
		}
		
		Object.Destroy(_playEffect);
		
		// The end flag is set only when a holder was destroyed; if the holder is already gone, the
		// method returns first and the flag is left unchanged.
		_endEffectBehaviour = true;
	}
}
