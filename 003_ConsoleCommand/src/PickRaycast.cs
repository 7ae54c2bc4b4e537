/*
 * Casts a ray from the main camera through the pointer each Update, limited to the pick layer, and
 * caches the hit for other code to read. The editor uses the mouse position; other platforms cast
 * only while exactly one touch is present. Results stay as they are until the next cast.
 */
using UnityEngine;
using UnityDefine;

// 都方法都是通过射线检测获取 指定 物体对象

public class PickRaycast
{
	RaycastHit m_RaycastHit;
	Ray ray;
	TsLayerMask m_PickLayerMask;// 拾取层，鼠标和触屏点击射线发射只对这个层检测 
	bool m_bHit;

	private static PickRaycast m_Instance = null;
	public static PickRaycast Instance
	{
		get
		{
			// Created lazily; the layer mask is read once, on first access.
			if (m_Instance == null)
			{
				m_Instance = new PickRaycast();
				m_Instance.m_PickLayerMask = NrTSingleton<EvraVexLogic>.Instance.LayerMaskForScreenPicking;// 拾取层，鼠标和触屏点击射线发射只对这个层检测
			}
			return m_Instance;
		}
	}

	public TsLayerMask LayerMask
	{
		get
		{
			return m_PickLayerMask;
		}
	}

	public void Update()
	{		
		if( Camera.main == null)
		{
			return;
		}

		// 拾取
		if( TsPlatform.IsEditor )
		{
			// 拾取层，鼠标和触屏点击射线发射只对这个层检测 
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			// 使 射线发射 只对 拾取层  有效
			if(Physics.Raycast(ray, out m_RaycastHit, Mathf.Infinity,  (int)m_PickLayerMask))
			{
				m_bHit = true;
			}
			else
			{
				m_bHit = false;
			}
		}
		else
		{
			// With zero touches or several, nothing is cast, so m_bHit and the hit data keep their
			// previous values.
			if( Input.touchCount == 1 )
			{
				ray = Camera.main.ScreenPointToRay(Input.touches[0].position);				

				// 使 射线发射 只对 拾取层  有效
				if (Physics.Raycast(ray, out m_RaycastHit, Mathf.Infinity, (int)m_PickLayerMask))
				{
					m_bHit = true;
				}
				else
				{
					m_bHit = false;
				}
			}
		}
	}

	public RaycastHit RaycastHit
	{
		get
		{
			return m_RaycastHit;
		}
	}

	public Vector3 HitPosition
	{
		get
		{
			// Returns Vector3.zero when the last cast missed.
			return m_bHit ? m_RaycastHit.point : Vector3.zero;
		}
	}

	public bool IsHit
	{
		get { return m_bHit; }
	}
} // PickRaycast
