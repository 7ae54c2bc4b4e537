using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers the game uses everywhere: finding, showing, hiding and layering the parts of a model,
/// turning things to look at a point, the local notifications it schedules (a building's work
/// done, a full store...), the device's code and the logs it reports.
/// </summary>
public static class NrUtil
{
	/// <summary>
	/// A local notification waiting to be shown: when (UTC) and its text.
	/// </summary>
	public class LocalPush
	{
		public DateTime DueTime;
		public string Text;
	}

	private static Dictionary<int, LocalPush> s_kLocalPush = new Dictionary<int, LocalPush>();
	private static string s_strExplorerTitle = string.Empty;

	#region Children
	/// <summary>
	/// The first child, at any depth, named a_strName; null when there is none.
	/// </summary>
	public static Transform GetChild(Transform a_kParent, string a_strName)
	{
		return GetChild(a_kParent, a_strName, false);
	}

	/// <summary>
	/// With a_bContains a child whose name contains a_strName also counts.
	/// </summary>
	public static Transform GetChild(Transform a_kParent, string a_strName, bool a_bContains)
	{
		if (a_kParent == null || a_strName == null)
			return null;
		for (int i = 0; i < a_kParent.childCount; i++)
		{
			Transform kChild = a_kParent.GetChild(i);
			if (kChild.name == a_strName || (a_bContains && kChild.name.Contains(a_strName)))
				return kChild;
		}
		for (int i = 0; i < a_kParent.childCount; i++)
		{
			Transform kFound = GetChild(a_kParent.GetChild(i), a_strName, a_bContains);
			if (kFound != null)
				return kFound;
		}
		return null;
	}

	/// <summary>
	/// The object's component of the kind, added when it has none.
	/// </summary>
	public static T GuarranteeComponent<T>(GameObject a_kObject) where T : Component
	{
		T kComponent = a_kObject.GetComponent<T>();
		if (kComponent == null)
			kComponent = a_kObject.AddComponent<T>();
		return kComponent;
	}

	public static void SetAllChildLayer(GameObject a_kObject, int a_nLayer)
	{
		if (a_kObject == null)
			return;
		a_kObject.layer = a_nLayer;
		foreach (Transform kChild in a_kObject.transform)
			SetAllChildLayer(kChild.gameObject, a_nLayer);
	}

	public static void SetAllChildActive(GameObject a_kObject, bool a_bActive)
	{
		if (a_kObject == null)
			return;
		a_kObject.SetActive(a_bActive);
		foreach (Transform kChild in a_kObject.transform)
			SetAllChildActive(kChild.gameObject, a_bActive);
	}

	/// <summary>
	/// Shows or hides every renderer under the transform (itself too).
	/// </summary>
	public static void ShowHideRecursively(Transform a_kRoot, bool a_bShow)
	{
		if (a_kRoot == null)
			return;
		foreach (Renderer kRenderer in a_kRoot.GetComponentsInChildren<Renderer>(true))
			kRenderer.enabled = a_bShow;
	}

	/// <summary>
	/// Shows or hides the children of the object (not the object itself).
	/// </summary>
	public static void SetChildShowHideAll(GameObject a_kObject, bool a_bShow)
	{
		if (a_kObject == null)
			return;
		foreach (Transform kChild in a_kObject.transform)
			ShowHideRecursively(kChild, a_bShow);
	}

	/// <summary>
	/// Whether a character's model is shown: some renderer under it is on.
	/// </summary>
	public static bool IsVisibleStateChar(Transform a_kRoot)
	{
		if (a_kRoot == null)
			return false;
		foreach (Renderer kRenderer in a_kRoot.GetComponentsInChildren<Renderer>(true))
		{
			if (kRenderer.enabled)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Every animation under the transform plays with the wrap mode.
	/// </summary>
	public static void SetAnimationMode(Transform a_kRoot, WrapMode a_eMode)
	{
		if (a_kRoot == null)
			return;
		foreach (Animation kAnimation in a_kRoot.GetComponentsInChildren<Animation>(true))
			kAnimation.wrapMode = a_eMode;
	}
	#endregion

	#region Directions
	public static void SetLookAt(GameObject a_kObject, Vector3 a_vTarget)
	{
		if (a_kObject != null)
			a_kObject.transform.LookAt(a_vTarget);
	}

	/// <summary>
	/// The turn that looks from a_vFrom to a_vTo across the ground (heights left out).
	/// </summary>
	public static Quaternion GetLookAtDirection(Vector3 a_vFrom, Vector3 a_vTo)
	{
		Vector3 vDir = a_vTo - a_vFrom;
		vDir.y = 0f;
		if (vDir.sqrMagnitude < 0.0001f)
			return Quaternion.identity;
		return Quaternion.LookRotation(vDir);
	}

	/// <summary>
	/// The vector turned by a_nDegree degrees (counterclockwise).
	/// </summary>
	public static Vector2 GetRotated(Vector2 a_vVector, int a_nDegree)
	{
		float fRad = a_nDegree * Mathf.Deg2Rad;
		float fCos = Mathf.Cos(fRad);
		float fSin = Mathf.Sin(fRad);
		return new Vector2(a_vVector.x * fCos - a_vVector.y * fSin, a_vVector.x * fSin + a_vVector.y * fCos);
	}
	#endregion

	/// <summary>
	/// The smallest power of two not below the number (1 for 1 or less).
	/// </summary>
	public static int GetPower2(int a_nValue)
	{
		int nPower = 1;
		while (nPower < a_nValue)
			nPower <<= 1;
		return nPower;
	}

	/// <summary>
	/// The portal unique a portal object carries at the end of its name, after its last '_'
	/// ("Portal_12" gives 12); -1 when the name ends in no number.
	/// </summary>
	public static int Portal_Name_Parsing(string a_strName)
	{
		if (string.IsNullOrEmpty(a_strName))
			return -1;
		int nPos = a_strName.LastIndexOf('_');
		int nUnique;
		if (int.TryParse(a_strName.Substring(nPos + 1), out nUnique) && nUnique >= 0)
			return nUnique;
		return -1;
	}

	#region Local notifications
	/// <summary>
	/// Shows the text in a_lSeconds seconds, in place of the one waiting under the same id.
	/// </summary>
	public static void SendLocalPush(int a_nID, long a_lSeconds, string a_strText)
	{
		LocalPush kPush = new LocalPush();
		kPush.DueTime = DateTime.UtcNow.AddSeconds(Math.Max(0L, a_lSeconds));
		kPush.Text = a_strText;
		s_kLocalPush[a_nID] = kPush;
	}

	public static void CancelLocalPush(int a_nID)
	{
		s_kLocalPush.Remove(a_nID);
	}
	#endregion

	/// <summary>
	/// The code that tells this device from others.
	/// </summary>
	public static string GetHardwareUniqueCode()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>
	/// A line worth the developers' attention: it goes to the error log, which the error
	/// reporter sends on.
	/// </summary>
	public static void SendLogToServer(string a_strLog)
	{
		TsLog.LogError(a_strLog);
	}

	#region Window title
	/// <summary>
	/// The title the browser window shows while a message waits.
	/// </summary>
	public static void SetExplorerTitle(string a_strTitle)
	{
		s_strExplorerTitle = a_strTitle ?? string.Empty;
	}

	public static void RestoreExplorerTitle()
	{
		s_strExplorerTitle = string.Empty;
	}

	#endregion
}
