/*
 * Loads a UI prefab from Resources under UI/, instantiates it, and attaches it under a parent
 * transform, either given directly or taken from a parent form found through UIMgr. LoadFormUI
 * sets formUI and dataBindContext, which the show, layer and position helpers rely on.
 */
using UnityEngine;

public abstract class FieldObject
{
	public SUB_G_ID formId;  

	public DataBindContext dataBindContext;
	public GameObject formUI;
	string dlgPath = string.Empty;

	public string Dlg_Path {
		get  { return dlgPath; }
		set  { dlgPath = value; }
	}

	public bool Create<T> (SUB_G_ID _formId, G_ID _parentId , string _dlgPath)
	{
		T parentForm = MonoBehaviour_Singleton<UIMgr>.Instance.Get<T>(_parentId, string.Empty);
		if(parentForm == null){
			return false;
		}
		
		// The cast through object lets T be treated as Form; a T that is not a Form throws here.
		Transform parent = ((Form)(object)parentForm).container.formUI.transform;
		return Create (_formId , parent , _dlgPath);
	}

	public bool Create (SUB_G_ID _formId, Transform _parent , string _dlgPath )
	{
		formId = _formId;
		if (LoadFormUI (_dlgPath) == false) {
			return false;			
		}

		// Passing false keeps the prefab's local placement relative to the new parent instead of
		// its world placement.
		formUI.transform.SetParent (_parent , false);
		formUI.transform.localScale = Vector3.one;

		return true;
	}

	public bool LoadFormUI (string _dlgPath){
		
		dlgPath = _dlgPath;
		// A path such as Foo/Bar loads Resources/UI/Foo/Bar; a missing asset gives null and false.
		var form = Resources.Load (string.Format("UI/{0}" , dlgPath)) as GameObject;
		if (form == null) {
			return false;		
		}
		formUI = UnityEngine.GameObject.Instantiate(form , Vector3.zero , Quaternion.identity) as GameObject;
		formUI.transform.localScale = Vector3.one;
		dataBindContext = formUI.GetComponent<DataBindContext>();
		if (dataBindContext == null) {
			return false;
		}
		return true;
	}

	public Vector3 postion {
		get{
			// Returns zero and ignores writes until formUI exists.
			if (formUI != null) {
				return formUI.transform.localPosition;
			}else{
				return Vector3.zero;
			}
		}
		set{
			if (formUI != null) {
				formUI.transform.localPosition = value;
			}
		}
	}	
	
	public bool isVisable { get; set; }



	public virtual void Show ()
	{
		formUI.SetActive(true);
		isVisable = true;
	}

	public virtual void Hide ()
	{
		formUI.SetActive(false);
		isVisable = false;
	}
	
	public void SetShowLayer(int _layer, bool _isShow)
	{
		// Layer 2 maps to the binding Layer_2; without that binding nothing changes.
		string layerName = string.Format("Layer_{0}", _layer);
		if (dataBindContext.Get<BindLinkComp>(layerName) != null)
		{
			dataBindContext.Get<BindLinkComp>(layerName).linkGameObject.SetActive(_isShow);
		}
	}
	
	
	public void SetPosition( float _x,float _y)
	{
		// The two-argument Vector3 sets z to zero.
		formUI.transform.localPosition = new Vector3(_x, _y);
	}
	
	public void SetPosition( float _x, float _y ,float _z)
	{
		formUI.transform.localPosition = new Vector3(_x, _y, _z);

	}

	public void SetPosition( Vector3 _pos )
	{
		formUI.transform.localPosition = _pos;
	}
	
	public void SetPositionX( float _x )
	{
		// localPosition returns a copy, so the copy is edited and written back.
		Vector3 temp = formUI.transform.localPosition;
		temp.x = _x;			
		formUI.transform.localPosition = temp;
	}
	
	public void SetPositionY( float _x )
	{
		Vector3 temp = formUI.transform.localPosition;
		temp.y = _x;
		formUI.transform.localPosition = temp;
	}	
}
