using UnityEngine;
using UnityDefine;

/// <summary>
/// The ground of the scene shown: the battle field's terrain object ("battleterrain", found by
/// Init) or, in the field and the territory, the object on the terrain layer (InitTerrainInfo).
/// The ground's height under a point is where a ray down hits the terrain layer, the terrain's
/// own height where none does.
/// </summary>
public class NrTerrain
{
	private const string BATTLE_TERRAIN_NAME = "battleterrain";
	private const float RAY_HEIGHT = 1000f;

	private static readonly NrTerrain s_kInstance = new NrTerrain();

	private GameObject m_kTerrain;

	public static NrTerrain Instance
	{
		get { return s_kInstance; }
	}

	private NrTerrain()
	{
	}

	/// <summary>
	/// Takes the battle field's terrain.
	/// </summary>
	public void Init()
	{
		m_kTerrain = GameObject.Find(BATTLE_TERRAIN_NAME);
	}

	/// <summary>
	/// Takes the scene's ground: the first object on the terrain layer.
	/// </summary>
	public void InitTerrainInfo()
	{
		m_kTerrain = null;
		int nLayer = (int)TsLayer.TERRAIN;
		foreach (GameObject kObject in Object.FindObjectsOfType<GameObject>())
		{
			if (kObject.layer == nLayer)
			{
				m_kTerrain = kObject;
				return;
			}
		}
	}

	public bool IsActive()
	{
		return m_kTerrain != null && m_kTerrain.activeInHierarchy;
	}

	public Vector3 GetPosition()
	{
		return (m_kTerrain != null) ? m_kTerrain.transform.position : Vector3.zero;
	}

	/// <summary>
	/// The middle of the ground's colliders (its own place when it has none).
	/// </summary>
	public Vector3 GetCenter()
	{
		if (m_kTerrain == null)
			return Vector3.zero;
		Collider[] kColliders = m_kTerrain.GetComponentsInChildren<Collider>(true);
		if (kColliders.Length == 0)
			return m_kTerrain.transform.position;
		Bounds kBounds = kColliders[0].bounds;
		for (int i = 1; i < kColliders.Length; i++)
			kBounds.Encapsulate(kColliders[i].bounds);
		return kBounds.center;
	}

	public float SampleHeight(Vector3 a_vPos)
	{
		RaycastHit kHit;
		Vector3 vFrom = new Vector3(a_vPos.x, RAY_HEIGHT, a_vPos.z);
		if (Physics.Raycast(vFrom, Vector3.down, out kHit, RAY_HEIGHT * 2f, (int)(TsLayerMask)TsLayer.TERRAIN))
			return kHit.point.y;
		return GetPosition().y;
	}
}
