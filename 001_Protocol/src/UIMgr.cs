/*
 * A singleton that owns a root NestForm container and forwards open, get, show, hide, close and
 * refresh calls to it by form id and tag. It runs an update loop over IUpdateable objects kept
 * packed at the front of an array. OnFormContainerChanged handles open and close notices. It keeps
 * the active container list and the form id order, raises OnOpen and OnClose, switches form
 * effects through EffectLayerMgr, and sets the territory camera lock. Init must run before forms
 * are opened through it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIMgr : MonoBehaviour_Singleton<UIMgr>
{
	public static readonly string UI_BundleStackName = "UI_BundleStack";
	/// <summary>
	/// 마지막으로 Container 를 몇 번째 자식으로 Instantiate 했는 지(Unique ID 로 사용)
	/// </summary>
	public static int createIdx = 0;
	/// <summary>
	/// 마지막으로 Container 를 열었을 때 생성된 depth
	/// </summary>
	public static int currentDepth = 0;

	[HeaderAttribute("[ UI  Manage ]")]
	public UIRoot uiRoot2D;

	// 폰트 모음
	public Font mainFontTT	= null;

	/// <summary>
	/// The root container, created once by Init. Open, Load, Show, Hide, Close and Refresh use it
	/// directly, while the Get methods return default when it is null.
	/// </summary>
	FormContainer baseContainer = null;


	// Update
	[SerializeField]
	[HeaderAttribute("[ Update Manage ]")]
	bool reduceArraySizeWhenNeed = false;
	public static bool ReduceArraySizeWhenNeed
	{
		get { return Instance.reduceArraySizeWhenNeed; }
		set { Instance.reduceArraySizeWhenNeed = value; }
	}

	[SerializeField]
	int currentUpdateableQueue = 0;
	const int InitialUpdateArraySize = 16;
	[SerializeField]
	IUpdateable[] updateableArray = new IUpdateable[InitialUpdateArraySize];

	/// <summary>
	/// 종료메시지 박스 띄우는 콜백
	/// </summary>
	public Action exitMsgBoxCallback;

	public int lastOrderCount
	{
		get
		{
			if (baseContainer == null)
				return 0;

			return activeContainer_List.Count;
		}
	}
	/// <summary>
	/// Returns the depth of the newest active container. If that depth is at or above
	/// FormContainer.TopDepth, it returns the depth of the newest container below it instead,
	/// scanning down to index 1, and gives 0 when none is found.
	/// </summary>
	public int lastOrderDepth
	{
		get
		{
			if (baseContainer == null || activeContainer_List.Count == 0)
				return 0;

			int depth = activeContainer_List[lastOrderCount - 1].depth;
			if (depth >= FormContainer.TopDepth)
			{
				int lastDepth = 0;
				for (int i = activeContainer_List.Count - 1; i > 0; --i)
				{
					var c = activeContainer_List[i];
					if (c.depth < FormContainer.TopDepth)
					{
						lastDepth = c.depth;
						break;
					}
				}

				return lastDepth;
			}
			return depth;
		}
	}
	[SerializeField]
	private List<G_ID> uiOrder_List = new List<G_ID>();
	// for update
	[SerializeField]
	private List<FormContainer> activeContainer_List = new List<FormContainer>();			// 현재 활성화 되어 있는 container

	public event Action<G_ID, G_ID, int, int> OnOpen = delegate { };
	public event Action<G_ID, G_ID, int, int> OnClose = delegate { };

	/// <summary>
	/// The newest visible form id, skipping the tutorial comment form; the scan stops at index 1,
	/// so the first entry is never returned.
	/// </summary>
	public G_ID currentFormId
	{
		get
		{
			if (uiOrder_List.Count > 0)
			{
				for (int i = uiOrder_List.Count - 1; i > 0; --i)
				{
					//튜토 UI아이디는 제외 시킴.
					if (uiOrder_List[i] == G_ID.DLG_Tutorial_Comment_Location_Data)
						continue;
					Form form = Get(uiOrder_List[i]);
					if (form != null && form.isVisible == true)
						return uiOrder_List[i];
				}
			}
			return G_ID.NONE;
		}
	}

	public FormContainer GetLastContainer
	{
		get
		{ 
			if(activeContainer_List.Count == 0)
			{
				return null;
			}

			return activeContainer_List[activeContainer_List.Count - 1];
		}
	}

	public int GetActiveContainerCount
	{
		get
		{
			if (activeContainer_List == null)
				return 0;

			// Counts only visible containers, so hidden containers still in the list do not count.
			return activeContainer_List.FindAll((item) => item.isVisible == true).Count;
		}
	}

	bool bIsPromptingExit = false;


	void Awake()
	{
		uiOrder_List.Clear();
		activeContainer_List.Clear();
	}

	public override void Init()
	{
		if (baseContainer == null)
		{
			// Creates the root container with the current createIdx and depth, and registers its
			// NestForm for updates.
			baseContainer = FormContainer.Create<NestForm>(G_ID.NEST, createIdx);
			baseContainer.isFixed = true;
			baseContainer.depth = currentDepth;

			// NestForm ( IUpdateable ) 을 Update 시스템에 등록
			AttachUpdate(baseContainer.mainForm);
		}
	}

	void Update()
	{
		// Null slots inside the used range are skipped.
		for (int i = 0; i < currentUpdateableQueue; ++i)
		{
			if (updateableArray[i] == null)
				continue;
			updateableArray[i].Update();
		}
	}

	public static void AddUpdateable(IUpdateable _updateable)
	{
		if (_updateable == null)
			return;
		Instance.addUpdateable(_updateable);
	}
	public static void RemoveUpdateable(IUpdateable _updateable)
	{
		if (_updateable == null)
			return;
		Instance.removeUpdateable(_updateable);
	}
	void addUpdateable(IUpdateable _updateable)
	{
		if (updateableArray.Length <= currentUpdateableQueue)
			Array.Resize(ref updateableArray, currentUpdateableQueue * 2);
		updateableArray[currentUpdateableQueue++] = _updateable;
	}
	void removeUpdateable(IUpdateable _updateable)
	{
		// Clears only the first matching slot before repacking, so an object added twice needs two
		// removals.
		for (int i = 0; i < updateableArray.Length; ++i)
		{
			if (updateableArray[i] == _updateable)
			{
				updateableArray[i] = null;
				refreshUpdateableArray();
				break;
			}
		}
	}
	void refreshUpdateableArray()
	{
		// Fills each null slot with the last non-null entry after it, then keeps scanning. When
		// nothing is left to move, that slot's index becomes the new count. For example, [A, null,
		// C] with count 3 moves C into slot 1, and the count becomes 2.
		int last = currentUpdateableQueue - 1;
		for (int i = 0; i < updateableArray.Length; ++i)
		{
			if (updateableArray[i] == null)
			{
				bool swapped = false;
				for (; i < last; --last)
				{
					//Swap
					IUpdateable updateable = updateableArray[last];
					if (updateable != null)
					{
						updateableArray[i] = updateable;
						updateableArray[last] = null;
						--last;
						swapped = true;
						break;
					}
				}
				if (swapped)
					continue;
				currentUpdateableQueue = i;
				break;
			}
		}

		// Optionally halves the array when less than half is in use; for example, a count of 7 in
		// 16 slots shrinks the array to 8.
		if (reduceArraySizeWhenNeed && currentUpdateableQueue < updateableArray.Length / 2)
			Array.Resize(ref updateableArray, updateableArray.Length / 2);
	}

	public bool IsVisible(G_ID _uiName)
	{
		return IsVisible<Form>(_uiName);
	}

	public bool IsVisible<T>(G_ID _uiName, string _tag = "")
	{
		// Casts the result through object to Form, so T must be a Form type.
		if (Get<T>(_uiName, _tag) != null && ((Form)(object)Get<T>(_uiName, _tag)).isVisible)
			return true;

		return false;
	}

	public T Open<T>(G_ID _formId, string _tag = "")
	{
		return baseContainer.Open_SubForm<T>(_formId, _tag);
	}
	public T Get<T>(G_ID _formId, string _tag = "")
	{
		if (baseContainer == null)
			return default(T);

		return baseContainer.GetSubForm<T>(_formId, _tag);
	}
	/// <summary>
	/// The newest open form of type T, whatever its id; default(T) when none is open.
	/// </summary>
	public T Get<T>()
	{
		if (baseContainer == null)
			return default(T);

		for (int i = baseContainer.subContainerOrder_List.size - 1; i >= 0; --i)
		{
			if (baseContainer.subContainerOrder_List[i].mainForm is T)
				return (T)(object)baseContainer.subContainerOrder_List[i].mainForm;
		}
		return default(T);
	}
	public Form Get(G_ID _formId, string _tag = "")
	{
		return Get<Form>(_formId, _tag);
	}
	public T Load<T>(G_ID _uiName, string _tag = "")
	{
		return baseContainer.Load_SubForm<T>(_uiName, _tag);
	}
	public void Show(G_ID _uiName, string _tag = "")
	{
		FormContainer F = baseContainer.GetSubContainer(_uiName, _tag);
		if (F != null)
			F.Show();
	}
	public void Hide(G_ID _uiName, string _tag = "")
	{
		FormContainer F = baseContainer.GetSubContainer(_uiName, _tag);
		if (F != null)
			F.Hide();
	}
	public void Close(G_ID _uiName, string _tag = "")
	{
		FormContainer F = baseContainer.GetSubContainer(_uiName, _tag);
		if (F != null)
			F.Close();
	}
	public void CloseAll()
	{
		baseContainer.Close_AllSubForm();
	}

	public void Refresh(G_ID _uiName, string _tag = "")
	{
		FormContainer F = baseContainer.GetSubContainer(_uiName, _tag);
		if (F != null)
			F.Refresh();
	}

	void AttachUpdate(Form _form)
	{
		if (_form is IUpdateable)
			addUpdateable(_form as IUpdateable);
	}
	void DetachUpdate(Form _form)
	{
		if (_form is IUpdateable)
			removeUpdateable(_form as IUpdateable);
	}

	public void OnFormContainerChanged(FormContainer _container, FormContainer.ActionType _actionType)
	{
		switch (_actionType)
		{
			case FormContainer.ActionType.Open:
				{
					// The isUpdateable flag stops a form from being registered for updates twice
					// when its container opens again without closing.
					if (_container.isUpdateable == false)
					{
						AttachUpdate(_container.mainForm);
						_container.isUpdateable = true;
					}
					createIdx++;

					// Idx stays 0 unless this createId is already active, so a container that
					// reopens is not added to the lists a second time.
					int Idx = 0;
					for (int i = 0; i < activeContainer_List.Count; ++i)
					{
						FormContainer container = activeContainer_List[i];
						if (container.createId == _container.createId)
						{
							Idx++;
							break;
						}
					}

					G_ID parentFormId = G_ID.NONE;
					// A parent id is reported only when more than two containers are active, and
					// it is read before this container is added.
					if (activeContainer_List.Count > 2)
					{
						int parentIndex = activeContainer_List.Count - 1;
						parentFormId = activeContainer_List[parentIndex].formId;
					}

					OnOpen(_container.formId, parentFormId, _container.createId, currentDepth);

					// Shows this form's effects and hides the effects of other forms.
					EffectLayerMgr.Instance.SetFormEffectVisiable(_container.formId, _container.createId, true);
					EffectLayerMgr.Instance.SetFormEffectVisiable_OtherForm(_container.formId, _container.createId, false);

					if (Idx == 0)
					{
						activeContainer_List.Add(_container);
						uiOrder_List.Add(_container.formId);
					}

					// Recomputed after the list changes so that the top container decides the
					// lock.
					CameraMgr.Instance.territoryCamHander.isMoveLock = isLockCamera();
				}
				break;

			case FormContainer.ActionType.Close:
				{
					if (_container.isUpdateable == true)
					{
						DetachUpdate(_container.mainForm);
						_container.isUpdateable = false;
					}

					// List.Remove drops only the first matching form id.
					uiOrder_List.Remove(_container.formId);

					int currentIndex = -1;
					for (int i = 0; i < activeContainer_List.Count; ++i)
					{
						FormContainer container = activeContainer_List[i];
						if (container.createId == _container.createId)
						{
							currentIndex = i;
						}
					}
					// Only a match past index 0 is removed, so the first active container stays in
					// the list.
					if (currentIndex > 0)
						activeContainer_List.RemoveAt(currentIndex);

					G_ID parentFormId = G_ID.NONE;
					int parentCreateId = -1;
					if (activeContainer_List.Count > 0)
					{
						int parentIndex = activeContainer_List.Count - 1;
						var fContainer = activeContainer_List[parentIndex];
						parentFormId = fContainer.formId;
						parentCreateId = fContainer.createId;
					}

					OnClose(_container.formId, parentFormId, _container.createId, currentDepth);

					if (_container.isDestory == true)
					{
						EffectLayerMgr.Instance.RemoveFormEffectInfo(_container.formId);
					}
					// The new top container's effects are shown again only when its createId is
					// above 0.
					if (parentCreateId > 0)
					{
						EffectLayerMgr.Instance.SetFormEffectVisiable(parentFormId, parentCreateId, true);
						EffectLayerMgr.Instance.SetFormEffectVisiable_OtherForm(parentFormId, parentCreateId, false);
					}
					CameraMgr.Instance.territoryCamHander.isMoveLock = isLockCamera();
				}
				break;

			case FormContainer.ActionType.Refresh:
				break;

			case FormContainer.ActionType.SortOrder:
				break;
		}
	}

	bool isLockCamera()
	{
		// The newest active container decides the lock. STUFFY and SYSTEM forms leave the
		// territory camera free, any other type locks it, and an empty list unlocks it.
		if(activeContainer_List.Count >= 1)
		{
			FormContainer currentContainer = activeContainer_List[activeContainer_List.Count - 1];
			switch(currentContainer.mainForm.uiType)
			{
				case Form.UI_TYPE.STUFFY:
				{
					return false;
				}
				case Form.UI_TYPE.SYSTEM:
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	public void SetPromptingExit(bool flag)
	{
		bIsPromptingExit = flag;
	}

	public bool IsPromptingExit()
	{
		return bIsPromptingExit;
	}


}
