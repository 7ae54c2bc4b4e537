/*
 * Manages a row of up to four buff icon objects under a child named BuffPlane, along with that
 * plane's visibility and uniform scale. SetBuffImage makes each icon a DrawTexture child at the
 * size last given to SetImageScale. SetBuffImagePosition spreads the icons in a row, and
 * ClearImageList destroys them. ShowTextAndPlane records whether the plane should render and
 * whether an NPC talk hides it. The first Update after Awake or after SetShowHide(false) then
 * applies that to the plane's DrawTexture.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityForms;

public class CharBuffBillboardSprite : MonoBehaviour
{
	public UIListItemContainer EmoticonContainer
	{
		get { return buffImageContainer; }
	}

	private void Awake()
	{
		bPlaneScaleChanged = false;
		bSyncRotate = false;
		bRenderEnabled = false;
		bRenderPlane = false;
		bForceHide = false;
	}

	public Vector3 GetPosition()
	{
		return transform.position;
	}

	public void SetPosition(Vector3 pos)
	{
		TsLog.Log("SetPosition() = " + Time.time);
		transform.position = pos;
	}

	public void SetFixedScale(bool fixedscale)
	{
		bFixedScale = fixedscale;
		if (bFixedScale)
		{
			fCurrentScale = 1.0f;
			fTargetScale = 1.0f;

			vCurrentScale.x = fCurrentScale;
			vCurrentScale.y = fCurrentScale;
			vCurrentScale.z = fCurrentScale;
			transform.localScale = vCurrentScale;
		}
	}

	public void ClearImageList()
	{
		int pCount = m_BuffImageList.Count;
		for (int i = 0; i < pCount; i++)
		{
			// If the transform compares null, this returns before Clear, so the list keeps its
			// entries.
			if (null == transform)
				return;

			// Icons are destroyed only when BuffPlane and its container are found; the Clear below
			// drops them from the list either way.
			Transform plane = transform.FindChild("BuffPlane");
			if (plane != null)
			{
				buffImageContainer = plane.GetComponent<UIListItemContainer>();
				if (buffImageContainer != null)
				{
					GameObject pObj = m_BuffImageList[i];
					if (pObj != null)
					{
						Destroy(pObj);
					}
				}
			}
		}
		m_BuffImageList.Clear();
	}

	/// <summary>
	/// Half the spacing between icon centres, so neighbouring icons sit 1.4 apart.
	/// </summary>
	private float fIamgedistance = 0.7f;
	private float m_ImageBuff_Width = 1.0f;
	private float m_ImageBuff_Height = 1.0f;

	public void SetBuffImage(UIBaseInfoLoder LoadIcon)
	{
		Transform plane = transform.FindChild("BuffPlane");
		if (plane != null)
		{
			buffImageContainer = plane.GetComponent<UIListItemContainer>();
			if (buffImageContainer == null)
				buffImageContainer = plane.gameObject.AddComponent<UIListItemContainer>();

			// The container is created before this check, and any icon beyond the fourth is
			// ignored without notice.
			if (m_BuffImageList.Count >= iMaxBuffCount)
				return;

			GameObject pImageObj = new GameObject("buffImage" + m_BuffImageList.Count.ToString());
			UnityForms.DrawTexture pImageTexture = pImageObj.AddComponent<UnityForms.DrawTexture>();
			pImageTexture.gameObject.layer = (int)UnityDefine.TsLayer.PC;
			pImageTexture.SetTexture(LoadIcon);

			// Size comes from the most recent SetImageScale call, so call it before adding icons;
			// icons already created keep their earlier size.
			pImageTexture.width = m_ImageBuff_Width;
			pImageTexture.height = m_ImageBuff_Height;

			buffImageContainer.MakeChild(pImageObj);
			m_BuffImageList.Add(pImageObj);
		}
	}
	public void SetImageScale(float width,float height)
	{
		m_ImageBuff_Width = width;
		m_ImageBuff_Height = height;
	}
	public void SetBuffImagePosition(Vector3 pos)
	{
		int iCount = m_BuffImageList.Count;
		Vector3 stIamgePos = new Vector3();
		if (iCount > 0)
		{
			stIamgePos = pos;
			stIamgePos.x = stIamgePos.x - fIamgedistance * (iCount - 1);
		}

		// Because stIamgePos.x was derived from pos.x, pos cancels out, leaving -0.7*(count-1).
		// For three icons that is -1.4, giving local x values -1.4, 0 and 1.4, centred on the
		// container.
		float pMoveCenpos = stIamgePos.x - pos.x;
		for (int i = 0; i < m_BuffImageList.Count; i++)
		{
			Vector3 stImagePos = new Vector3();
			stImagePos = stIamgePos;

			GameObject pImageObj = m_BuffImageList[i];
			stImagePos.x = stIamgePos.x + i * (fIamgedistance * 2);
		
			pImageObj.transform.localPosition = new Vector3(pMoveCenpos + i * (fIamgedistance * 2), 0.0f, 0.0f);
			pImageObj.transform.localScale = Vector3.one;
			pImageObj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		}
	}
	
	private void Update()
	{
		if (!bRenderEnabled)
		{
			// While an NPC talk is active, nothing is applied and bRenderEnabled stays false, so
			// the check runs again on the next frame.
			if (NrTSingleton<UnityForms.FormsManager>.Instance.iCreater.GetNPCTalkState() == true)
				return;

			Transform plane = transform.FindChild("BuffPlane");
			if (plane != null)
			{
				UnityForms.DrawTexture drawTexture = plane.GetComponent<UnityForms.DrawTexture>();
				if (drawTexture)
				{
					drawTexture.enabled = (bForceHide) ? false : bRenderPlane;
				}
			}
			bRenderEnabled = true;
		}

		if (bSyncRotate)
		{
			return;
		}

		RotateByCamera();
	}

	private void RotateByCamera()
	{
	}
	public void SyncRotate()
	{
	}

	public void SetScale()
	{
		// 크기 변경의 필요가 있는가?
		if (fTargetScale == fCurrentScale) 
			return;

		// 크기를 원하는 만큼 조정한다.
		fScale_TickCount += Time.deltaTime / 0.1f;
		// The lerp factor grows by deltaTime/0.1 per call. At 60 fps that adds about 0.17, so
		// after about six calls it reaches 1 and snaps to the target. The counter is never reset
		// here.
		fCurrentScale = Mathf.Lerp(fCurrentScale, fTargetScale, fScale_TickCount);

		vCurrentScale.x = fCurrentScale;
		vCurrentScale.y = fCurrentScale;
		vCurrentScale.z = fCurrentScale;
		transform.localScale = vCurrentScale;
	}

	public void ShowTextAndPlane(bool bShowPlane)
	{
		float pX = 1.0f;
		float pY = 1.0f;
		bForceHide = (NrTSingleton<UnityForms.FormsManager>.Instance.iCreater.GetNPCTalkState() == true);

		Transform plane0 = transform.FindChild("BuffPlane0");
		if (plane0 != null)
		{
			MeshRenderer meshRenderer = plane0.GetComponent<MeshRenderer>();
			if (meshRenderer)
			{
				meshRenderer.enabled = false;
			}

			// The scale change runs at most once, guarded by bPlaneScaleChanged. With both factors
			// at 1.0 the scale stays the same.
			if (bShowPlane && !bPlaneScaleChanged)
			{
				plane0.localScale = new Vector3(plane0.localScale.x * pX, plane0.localScale.y * pY, plane0.localScale.z);
				bPlaneScaleChanged = true;
			}
		}

		// Read later by Update and SetShowHide, which apply it to BuffPlane.
		bRenderPlane = bShowPlane;
		bSyncRotate = false;

		RotateByCamera();
	}

	public void SetShowHide(bool bShow)
	{
		Transform plane = transform.FindChild("BuffPlane");
		if (plane != null)
		{
			MeshRenderer meshRenderer = plane.GetComponent<MeshRenderer>();
			if (meshRenderer)
			{
				// Showing turns the plane back on only if ShowTextAndPlane asked for it.
				meshRenderer.enabled = (bShow) ? bRenderPlane : false;
			}
		}

		foreach (GameObject pObj in m_BuffImageList)
		{
			pObj.SetActive(bShow);
		}

		// Passing false makes the next Update apply the plane's DrawTexture state again.
		bRenderEnabled = bShow;
	}

	bool bPlaneScaleChanged;

	bool bSyncRotate;
	bool bRenderEnabled;
	bool bRenderPlane;
	/// <summary>
	/// Set from the NPC talk state in ShowTextAndPlane; while true, Update keeps the plane's
	/// DrawTexture off.
	/// </summary>
	bool bForceHide;
	bool bFixedScale;
	
	float fCurrentScale = 1.0f;		 // 현재 크기
	float fTargetScale = 1.0f;		 // 목표 크기
	float fScale_TickCount;

	Vector3 vCurrentScale = Vector3.zero;
	UIListItemContainer buffImageContainer;

	public List< GameObject > m_BuffImageList = new List<GameObject>(); 
	int iMaxBuffCount = 4;
}
