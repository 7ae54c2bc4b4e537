using UnityEngine;

/// <summary>Object helpers of the battle and effect code, and the group name of the effect bundles.</summary>
public static class TBSUTIL
{
	public static readonly string EffectBundleStackName = "EffectBundleStack";

	/// <summary>Puts the child under the parent, keeping its local placement.</summary>
	public static void Attach(GameObject child, GameObject parent)
	{
		if (child == null)
			return;
		child.transform.parent = (parent != null) ? parent.transform : null;
	}

	/// <summary>A new empty object of the name under the parent, at the parent's origin.</summary>
	public static GameObject Attach(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		Attach(child, parent);
		Initilize(child);
		return child;
	}

	/// <summary>Places the object at its parent's origin with no turn and unit scale.</summary>
	public static void Initilize(GameObject go)
	{
		if (go == null)
			return;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
	}

	/// <summary>Sets the float of every material of the object and its children that has it.</summary>
	public static void RimFloat(GameObject go, string propertyName, float value)
	{
		if (go == null)
			return;
		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material material in renderer.materials)
			{
				if (material.HasProperty(propertyName))
					material.SetFloat(propertyName, value);
			}
		}
	}

	public static void RimColor(GameObject go, string propertyName, Color value)
	{
		if (go == null)
			return;
		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material material in renderer.materials)
			{
				if (material.HasProperty(propertyName))
					material.SetColor(propertyName, value);
			}
		}
	}

	/// <summary>A colour given in 0-255 steps, as the engine's 0-1 colour.</summary>
	public static Color NewHSV(Color color)
	{
		return new Color(color.r / 255f, color.g / 255f, color.b / 255f, color.a / 255f);
	}
}
