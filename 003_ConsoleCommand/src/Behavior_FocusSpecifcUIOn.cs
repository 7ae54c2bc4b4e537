/*
 * Restricts UI input to one named control. Excute packs the public fields into a new
 * UIManager.FocusUI, activates it and installs it as UIManager.instance.FocusUIInfo, which
 * replaces any focus set before. Init does nothing, so all the work happens on the first Excute
 * call.
 */
using UnityEngine;

public class Behavior_FocusSpecifcUIOn : EventTriggerItem_Behavior
{
	public string DLGName = string.Empty;
	public string ParserName = string.Empty;
	public bool NLBFreePass = false;						// tooltip, messagebox, loading	은 FreePass 시킨다.
	public bool WeakCheck = false;							// ParserName을 자신을 포함하는 UI로 검색
    public bool passOnlyOne = false;					    // 한번만 통과

	/// <summary>
	/// Passed unchanged to FocusUI.data; stays -1 unless it is set.
	/// </summary>
	public int Data = -1;
	public Behavior_FocusSpecifcUIOn()
		: base()
	{
	}

	public override void Init()
	{
	}

	public override bool Excute()
	{
		UIManager.FocusUI focusUI = new UIManager.FocusUI();
		focusUI.NLB_FreePass = NLBFreePass;
		focusUI.containerName = DLGName;
		focusUI.targetObjName = ParserName;
		focusUI.weakCheck = WeakCheck;
		focusUI.data = Data;
        focusUI.passOnlyOne = passOnlyOne;
		focusUI.SetActive(true);
		UIManager.instance.FocusUIInfo = focusUI;

		UnityEngine.Debug.Log(string.Format("Behavior_FocusSpecifcUIOn: {0} 다이얼로그의 {1} 의 선택만 허용. ", DLGName, ParserName));

		// Always false, since the focus is fully installed in this single call.
		return false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("{0} 다이얼로그의 {1} 의 선택만 허용된다. 옵션 값: {2}", DLGName, ParserName, Data);
	}

	public override float ExcuteTiemSecond()
	{
		return 0.0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		// Both the dialog name and the target name must be non-empty. WeakCheck, passOnlyOne and
		// Data are not checked.
		if (string.IsNullOrEmpty(DLGName) == true || string.IsNullOrEmpty(ParserName) == true)
		{
			return false;
		}
		return true;
	}
}
