/*
 * Destroys the child named _effectKind under the scene object WorldEffectRoot, which is the parent
 * the UI effect-on behavior creates its effect holders under. All the work happens in Init. Excute
 * returns false and IsPopNext true, so the segment ends at once.
 */
using UnityEngine;

/// <summary>
/// 한개의 행동 이벤트
/// </summary>
// EventTriggerItem_Behavior 상속
[AddComponentMenu("Event Trigger/Segment/USEffectOff")]
// EventTrigger에 행동 만들기 위해
public class Behavior_UIEffectOff : EventTriggerItem_Behavior
{
	// Inspector창에 등록할 하나의 행동을 위한 파라메타
	public string _effectKind;
	
	GameObject FindGameObject(string name)
	{
		// GameObject.Find returns only active objects, so an inactive root counts as missing.
		GameObject rootObj = GameObject.Find(name);
		if(rootObj == null)
		{
			Debug.Log("NORMAL,  Behavior_EffectWorld.cs, FindGameObject(), GameObject is Null : " +name);
			return null;
		}
		return rootObj;
	}
	
	void DeleteEffect(GameObject targetToDelete)
	{
		if(targetToDelete == null)
		{
			Debug.Log("NORMAL, Behavior_UIEffectOff.cs, DeleteEffect(), targetToDelete is Null");
			return;
		}

		// Object.Destroy removes the object at the end of the current frame, not immediately.
		Object.Destroy(targetToDelete);
	}

	public override void Init()
	{
		GameObject rootObj = FindGameObject("WorldEffectRoot");
		if(rootObj == null)
		{
			return;
		}
		
		// Searches the direct children of the root by name; a name containing slashes is read as a
		// path.
		Transform createdEffectUnit = rootObj.transform.FindChild(_effectKind);
		if(createdEffectUnit == null)
		{
			return;
		}
		
		DeleteEffect(createdEffectUnit.gameObject);
	}
	
	public override bool Excute()
	{
		return false;
	}
	
	public override bool IsPopNext()
	{
		return true;
	}
	
	// Inspector창에출력
	public override string GetComment()
	{
		return string.Format("{0} 이펙트를 강제로 종료한다.", _effectKind);
	}
	
	public override float ExcuteTiemSecond()
	{
		return 0;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		// A missing effect name is invalid, since Init would have nothing to look up.
		if(string.IsNullOrEmpty(_effectKind))
			return false;
		
		return true;
	}
}
