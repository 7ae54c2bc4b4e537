/*
 * Loads a Spine skeleton prefab, places it under a new UI panel on a target object, scales it to a
 * requested size, and can make it play an action clip when the pointer enters it or at random
 * intervals. SetSpineImage runs the whole flow: instantiate, rename, fix shaders, scale, parent,
 * position, then attach SquardSensor and the random activator. Both triggers call
 * OnClickSpineObject, which queues the action once and then loops the default idle. When a form ID
 * is given, the instance is registered with EffectLayerMgr and the shared index advances.
 */
using System;
using Spine.Unity;
using Spine;
using UnityEngine;

public class SpineObjectImporter
{
	/// <summary>
	/// A null option means no flip, no offset and no action animation, even though a new option
	/// enables action animation by default.
	/// </summary>
	public class SpineOption
	{
		public bool flip;
		public bool useActionAnimation = true;
		public Vector2 offset = Vector2.zero;
	}

	/// <summary>
	/// Fires the same action as a touch with a one-in-three chance per check. It reschedules itself
	/// whether or not it fired, so checks keep repeating.
	/// </summary>
	private class SpineObjectRandomActivator : MonoBehaviour
	{
		private SkeletonAnimation target;
		private float checkTime = 10f;

		private void Start()
		{
			StartActivate();
		}

		public void SetTarget(ref SkeletonAnimation _target)
		{
			target = _target;
		}

		public void StartActivate()
		{
			// Integer Range excludes the upper bound, so the result is 0, 1 or 2, giving a
			// one-in-three chance.
			bool activate = UnityEngine.Random.Range(0, 3) == 0;
			if (activate && target != null)
			{
				SpineObjectImporter.OnClickSpineObject(target);
			}
			// Example: checkTime 10 gives a delay of 0 to 5, so the next check comes 10 to 15
			// seconds later.
			float delay = UnityEngine.Random.Range(0f, checkTime * 0.5f);
			// The method is named by a string, so renaming StartActivate would stop the
			// rescheduling.
			base.Invoke("StartActivate", checkTime + delay);
		}
	}

	private static readonly string ANI_NAME_DEFAULT = "idle_0";
	private static readonly string ANI_NAME_ACTION = "idle_1";
	/// <summary>
	/// Shared by all calls. It appears in every instance name but advances only when a form ID is
	/// given, so calls without a form reuse the same number.
	/// </summary>
	private static int spineIdx;

	public static GameObject SetSpineImage(ref GameObject target, string path, SpineObjectImporter.SpineOption option, string shaderName, Vector2 size, int _layer)
	{
		return SetSpineImage(G_ID.NONE, 0, ref target, path, option, shaderName, size, _layer);
	}

	public static GameObject SetSpineImage(G_ID _formId, int _formCreateId, ref GameObject target, string path, SpineObjectImporter.SpineOption option, string shaderName, Vector2 size, int _layer)
	{
		if (target == null)
		{
			Debug.LogError("spine: target is null.");
			return null;
		}
		GameObject instance = InstantiateSpine(path);
		if (instance == null)
		{
			Debug.LogError("spine: instance is null.");
			return null;
		}
		// Example: prefab "Hero" instantiates as "Hero(Clone)" and becomes "Hero_SpineID_3" when
		// the index is 3.
		instance.name = instance.name.Replace("(Clone)", string.Empty);
		instance.name = string.Format("{0}_SpineID_{1}", instance.name, spineIdx);
		MeshFilter instanceMeshFilter = instance.GetComponent<MeshFilter>();
		MeshFilter targetMeshFilter = target.GetComponent<MeshFilter>();
		MeshRenderer targetRenderer = target.GetComponent<MeshRenderer>();
		if (targetMeshFilter == null)
		{
			targetMeshFilter = target.AddComponent<MeshFilter>();
		}
		if (instanceMeshFilter == null || targetMeshFilter == null)
		{
			Debug.LogError("spine: Mesh is null.");
			return null;
		}
		if (targetRenderer != null)
		{
			// Hiding the target's own renderer leaves only the Spine instance visible there.
			targetRenderer.enabled = false;
		}
		MeshRenderer instanceRenderer = instance.GetComponent<MeshRenderer>();
		// Without a shader name, every material shader in the instance hierarchy is looked up
		// again by its own name.
		if (string.IsNullOrEmpty(shaderName))
		{
			ShaderReimport(instance);
		}
		else
		{
			instanceRenderer.sharedMaterial.shader = Shader.Find(shaderName);
		}
		Vector3 meshSize = instanceMeshFilter.mesh.bounds.size;
		// Only the height ratio is used for both axes, which keeps the aspect ratio. Example: size
		// (200,100) over a mesh (4,4) gives ratio (50,25) and scale (25,25).
		Vector2 ratio = new Vector2(size.x / meshSize.x, size.y / meshSize.y);
		Vector2 scale = new Vector2(ratio.y, ratio.y);
		if (option != null && option.flip)
		{
			scale.x *= -1f;
		}
		// The instance goes under a freshly added panel child, not directly under the target, and
		// both get the requested layer.
		UIPanel panel = NGUITools.AddChild<UIPanel>(target);
		panel.gameObject.layer = _layer;
		instance.transform.parent = panel.transform;
		instance.transform.localScale = scale;
		instance.layer = _layer;
		Vector3 position = Vector3.zero;
		if (option != null)
		{
			instance.transform.localPosition = new Vector3(position.x + option.offset.x, position.y + option.offset.y, position.z);
		}
		else
		{
			instance.transform.localPosition = position;
		}
		if (option != null && option.useActionAnimation)
		{
			SkeletonAnimation skeletonAnimation = instance.GetComponent<SkeletonAnimation>();
			SquardSensor sensor = instance.AddComponent<SquardSensor>();
			// The sensor box matches the mesh size, shifted up by half its height, and passes the
			// SkeletonAnimation to OnClickSpineObject.
			sensor.SetData(meshSize, new Vector2(0f, meshSize.y * 0.5f), new SquardSensor.DELEGATE_ONTOUCH_PARAM(OnClickSpineObject), skeletonAnimation);
			SpineObjectImporter.SpineObjectRandomActivator activator = instance.AddComponent<SpineObjectImporter.SpineObjectRandomActivator>();
			activator.SetTarget(ref skeletonAnimation);
		}
		if (_formId != G_ID.NONE)
		{
			// The current index is stored before incrementing, so the registered ID matches the
			// suffix in the instance name.
			MonoBehaviour_Singleton<EffectLayerMgr>.Instance.AddFromSaveEffectInfo(_formId, _formCreateId, spineIdx, _layer, instance);
			spineIdx++;
		}
		return instance;
	}

	public static void OnClickSpineObject(object skeletonAnimation)
	{
		if (skeletonAnimation == null || !(skeletonAnimation is SkeletonAnimation))
		{
			Debug.LogError("unexpected param : " + skeletonAnimation);
			return;
		}
		SkeletonAnimation animation = skeletonAnimation as SkeletonAnimation;
		TrackEntry entry = animation.state.GetCurrent(0);
		// Leaves early while something other than the default idle is current, so triggers during
		// the action clip don't stack. It compares the track entry's string form with the idle
		// name.
		if (entry != null && !entry.ToString().Equals(ANI_NAME_DEFAULT))
		{
			return;
		}
		// A zero default mix makes switches between clips instant.
		animation.state.Data.DefaultMix = 0f;
		// The action plays once on track 0, then the default idle is queued to loop after it.
		animation.state.AddAnimation(0, ANI_NAME_ACTION, false, 0f);
		animation.state.AddAnimation(0, ANI_NAME_DEFAULT, true, 0f);
	}

	/// <summary>
	/// Returns null for a null or empty path or when the resource fails to load. SetSpineImage logs
	/// that case as a null instance.
	/// </summary>
	private static GameObject InstantiateSpine(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return null;
		}
		GameObject prefab = TsPlatform.Operator.GetResourceAtFile<GameObject>(path);
		if (prefab != null)
		{
			return UnityEngine.Object.Instantiate<GameObject>(prefab);
		}
		return null;
	}

	/// <summary>
	/// Walks every descendant recursively and skips renderers whose material array is null.
	/// </summary>
	private static void ShaderReimport(GameObject root)
	{
		if (root == null)
		{
			return;
		}
		Renderer[] renderers = root.GetComponents<Renderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			if (renderers[i].sharedMaterials == null)
			{
				continue;
			}
			for (int j = 0; j < renderers[i].sharedMaterials.Length; j++)
			{
				renderers[i].sharedMaterials[j].shader = Shader.Find(renderers[i].sharedMaterials[j].shader.name);
			}
		}
		for (int k = 0; k < root.transform.childCount; k++)
		{
			ShaderReimport(root.transform.GetChild(k).gameObject);
		}
	}
}
