using System;
using System.Reflection;
using UnityEngine;
using UnityForms;

/// <summary>
/// The work the trigger steps share: the camera they move, sounds and animation clips they play,
/// the drama screens they open and close, and the trigger objects they switch off or clear.
/// </summary>
public static class EventTriggerHelper
{
	/// <summary>
	/// The camera the drama steps move: the main camera, else the first live camera that is not a
	/// GUI camera.
	/// </summary>
	public static Camera ActiveCamera()
	{
		if (Camera.main != null)
			return Camera.main;

		foreach (Camera cam in Camera.allCameras)
		{
			if (cam.GetComponent<GUICamera>() == null)
				return cam;
		}
		return null;
	}

	/// <summary>
	/// Puts the camera where the target is, turned as the target is.
	/// </summary>
	public static void CameraMove(Camera cam, Transform target)
	{
		if (cam == null || target == null)
			return;

		cam.transform.position = target.position;
		cam.transform.rotation = target.rotation;
	}

	/// <summary>
	/// True when the drama forms can be shown: a GUI camera is up.
	/// </summary>
	public static bool IsCreateUI()
	{
		return UnityEngine.Object.FindObjectOfType(typeof(GUICamera)) != null;
	}

	/// <summary>
	/// Plays the clip from a new object of that name and hands the object back, for the caller to
	/// destroy when the sound is done.
	/// </summary>
	public static GameObject SoundPlay(string name, AudioClip clip, bool loop)
	{
		GameObject go = new GameObject(name);
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = loop;
		source.Play();
		return go;
	}

	/// <summary>
	/// Makes sure the character's Animation holds the clip under its own name; false when there is
	/// no character, clip or Animation.
	/// </summary>
	public static bool AddAniClip(GameObject character, AnimationClip clip)
	{
		if (character == null || clip == null)
			return false;

		Animation ani = character.GetComponent<Animation>();
		if (ani == null)
			return false;

		if (ani[clip.name] == null)
			ani.AddClip(clip, clip.name);

		return true;
	}

	/// <summary>
	/// Gives the target object a copy of the component (its own of that type when it has one) with
	/// the source's field values, enabled or not as asked.
	/// </summary>
	public static Component ComponentCopy(Component source, GameObject target, bool enable)
	{
		if (source == null || target == null)
			return null;

		Type type = source.GetType();
		Component copy = target.GetComponent(type);
		if (copy == null)
			copy = target.AddComponent(type);

		for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
					field.SetValue(copy, field.GetValue(source));
			}
		}

		Behaviour behaviour = copy as Behaviour;
		if (behaviour != null)
			behaviour.enabled = enable;

		return copy;
	}

	/// <summary>
	/// Shows the image on the drama image form (opening it when needed); ActionItem is the step
	/// that owns the image.
	/// </summary>
	public static void SetDramaImage(Texture Image, float X, float Y, UI_GameDramaImage.Layout_Width WidthLayout, UI_GameDramaImage.Layout_Height HeightLayout, float PaintTime, float FadeInTime, float FadeOutTime, bool Stretch, EventTriggerItem_Behavior ActionItem)
	{
		UI_GameDramaImage image = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.GAME_DRAMAIMAGE_DLG) as UI_GameDramaImage;
		if (image == null)
			image = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.GAME_DRAMAIMAGE_DLG) as UI_GameDramaImage;

		if (image != null)
			image.SetImage(Image, X, Y, WidthLayout, HeightLayout, PaintTime, FadeInTime, FadeOutTime, Stretch, ActionItem);
	}

	/// <summary>
	/// Ends the drama: the drama manager hears it has been watched and the drama forms close.
	/// </summary>
	public static void GameDramaOff()
	{
		NrTSingleton<NrGameDramaManager>.Instance.WatchedGameDrama();

		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GAMEDRAMA_SKIP);
		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GAMEDRAMATITLE_DLG);
		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GAME_DRAMAIMAGE_DLG);
	}

	/// <summary>
	/// Disables, in one of the trigger's lists, every item of the type but the one asking.
	/// </summary>
	public static void DisableEventTriggerItem(EventTrigger Trigger, EventTrigger._EVENTTRIGGER Kind, EventTriggerItem Except, Type ItemType)
	{
		if (Trigger == null || ItemType == null)
			return;

		foreach (GameObject go in Trigger.GetItemList(Kind))
		{
			if (go == null)
				continue;

			foreach (Component item in go.GetComponents(ItemType))
			{
				Behaviour behaviour = item as Behaviour;
				if (behaviour != null && item != Except)
					behaviour.enabled = false;
			}
		}
	}

	/// <summary>
	/// Destroys every child object of the transform.
	/// </summary>
	public static void DestoryChildObject(Transform parent)
	{
		if (parent == null)
			return;

		for (int i = parent.childCount - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
		}
	}
}
