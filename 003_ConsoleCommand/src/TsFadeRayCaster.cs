using System.Collections.Generic;
using UnityEngine;

/// @file       TsFadeRayCaster.cs
/// <summary>
/// Sits on the camera of a scene whose buildings fade (TsFadeTarget registers them): every frame
/// the targets with a renderer on the line from the camera to the user's character turn
/// see-through (their colour's alpha becomes fadeAlpha) and turn solid again once off it.
/// </summary>
[AddComponentMenu("TsFadeBuilding/TsFadeRayCaster")]
public class TsFadeRayCaster : MonoBehaviour
{
	public float fadeAlpha = 0.3f;

	public FadeObjectContainer fadeObjectContainer = new FadeObjectContainer();

	void Update()
	{
		GameObject kChar = NrTSingleton<NrCharacterManager>.Instance.GetMyCharObject();
		if (kChar == null)
			return;
		fadeObjectContainer.UpdateFade(transform.position, kChar.transform.position, fadeAlpha);
	}

	/// <summary>
	/// The targets and which of them are faded now.
	/// </summary>
	public class FadeObjectContainer
	{
		private List<GameObject> m_kTargets = new List<GameObject>();
		private HashSet<GameObject> m_kFaded = new HashSet<GameObject>();

		public void AddFadeTarget(GameObject a_kTarget)
		{
			if (a_kTarget != null && !m_kTargets.Contains(a_kTarget))
				m_kTargets.Add(a_kTarget);
		}

		public void UpdateFade(Vector3 a_vFrom, Vector3 a_vTo, float a_fAlpha)
		{
			m_kTargets.RemoveAll(t => t == null);
			foreach (GameObject kTarget in m_kTargets)
			{
				bool bBlocks = false;
				foreach (Renderer kRenderer in kTarget.GetComponentsInChildren<Renderer>())
					bBlocks |= SegmentHits(kRenderer.bounds, a_vFrom, a_vTo);

				if (bBlocks == m_kFaded.Contains(kTarget))
					continue;
				if (bBlocks)
					m_kFaded.Add(kTarget);
				else
					m_kFaded.Remove(kTarget);
				SetAlpha(kTarget, bBlocks ? a_fAlpha : 1f);
			}
		}

		private static void SetAlpha(GameObject a_kTarget, float a_fAlpha)
		{
			foreach (Renderer kRenderer in a_kTarget.GetComponentsInChildren<Renderer>())
			{
				if (kRenderer.material == null)
					continue;
				Color c = kRenderer.material.color;
				c.a = a_fAlpha;
				kRenderer.material.color = c;
			}
		}

		/// <summary>
		/// Whether the line from a_vFrom to a_vTo passes through the box (its entry and exit on
		/// each axis overlap within the line).
		/// </summary>
		private static bool SegmentHits(Bounds a_kBox, Vector3 a_vFrom, Vector3 a_vTo)
		{
			float fEnter = 0f;
			float fExit = 1f;
			for (int i = 0; i < 3; i++)
			{
				float d = a_vTo[i] - a_vFrom[i];
				if (Mathf.Abs(d) < 1e-6f)
				{
					if (a_vFrom[i] < a_kBox.min[i] || a_vFrom[i] > a_kBox.max[i])
						return false;
					continue;
				}
				float t1 = (a_kBox.min[i] - a_vFrom[i]) / d;
				float t2 = (a_kBox.max[i] - a_vFrom[i]) / d;
				fEnter = Mathf.Max(fEnter, Mathf.Min(t1, t2));
				fExit = Mathf.Min(fExit, Mathf.Max(t1, t2));
				if (fEnter > fExit)
					return false;
			}
			return true;
		}
	}
}
