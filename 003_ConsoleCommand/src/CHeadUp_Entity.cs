using UnityEngine;

/// <summary>
/// One mark above a character's head: the object shown and whether it is shown. The object is
/// parented to the character's root at the height of its bounds.
/// </summary>
public class CHeadUp_Entity
{
	private E_HEADUP_LIST m_eType;
	private GameObject m_kObject;
	private bool m_bShow = true;
	private bool m_bClickable = true;

	public CHeadUp_Entity(E_HEADUP_LIST a_eType, GameObject a_kObject, Transform a_kParent, float a_fHeight)
	{
		m_eType = a_eType;
		m_kObject = a_kObject;
		if (m_kObject != null && a_kParent != null)
		{
			m_kObject.transform.parent = a_kParent;
			m_kObject.transform.localPosition = new Vector3(0f, a_fHeight, 0f);
		}
	}

	public E_HEADUP_LIST GetHeadUpType()
	{
		return m_eType;
	}

	public GameObject GetObject()
	{
		return m_kObject;
	}

	public bool IsShow()
	{
		return m_bShow;
	}

	public void SetShowHide(bool a_bShow)
	{
		m_bShow = a_bShow;
		if (m_kObject != null)
			m_kObject.SetActive(a_bShow);
	}

	public bool IsClickable()
	{
		return m_bClickable;
	}

	/// <summary>
	/// A mark that cannot be clicked lets the click through to the scene.
	/// </summary>
	public void SetClickable(bool a_bClickable)
	{
		m_bClickable = a_bClickable;
		if (m_kObject == null)
			return;
		Collider collider = m_kObject.GetComponent<Collider>();
		if (collider != null)
			collider.enabled = a_bClickable;
	}

	/// <summary>
	/// Turns the mark to face the camera.
	/// </summary>
	public void LookAt(Camera a_kCamera)
	{
		if (m_kObject == null || a_kCamera == null)
			return;
		m_kObject.transform.rotation = a_kCamera.transform.rotation;
	}

	public void Destroy()
	{
		if (m_kObject != null)
			Object.Destroy(m_kObject);
		m_kObject = null;
	}
}
