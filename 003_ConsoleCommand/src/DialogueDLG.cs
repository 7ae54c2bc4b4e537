/*
 * Plays a scripted story scene inside a form: StartDirection stores a step id, and each step names
 * a group of directions in StoryModeManager that GetDirectionFactory builds and applies at once.
 * Every frame Update ticks each direction of the current group; when none reports that it is still
 * running, SetNextDirections releases the group and loads the step StoryModeManager names next,
 * and the form closes once a step yields no direction. Directions act on the shared controls bound
 * in OnInitComponent: three portrait slots with their name labels, the background texture and the
 * dialogue label. A text direction keeps its group open until the Next button is pressed, and
 * OnClose releases registered BGM and notifies listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameMessage;
using UnityForms;

/// <summary>
/// The form is driven by Update each frame; StartDirection must be called before the first frame so
/// that the first SetNextDirections has a step to load.
/// </summary>
public class DialogueDLG : Form, IUpdateable
{
	private UITexture DT_BGimg;

	private UISprite m_NPCTalk_BG;

	private UISprite m_DT_BB;

	private UILabel FL_Dialogue;

	/// <summary>
	/// Portrait slots indexed 0 to GENERAL_NUM - 1; direction parameters 2, 3 and 4 give the
	/// character kind for slots 0, 1 and 2.
	/// </summary>
	private UITexture[] DT_GeneralPortrait;

	private UILabel[] LB_GeneralName;

	private UILabel[] LB_GeneralSubName;

	/// <summary>
	/// The intro arrays hold a second set of name controls, used instead of LB_GeneralName and
	/// LB_GeneralSubName when a text direction's parameter 0 equals 2.
	/// </summary>
	private UISprite[] DT_NameBG_Intro;

	private UILabel[] LB_GeneralName_Intro;

	private UILabel[] LB_GeneralSubName_Intro;

	private UITextButton BT_Skip;

	private UISprite DT_Next;

	/// <summary>
	/// Step id of the group now running; SetNextDirections passes it to StoryModeManager to find
	/// the following step.
	/// </summary>
	private long directingMainUnique;

	/// <summary>
	/// Step id first given to StartDirection, kept unchanged so OnClose can report which scene
	/// ended.
	/// </summary>
	private long directingFirstMainUnique;

	/// <summary>
	/// Font size read from the dialogue label at init, restored by RevertDialogueFontSize.
	/// </summary>
	private float dialogueOrigFonsSize;

	/// <summary>
	/// Ids returned by BGM_Register for each BGM direction; OnClose releases every one of them.
	/// </summary>
	private List<long> bgmIDs;

	/// <summary>
	/// True when StopAmbientSound reported a stop at init, so OnClose restarts the ambient sound
	/// only in that case.
	/// </summary>
	private bool offAmbientOnStart;

	/// <summary>
	/// Set by Shake to the shake duration plus 0.1 seconds and counted down by Update.
	/// </summary>
	private float shakeTime;

	/// <summary>
	/// Holds the handler of the current text direction; OnClickNext invokes it, and the handler
	/// removes itself once called.
	/// </summary>
	private TYPE_CLICK clickNext;

	/// <summary>
	/// Invoked from OnClose after the directions are released.
	/// </summary>
	public TYPE_DIRECTION_END onEndDirection;

	/// <summary>
	/// False until the first SetNextDirections, which then loads directingMainUnique itself instead
	/// of asking for the step after it.
	/// </summary>
	private bool initDone;

	private bool updateContinue;

	/// <summary>
	/// Directions of the running group; set to null when no further step can be loaded, which makes
	/// Update close the form.
	/// </summary>
	private List<Direction> currentDirections;

	public static readonly int GENERAL_NUM = 3;

	public DialogueDLG()
	{
		updateContinue = true;
		currentDirections = new List<Direction>();
		DT_GeneralPortrait = new UITexture[GENERAL_NUM];
		LB_GeneralName = new UILabel[GENERAL_NUM];
		LB_GeneralSubName = new UILabel[GENERAL_NUM];
		DT_NameBG_Intro = new UISprite[GENERAL_NUM];
		LB_GeneralName_Intro = new UILabel[GENERAL_NUM];
		LB_GeneralSubName_Intro = new UILabel[GENERAL_NUM];
		bgmIDs = new List<long>();
	}

	public override void OnInitComponent()
	{
		// The ambient sound is stopped for the length of the scene; the result decides whether
		// OnClose restarts it.
		offAmbientOnStart = NrTSingleton<SeasonManager>.Instance.StopAmbientSound();
		DT_BGimg = dataBindContext.Get<UITexture>("BG_IMG");
		SetBGShader();
		m_DT_BB = GetControl<UISprite>("BB");
		m_DT_BB.gameObject.SetActive(false);
		// A new panel under layer 1 collects the dialogue and name labels so they can be moved to
		// the EFFECT_HIGH layer, while portraits are loaded on EFFECT_MIDDLE by
		// SetGeneralPortrait.
		UIPanel labelPanel = NGUITools.AddChild<UIPanel>(GetLayer(1));
		FL_Dialogue = dataBindContext.Get<UILabel>("La_Dialogue");
		if (FL_Dialogue != null)
		{
			labelPanel.gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_HIGH;
			FL_Dialogue.transform.parent = labelPanel.transform;
			dialogueOrigFonsSize = FL_Dialogue.fontSize;
		}
		// For each slot, the portrait and four name controls are looked up by index-suffixed
		// names, such as "Label_GenName_0"; every name control found starts hidden and is shown
		// only when a text direction sets it.
		for (int i = 0; i < GENERAL_NUM; i++)
		{
			string controlName = string.Format("DrawTexture_GenPortrait_{0}", i);
			DT_GeneralPortrait[i] = dataBindContext.Get<UITexture>(controlName);
			controlName = string.Format("Label_GenName_{0}", i);
			LB_GeneralName[i] = dataBindContext.Get<UILabel>(controlName);
			if (LB_GeneralName[i] != null)
			{
				LB_GeneralName[i].transform.parent = labelPanel.transform;
				LB_GeneralName[i].gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_HIGH;
				LB_GeneralName[i].gameObject.SetActive(false);
			}
			controlName = string.Format("Label_GenSubName_{0}", i);
			LB_GeneralSubName[i] = dataBindContext.Get<UILabel>(controlName);
			if (LB_GeneralSubName[i] != null)
			{
				LB_GeneralSubName[i].transform.parent = labelPanel.transform;
				LB_GeneralSubName[i].gameObject.SetActive(false);
				LB_GeneralSubName[i].gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_HIGH;
			}
			controlName = string.Format("DT_NameBG_Intro_{0}", i);
			DT_NameBG_Intro[i] = dataBindContext.Get<UISprite>(controlName);
			if (DT_NameBG_Intro[i] != null)
			{
				DT_NameBG_Intro[i].transform.parent = labelPanel.transform;
				DT_NameBG_Intro[i].gameObject.SetActive(false);
				DT_NameBG_Intro[i].gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_HIGH;
			}
			controlName = string.Format("Label_GenName_Intro_{0}", i);
			LB_GeneralName_Intro[i] = dataBindContext.Get<UILabel>(controlName);
			if (LB_GeneralName_Intro[i] != null)
			{
				// A 50-wide label with ResizeHeight overflow wraps the intro name into a narrow
				// column that grows downward.
				LB_GeneralName_Intro[i].fontSize = 50;
				LB_GeneralName_Intro[i].width = 50;
				LB_GeneralName_Intro[i].overflowMethod = UILabel.Overflow.ResizeHeight;
				LB_GeneralName_Intro[i].transform.parent = labelPanel.transform;
				LB_GeneralName_Intro[i].gameObject.SetActive(false);
				LB_GeneralName_Intro[i].gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_HIGH;
			}
			controlName = string.Format("Label_GenSubName_Intro_{0}", i);
			LB_GeneralSubName_Intro[i] = dataBindContext.Get<UILabel>(controlName);
			if (LB_GeneralSubName_Intro[i] != null)
			{
				LB_GeneralSubName_Intro[i].overflowMethod = UILabel.Overflow.ResizeHeight;
				LB_GeneralSubName_Intro[i].transform.parent = labelPanel.transform;
				LB_GeneralSubName_Intro[i].gameObject.SetActive(false);
				LB_GeneralSubName_Intro[i].gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_HIGH;
			}
			m_NPCTalk_BG = GetControl<UISprite>("NPCTalk_BG");
			m_NPCTalk_BG.transform.parent = labelPanel.transform;
			m_NPCTalk_BG.gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_HIGH;
		}
		BT_Skip = dataBindContext.Get<UITextButton>("Button_Skip");
		if (BT_Skip != null)
		{
			// Skip closes the form at once, which runs OnClose and so releases BGM and fires the
			// end callbacks without playing the remaining steps.
			BT_Skip.Click = delegate(UITextButton obj)
			{
				Close();
			};
		}
		BT_Skip = dataBindContext.Get<UITextButton>("Button_Next");
		if (BT_Skip != null)
		{
			// Next does nothing unless a text direction has registered clickNext.
			BT_Skip.Click = OnClickNext;
		}
		DT_Next = dataBindContext.Get<UISprite>("DT_Next");
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		// The layer is set again on every show so the dialogue label stays on EFFECT_HIGH.
		FL_Dialogue.gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_HIGH;
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
		// Release order matters: BGM and directions are released first, so shake positions and
		// font size are restored before onEndDirection runs.
		for (int i = 0; i < bgmIDs.Count; i++)
		{
			NrTSingleton<BGM_Register>.Instance.ReleaseBGM(bgmIDs[i]);
		}
		ReleaseDirections();
		if (onEndDirection != null)
		{
			onEndDirection();
		}
		if (offAmbientOnStart)
		{
			NrTSingleton<SeasonManager>.Instance.RestartAmbientSound();
		}
		// Reports the scene end with the first step id, not the last one played.
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.DIALOGUE_DLG, "END", directingFirstMainUnique);
	}

	public override void OnRefresh()
	{
	}

	/// <summary>
	/// Gives the background renderer the direction shader so the _Alpha, _White and _Grayscale
	/// values set by directions can take effect; BackgroundImageChange calls it again after
	/// swapping the texture.
	/// </summary>
	private void SetBGShader()
	{
		if (DT_BGimg != null)
		{
			MeshRenderer meshRenderer = DT_BGimg.GetComponent<MeshRenderer>();
			if (meshRenderer != null)
			{
				meshRenderer.material.shader = Shader.Find("TKMobile/TKUI_Direction");
			}
		}
	}

	/// <summary>
	/// Clears any running group and stores the start step; nothing loads until the next Update,
	/// because initDone makes the first SetNextDirections use this id directly.
	/// </summary>
	public void StartDirection(int _directingMainUnique)
	{
		ReleaseDirections();
		directingMainUnique = _directingMainUnique;
		directingFirstMainUnique = _directingMainUnique;
	}

	/// <summary>
	/// Shows and loads the full portrait of a character kind into a slot, then resets it to fully
	/// opaque, not whitened and in colour; out-of-range slots and kinds of zero or less are
	/// ignored.
	/// </summary>
	private void SetGeneralPortrait(int index, int generalKind)
	{
		if (index < 0 || index > GENERAL_NUM - 1 || generalKind <= 0)
		{
			return;
		}
		if (DT_GeneralPortrait[index] == null)
		{
			return;
		}
		DT_GeneralPortrait[index].gameObject.SetActive(true);
		NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait(container.formId, container.createId, ref DT_GeneralPortrait[index], generalKind, eCHAR_IMG_TYPE.FULL, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, true, new SpineObjectImporter.SpineOption(), "TKMobile/TKUI_Direction");
		SetGeneralShaderFloat(index, 1f, "_Alpha");
		SetGeneralShaderFloat(index, 0f, "_White");
		SetGeneralShaderFloat(index, 0f, "_Grayscale");
	}

	/// <summary>
	/// Hides a slot's portrait; the kind is ignored, so an OUT direction hides every slot whatever
	/// its parameters hold.
	/// </summary>
	private void RemoveGeneralPortrait(int index, int generalKind)
	{
		if (index < 0 || index > GENERAL_NUM - 1)
		{
			return;
		}
		if (DT_GeneralPortrait[index] == null)
		{
			return;
		}
		DT_GeneralPortrait[index].gameObject.SetActive(false);
	}

	/// <summary>
	/// Applying a value also makes the portrait active, so a fade on a hidden slot shows it.
	/// </summary>
	private void SetGeneralShaderFloat(int index, float value, string propertyName)
	{
		if (index < 0 || index > GENERAL_NUM - 1)
		{
			return;
		}
		if (DT_GeneralPortrait[index] == null)
		{
			return;
		}
		DT_GeneralPortrait[index].gameObject.SetActive(true);
		SetShaderFloat(DT_GeneralPortrait[index].gameObject, value, propertyName);
	}

	/// <summary>
	/// Like SetGeneralShaderFloat, this makes the background active before setting the value.
	/// </summary>
	private void SetBGShaderFloat(float value, string propertyName)
	{
		if (DT_BGimg == null)
		{
			return;
		}
		DT_BGimg.gameObject.SetActive(true);
		SetShaderFloat(DT_BGimg.gameObject, value, propertyName);
	}

	/// <summary>
	/// Negative values are skipped. Every MeshRenderer under the target, including nested ones,
	/// receives the value through a property block, but only if its material declares the property.
	/// </summary>
	private void SetShaderFloat(GameObject targetObject, float value, string propertyName)
	{
		if (targetObject == null || value < 0f)
		{
			return;
		}
		MeshRenderer[] renderers = targetObject.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in renderers)
		{
			if (meshRenderer == null || meshRenderer.material == null)
			{
				continue;
			}
			if (!meshRenderer.material.HasProperty(propertyName))
			{
				continue;
			}
			MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
			materialPropertyBlock.SetFloat(propertyName, value);
			meshRenderer.SetPropertyBlock(materialPropertyBlock);
		}
	}

	/// <summary>
	/// The index is not range-checked here; callers pass slots 0 to GENERAL_NUM - 1.
	/// </summary>
	private void ShakePortraitGameObject(int index, Vector3 amount, float time)
	{
		if (DT_GeneralPortrait[index] == null)
		{
			return;
		}
		Shake(DT_GeneralPortrait[index].gameObject, amount, time);
	}

	private void ShakeBG(Vector3 amount, float time)
	{
		if (DT_BGimg == null)
		{
			return;
		}
		Shake(DT_BGimg.gameObject, amount, time);
	}

	private void ShakeLabel(Vector3 amount, float time)
	{
		if (FL_Dialogue == null)
		{
			return;
		}
		Shake(FL_Dialogue.gameObject, amount, time);
	}

	/// <summary>
	/// Any LeanTween motion on an active portrait is cancelled before the iTween shake starts, even
	/// when the target is the background or the label.
	/// </summary>
	private void Shake(GameObject targetObject, Vector3 amount, float time)
	{
		if (targetObject == null)
		{
			return;
		}
		// Example: a 2-second shake sets shakeTime to 2.1, which Update lowers by each frame's
		// delta time.
		shakeTime = time + 0.1f;
		for (int i = 0; i < GENERAL_NUM; i++)
		{
			if (DT_GeneralPortrait[i] != null && DT_GeneralPortrait[i].gameObject.activeSelf && LeanTween.isTweening(DT_GeneralPortrait[i].gameObject))
			{
				LeanTween.cancel(DT_GeneralPortrait[i].gameObject);
			}
		}
		iTween.ShakePosition(targetObject, amount, time);
	}

	/// <summary>
	/// Direction_SHAKE stores these transforms and their positions so Release can put the objects
	/// back.
	/// </summary>
	private Transform GetPortraitTransform(int index)
	{
		if (DT_GeneralPortrait[index] == null)
		{
			return null;
		}
		return DT_GeneralPortrait[index].gameObject.transform;
	}

	private Transform GetBGTransform()
	{
		if (DT_BGimg == null)
		{
			return null;
		}
		return DT_BGimg.gameObject.transform;
	}

	/// <summary>
	/// Keys that are null, empty or "0" leave the background unchanged.
	/// </summary>
	private void BackgroundImageChange(string imgKey, float fadeDuration = 0f)
	{
		if (DT_BGimg == null || string.IsNullOrEmpty(imgKey) || imgKey.Equals("0"))
		{
			return;
		}
		// The parameter is replaced by 1, so every change fades in over one second whatever the
		// caller passes.
		fadeDuration = 1f;
		if (fadeDuration > 0f)
		{
			// The coroutine is started before the texture is swapped; it tints the image from
			// black up to white.
			StartCoroutine(FadeInTexture(fadeDuration));
		}
		DT_BGimg.mainTexture = GetBGImg(imgKey);
		SetBGShader();
	}

	private IEnumerator FadeInTexture(float duration)
	{
		float currentTime = 0f;
		// Example: with a duration of 1, after 0.5 seconds the tint is halfway between black and
		// white, a mid grey; the loop stops once the accumulated time reaches the duration.
		while (currentTime < duration)
		{
			DT_BGimg.color = Color.Lerp(Color.black, Color.white, currentTime / duration);
			yield return new WaitForSeconds(Time.deltaTime);
			currentTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Builds a bundle path from the key and a platform suffix: for key "bg01" on Android the path
	/// is "bundle/ui_image/bg01_mobile_and.assetbundle"; on platforms that are neither Android nor
	/// iPhone the suffix is empty.
	/// </summary>
	public Texture2D GetBGImg(string imgKey)
	{
		if (string.IsNullOrEmpty(imgKey))
		{
			return null;
		}
		string path = string.Empty;
		string suffix = string.Empty;
		if (TsPlatform.IsAndroid)
		{
			suffix = "_mobile_and.assetbundle";
		}
		else if (TsPlatform.IsIPhone)
		{
			suffix = "_mobile_ios.assetbundle";
		}
		path = string.Format("bundle/ui_image/{0}{1}", imgKey, suffix);
		return TsPlatform.Operator.GetTextureAtFile(path);
	}

	private void SetDialogueText(string text)
	{
		if (FL_Dialogue != null)
		{
			FL_Dialogue.text = text;
		}
	}

	/// <summary>
	/// The size is applied to every UnityForms.Label below the dialogue label, with the float
	/// truncated to an int.
	/// </summary>
	private void SetDialogueFontSize(float size)
	{
		if (FL_Dialogue != null)
		{
			UnityForms.Label[] labels = FL_Dialogue.GetComponentsInChildren<UnityForms.Label>();
			for (int i = 0; i < labels.Length; i++)
			{
				labels[i].SetFontSize((int)size);
			}
		}
	}

	private void RevertDialogueFontSize()
	{
		if (FL_Dialogue != null)
		{
			UnityForms.Label[] labels = FL_Dialogue.GetComponentsInChildren<UnityForms.Label>();
			for (int i = 0; i < labels.Length; i++)
			{
				labels[i].SetFontSize((int)dialogueOrigFonsSize);
			}
		}
	}

	/// <summary>
	/// Routes to the intro or the normal set of name controls for the slot; the index is not
	/// range-checked.
	/// </summary>
	private void SetGeneralName(int index, string name, string subName, bool isIntroType)
	{
		if (isIntroType)
		{
			SetGeneralNameIntro(index, name, subName);
		}
		else
		{
			SetGeneralNameNormal(index, name, subName);
		}
	}

	/// <summary>
	/// An empty or null name hides its label, so a slot with no character shows no name.
	/// </summary>
	private void SetGeneralNameNormal(int index, string name, string subName)
	{
		if (LB_GeneralName[index] != null)
		{
			LB_GeneralName[index].text = name;
			if (string.IsNullOrEmpty(name))
			{
				LB_GeneralName[index].gameObject.SetActive(false);
			}
			else
			{
				LB_GeneralName[index].gameObject.SetActive(true);
			}
		}
		if (LB_GeneralSubName[index] != null)
		{
			LB_GeneralSubName[index].text = subName;
			if (string.IsNullOrEmpty(subName))
			{
				LB_GeneralSubName[index].gameObject.SetActive(false);
			}
			else
			{
				LB_GeneralSubName[index].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// The name background follows the main name only: it is shown when a name exists even if the
	/// sub name is empty.
	/// </summary>
	private void SetGeneralNameIntro(int index, string name, string subName)
	{
		if (LB_GeneralName_Intro[index] != null)
		{
			LB_GeneralName_Intro[index].text = name;
			if (string.IsNullOrEmpty(name))
			{
				LB_GeneralName_Intro[index].gameObject.SetActive(false);
			}
			else
			{
				LB_GeneralName_Intro[index].gameObject.SetActive(true);
			}
		}
		if (LB_GeneralSubName_Intro[index] != null)
		{
			LB_GeneralSubName_Intro[index].text = subName;
			if (string.IsNullOrEmpty(subName))
			{
				LB_GeneralSubName_Intro[index].gameObject.SetActive(false);
			}
			else
			{
				LB_GeneralSubName_Intro[index].gameObject.SetActive(true);
			}
		}
		if (DT_NameBG_Intro[index] != null)
		{
			if (string.IsNullOrEmpty(name))
			{
				DT_NameBG_Intro[index].gameObject.SetActive(false);
			}
			else
			{
				DT_NameBG_Intro[index].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Hides the intro name set for all slots; text directions call it before setting names and
	/// again when Next is clicked, so an intro name lasts only while its text is shown.
	/// </summary>
	private void SetIntoTypeInvisible()
	{
		for (int i = 0; i < GENERAL_NUM; i++)
		{
			if (LB_GeneralName_Intro[i] != null)
			{
				LB_GeneralName_Intro[i].gameObject.SetActive(false);
			}
			if (LB_GeneralSubName_Intro[i] != null)
			{
				LB_GeneralSubName_Intro[i].gameObject.SetActive(false);
			}
			if (DT_NameBG_Intro[i] != null)
			{
				DT_NameBG_Intro[i].gameObject.SetActive(false);
			}
		}
	}

	public void OnClickNext(UITextButton obj)
	{
		if (clickNext != null)
		{
			clickNext();
		}
	}

	/// <summary>
	/// Each direction is ticked every frame; the group is finished only when all of them return
	/// false. On the first frame the list is empty, so SetNextDirections runs at once and loads the
	/// step from StartDirection.
	/// </summary>
	public void Update()
	{
		bool anyContinue = false;
		if (currentDirections != null)
		{
			for (int i = 0; i < currentDirections.Count; i++)
			{
				// updateContinue keeps only the last direction's result; anyContinue is what
				// decides whether the group goes on.
				updateContinue = currentDirections[i].Update();
				if (updateContinue)
				{
					anyContinue = true;
				}
			}
			if (!anyContinue)
			{
				SetNextDirections();
			}
		}
		// Closes when no step could be loaded (list set to null) or the loaded list is empty.
		if (currentDirections == null || currentDirections.Count <= 0)
		{
			Close();
		}
		if (shakeTime > 0f)
		{
			shakeTime -= Time.deltaTime;
		}
	}

	/// <summary>
	/// The old group is released before the next is built, so shakes are stopped and font sizes
	/// restored before new effects apply.
	/// </summary>
	private void SetNextDirections()
	{
		ReleaseDirections();
		long nextMainUnique = -1L;
		if (!initDone)
		{
			nextMainUnique = directingMainUnique;
			initDone = true;
		}
		else
		{
			// After the first step, StoryModeManager supplies the id that follows the current one;
			// the id is only advanced when that step yields directions.
			nextMainUnique = NrTSingleton<StoryModeManager>.Instance.GetNextDirectionMainUnique(directingMainUnique);
		}
		if (SetDirectionsToUpdate(nextMainUnique))
		{
			directingMainUnique = nextMainUnique;
		}
		else
		{
			currentDirections = null;
		}
	}

	/// <summary>
	/// Each direction undoes its own effects in Release; the list is then emptied but kept for
	/// reuse.
	/// </summary>
	private void ReleaseDirections()
	{
		if (currentDirections == null)
		{
			return;
		}
		for (int i = 0; i < currentDirections.Count; i++)
		{
			currentDirections[i].Release();
		}
		currentDirections.Clear();
	}

	/// <summary>
	/// A negative id means there is no further step. Directions for orders 0 to directionNum - 1
	/// are built in order, and unknown types are skipped; false is returned when none were built.
	/// </summary>
	private bool SetDirectionsToUpdate(long _directionMainUnique)
	{
		if (_directionMainUnique < 0L)
		{
			return false;
		}
		long directionUnique = NrTSingleton<StoryModeManager>.Instance.GetDirectionUnique(_directionMainUnique);
		int directionNum = NrTSingleton<StoryModeManager>.Instance.GetDirectionNum(directionUnique);
		for (int i = 0; i < directionNum; i++)
		{
			Direction direction = GetDirectionFactory(directionUnique, i);
			if (direction != null)
			{
				currentDirections.Add(direction);
			}
		}
		if (currentDirections.Count == 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Maps the stored type number to a direction class and runs Excute at once, so each effect
	/// starts as soon as its group is loaded; unknown types return null.
	/// </summary>
	private Direction GetDirectionFactory(long directionUnique, int order)
	{
		eDirectionType directionType = (eDirectionType)NrTSingleton<StoryModeManager>.Instance.GetDirectionType(directionUnique, order);
		Direction direction = null;
		switch (directionType)
		{
		case eDirectionType.IN:
			direction = new Direction_INOUT();
			break;
		case eDirectionType.OUT:
			direction = new Direction_INOUT();
			break;
		case eDirectionType.FADE_IN:
			direction = new Direction_SHADERUPDATE();
			break;
		case eDirectionType.FADE_OUT:
			direction = new Direction_SHADERUPDATE();
			break;
		case eDirectionType.WHITE_IN:
			direction = new Direction_SHADERUPDATE();
			break;
		case eDirectionType.WHITE_OUT:
			direction = new Direction_SHADERUPDATE();
			break;
		case eDirectionType.GRAY_IN:
			direction = new Direction_GRAY();
			break;
		case eDirectionType.GRAY_OUT:
			direction = new Direction_GRAY();
			break;
		case eDirectionType.SHAKE:
			direction = new Direction_SHAKE();
			break;
		case eDirectionType.SOUND:
			direction = new Direction_SIMPLE_EFFECT();
			break;
		case eDirectionType.FONT_SIZE_CHANGE:
			direction = new Direction_FONT_SIZE();
			break;
		case eDirectionType.BACKGROUND_CHANGE:
			direction = new Direction_SIMPLE_EFFECT();
			break;
		case eDirectionType.TEXT:
			direction = new Direction_TEXT();
			break;
		case eDirectionType.MOVIE:
			direction = new Direction_MOVIE();
			break;
		case eDirectionType.BGM:
			direction = new Direction_BGM();
			break;
		default:
			return null;
		}
		// Logs the direction type and the chosen class each time one is built.
		Debug.Log(string.Format("평정 이벤트 전환({0}): {1}", directionType, direction));
		if (direction != null)
		{
			direction.Excute(this, directionUnique, order);
		}
		return direction;
	}

	/// <summary>
	/// Base of all directions. Excute reads the common parameters; Update runs the registered
	/// per-frame functions and reports whether the direction is still running. Parameter 0 is the
	/// target type and parameter 1 the time limit in seconds.
	/// </summary>
	private class Direction
	{
		protected delegate bool UpdateFunc();

		/// <summary>
		/// Read from parameter 0: GENERAL acts on portraits only, GENERAL_N_BG also on the
		/// background.
		/// </summary>
		protected enum eTargetType
		{
			GENERAL = 1,
			GENERAL_N_BG,
			LABEL
		}

		protected DialogueDLG.eDirectionType type = DialogueDLG.eDirectionType.FADE_IN;

		protected DialogueDLG.Direction.eTargetType targetType = DialogueDLG.Direction.eTargetType.GENERAL;

		/// <summary>
		/// Per-frame functions; a direction with none finishes on its first Update.
		/// </summary>
		protected List<UpdateFunc> updateFuncs = new List<UpdateFunc>();

		protected DialogueDLG dlg;

		protected long directionUnique;

		protected int order;

		/// <summary>
		/// Fraction of the time limit elapsed, from 0 to 1, refreshed by Update_TimeCheck.
		/// </summary>
		protected float timeRate;

		/// <summary>
		/// Time limit in DateTime ticks of 100 nanoseconds.
		/// </summary>
		private long timeTick;

		private long startTick;

		private long endTick;

		private float timeLimit;

		/// <summary>
		/// Set when setup fails; Update then returns false so the direction never holds up its
		/// group.
		/// </summary>
		protected bool invalidDirection;

		public Direction()
		{
		}

		public virtual void Excute(DialogueDLG _dlg, long _directionUnique, int _order)
		{
			// A null form or an id and order StoryModeManager rejects marks the direction invalid
			// and skips the rest of setup.
			if (_dlg == null || !NrTSingleton<StoryModeManager>.Instance.IsValidDirectionUnique(_directionUnique, _order))
			{
				invalidDirection = true;
				return;
			}
			dlg = _dlg;
			directionUnique = _directionUnique;
			order = _order;
			type = (DialogueDLG.eDirectionType)NrTSingleton<StoryModeManager>.Instance.GetDirectionType(directionUnique, order);
			targetType = (DialogueDLG.Direction.eTargetType)NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<int>(directionUnique, order, 0);
			timeLimit = GetTimeLimit();
			// Only a positive limit adds the time check. Example: a limit of 2 seconds gives
			// timeTick = 1E+07 * 2 = 20,000,000 ticks, and endTick is that many ticks after now.
			if (timeLimit > 0f)
			{
				startTick = DateTime.Now.Ticks;
				timeTick = (long)(1E+07f * timeLimit);
				endTick = startTick + timeTick;
				// The time check is added before any subclass function, so it sits at index 0.
				updateFuncs.Add(Update_TimeCheck);
			}
		}

		public bool Update()
		{
			if (invalidDirection)
			{
				return false;
			}
			if (updateFuncs.Count == 0)
			{
				return false;
			}
			bool stillRunning = true;
			// Functions run in reverse order, so subclass functions see the timeRate from the
			// previous frame; any function returning false marks the direction as finished.
			for (int i = updateFuncs.Count - 1; i >= 0; i--)
			{
				bool funcRunning = updateFuncs[i]();
				if (!funcRunning)
				{
					stillRunning = funcRunning;
				}
			}
			// When a timed direction finishes, every function runs once more in forward order: the
			// time check first refreshes timeRate, then the others apply their final values.
			if (IsTimeLimitType() && !stillRunning)
			{
				foreach (UpdateFunc updateFunc in updateFuncs)
				{
					updateFunc();
				}
			}
			return stillRunning;
		}

		/// <summary>
		/// Subclasses override this to drop the time check; Direction_TEXT returns 0 so only a
		/// click ends it.
		/// </summary>
		protected virtual float GetTimeLimit()
		{
			return NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<float>(directionUnique, order, 1);
		}

		public virtual void Release()
		{
		}

		/// <summary>
		/// Example: one second into a two-second limit, elapsed is 10,000,000 ticks and timeRate is
		/// 0.5; the clamp keeps it at 1 once the limit has passed.
		/// </summary>
		private bool Update_TimeCheck()
		{
			long elapsedTicks = DateTime.Now.Ticks - startTick;
			timeRate = Mathf.Clamp01((float)elapsedTicks / (float)timeTick);
			if (Plugin_Common.Is_End_Time(endTick))
			{
				return false;
			}
			return true;
		}

		private bool IsTimeLimitType()
		{
			return timeLimit > 0f;
		}

		/// <summary>
		/// Splits a key such as "a#b#c" into domain "a", category "b" and key "c"; any key without
		/// exactly three parts leaves all three empty.
		/// </summary>
		protected void SplitAudioKey(string fullKeyFormat, out string domain, out string category, out string key)
		{
			domain = string.Empty;
			category = string.Empty;
			key = string.Empty;
			if (string.IsNullOrEmpty(fullKeyFormat))
			{
				return;
			}
			string[] keyParts = fullKeyFormat.Split('#');
			if (keyParts.Length == 3)
			{
				domain = keyParts[0];
				category = keyParts[1];
				key = keyParts[2];
			}
		}
	}

	/// <summary>
	/// Shows (IN) or hides (OUT) portraits in one step, using parameters 2 to 4 as the kinds for
	/// the three slots.
	/// </summary>
	private class Direction_INOUT : Direction
	{
		private delegate void TYPE_INOUT(int index, int value);

		private TYPE_INOUT callFunc;

		public Direction_INOUT()
		{
		}

		public override void Excute(DialogueDLG _dlg, long _directionUnique, int _order)
		{
			base.Excute(_dlg, _directionUnique, _order);
			switch (type)
			{
			case eDirectionType.IN:
				callFunc = _dlg.SetGeneralPortrait;
				break;
			case eDirectionType.OUT:
				callFunc = _dlg.RemoveGeneralPortrait;
				break;
			}
			// Any type other than IN or OUT, including one left unset by a failed base setup,
			// leaves no handler and marks the direction invalid.
			if (callFunc == null)
			{
				invalidDirection = true;
				return;
			}
			for (int i = 0; i < GENERAL_NUM; i++)
			{
				int generalKind = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<int>(directionUnique, order, i + 2);
				callFunc(i, generalKind);
			}
		}
	}

	/// <summary>
	/// Fades the _Alpha or _White shader value of portraits, and of the background for
	/// GENERAL_N_BG, over the time limit.
	/// </summary>
	private class Direction_SHADERUPDATE : Direction
	{
		private string propertyName = string.Empty;

		private List<short> targetIndexes;

		public Direction_SHADERUPDATE()
		{
			targetIndexes = new List<short>();
		}

		public override void Excute(DialogueDLG _dlg, long _directionUnique, int _order)
		{
			base.Excute(_dlg, _directionUnique, _order);
			// ValueUpdate is added after the time check, so in a timed fade it runs first each
			// frame.
			updateFuncs.Add(ValueUpdate);
			float startValue = 0f;
			switch (type)
			{
			case eDirectionType.FADE_IN:
				propertyName = "_Alpha";
				startValue = 0f;
				break;
			case eDirectionType.FADE_OUT:
				propertyName = "_Alpha";
				startValue = 1f;
				break;
			case eDirectionType.WHITE_IN:
				propertyName = "_White";
				startValue = 0f;
				break;
			case eDirectionType.WHITE_OUT:
				propertyName = "_White";
				startValue = 1f;
				break;
			}
			if (string.IsNullOrEmpty(propertyName))
			{
				invalidDirection = true;
				return;
			}
			// FADE_IN and WHITE_OUT on GENERAL_N_BG first load the background from parameter 5,
			// then set its start value.
			if (targetType == DialogueDLG.Direction.eTargetType.GENERAL_N_BG && (type == eDirectionType.FADE_IN || type == eDirectionType.WHITE_OUT))
			{
				string bgImageKey = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<string>(directionUnique, order, 5);
				dlg.BackgroundImageChange(bgImageKey);
				dlg.SetBGShaderFloat(startValue, propertyName);
			}
			// Only slots with a kind above zero are faded and remembered in targetIndexes.
			for (short generalIdx = 0; generalIdx < GENERAL_NUM; generalIdx = (short)(generalIdx + 1))
			{
				int generalKind = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<int>(directionUnique, order, generalIdx + 2);
				if (generalKind > 0)
				{
					targetIndexes.Add(generalIdx);
					// FADE_IN and WHITE_OUT reload the portrait first, which resets its shader
					// values before the start value is applied.
					if (type == eDirectionType.FADE_IN || type == eDirectionType.WHITE_OUT)
					{
						dlg.SetGeneralPortrait(generalIdx, generalKind);
					}
					dlg.SetGeneralShaderFloat(generalIdx, startValue, propertyName);
				}
			}
		}

		/// <summary>
		/// Computes the value from timeRate, set to 1 when untimed so the end value applies at
		/// once. Example: FADE_OUT at timeRate 0.25 gives 0.75; WHITE_IN at 0.5 gives 0.3, since
		/// white values never exceed 0.6.
		/// </summary>
		private bool ValueUpdate()
		{
			bool timed = GetTimeLimit() > 0f;
			if (!timed)
			{
				timeRate = 1f;
			}
			float shaderValue = 0f;
			switch (type)
			{
			case eDirectionType.FADE_IN:
				shaderValue = Mathf.Clamp(1f * timeRate, 0f, 1f);
				break;
			case eDirectionType.FADE_OUT:
				shaderValue = Mathf.Clamp(1f - 1f * timeRate, 0f, 1f);
				break;
			case eDirectionType.WHITE_IN:
				shaderValue = Mathf.Clamp(0.6f * timeRate, 0f, 0.6f);
				break;
			case eDirectionType.WHITE_OUT:
				shaderValue = Mathf.Clamp(0.6f - 0.6f * timeRate, 0f, 0.6f);
				break;
			}
			for (int i = 0; i < targetIndexes.Count; i++)
			{
				dlg.SetGeneralShaderFloat(targetIndexes[i], shaderValue, propertyName);
			}
			if (targetType == DialogueDLG.Direction.eTargetType.GENERAL_N_BG)
			{
				dlg.SetBGShaderFloat(shaderValue, propertyName);
			}
			// A timed fade returns true so that only the time check decides when the fade ends.
			// Without a time limit the fade ends on its first frame.
			return timed;
		}
	}

	/// <summary>
	/// Sets grayscale on (GRAY_IN) or off (GRAY_OUT) in one step for the listed portraits, and for
	/// the background when the target is GENERAL_N_BG.
	/// </summary>
	private class Direction_GRAY : Direction
	{
		public Direction_GRAY()
		{
		}

		public override void Excute(DialogueDLG _dlg, long _directionUnique, int _order)
		{
			base.Excute(_dlg, _directionUnique, _order);
			float grayValue = 0f;
			switch (type)
			{
			case eDirectionType.GRAY_IN:
				grayValue = 1f;
				break;
			case eDirectionType.GRAY_OUT:
				grayValue = 0f;
				break;
			}
			string grayProperty = "_Grayscale";
			if (targetType == DialogueDLG.Direction.eTargetType.GENERAL_N_BG)
			{
				dlg.SetBGShaderFloat(grayValue, grayProperty);
			}
			for (short generalIdx = 0; generalIdx < GENERAL_NUM; generalIdx = (short)(generalIdx + 1))
			{
				int generalKind = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<int>(directionUnique, order, generalIdx + 2);
				if (generalKind > 0)
				{
					// The portrait is reloaded first, which resets grayscale to 0, then the new
					// value is applied.
					dlg.SetGeneralPortrait(generalIdx, generalKind);
					dlg.SetGeneralShaderFloat(generalIdx, grayValue, grayProperty);
				}
			}
		}
	}

	/// <summary>
	/// Shakes the listed portraits, the dialogue label and, for GENERAL_N_BG, the background, and
	/// plays a shake sound; Release stops the shakes and puts the recorded objects back.
	/// </summary>
	private class Direction_SHAKE : Direction
	{
		private List<Transform> targetTransforms;

		private List<Vector3> targetOrigPositions;

		public Direction_SHAKE()
		{
			targetTransforms = new List<Transform>();
			targetOrigPositions = new List<Vector3>();
		}

		public override void Excute(DialogueDLG _dlg, long _directionUnique, int _order)
		{
			base.Excute(_dlg, _directionUnique, _order);
			float shakeDuration = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<float>(directionUnique, order, 1);
			float shakeScale = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<float>(directionUnique, order, 5);
			// The shake amount is parameter 5 scaled by 0.1 on x and y only: a scale of 5 gives
			// (0.5, 0.5, 0).
			Vector3 shakeAmount = new Vector3(1f, 1f, 0f) * shakeScale;
			shakeAmount *= 0.1f;
			if (targetType == DialogueDLG.Direction.eTargetType.GENERAL_N_BG)
			{
				dlg.ShakeBG(shakeAmount, shakeDuration);
				Transform bGTransform = dlg.GetBGTransform();
				if (bGTransform != null)
				{
					targetTransforms.Add(bGTransform);
					targetOrigPositions.Add(bGTransform.position);
				}
			}
			for (short generalIdx = 0; generalIdx < GENERAL_NUM; generalIdx = (short)(generalIdx + 1))
			{
				int generalKind = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<int>(directionUnique, order, generalIdx + 2);
				if (generalKind <= 0)
				{
					continue;
				}
				dlg.ShakePortraitGameObject(generalIdx, shakeAmount, shakeDuration);
				Transform portraitTransform = dlg.GetPortraitTransform(generalIdx);
				// Only objects whose transform was found are recorded, so Release touches only
				// those.
				if (!(portraitTransform == null))
				{
					targetTransforms.Add(portraitTransform);
					targetOrigPositions.Add(portraitTransform.position);
				}
			}
			dlg.ShakeLabel(shakeAmount, shakeDuration);
			GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "UI_SFX", "DIRECTION", "QUEST-SHAKE");
		}

		public override void Release()
		{
			base.Release();
			// The dialogue label is not recorded, so Release stops and restores only the
			// background and portraits.
			for (int i = 0; i < targetTransforms.Count; i++)
			{
				iTween.Stop(targetTransforms[i].gameObject);
				targetTransforms[i].position = targetOrigPositions[i];
			}
		}
	}

	/// <summary>
	/// Shows a line of text with the speakers' names and keeps its group running until Next is
	/// clicked.
	/// </summary>
	private class Direction_TEXT : Direction
	{

		private bool waitClick = true;

		public Direction_TEXT()
		{
		}

		public override void Excute(DialogueDLG _dlg, long _directionUnique, int _order)
		{
			base.Excute(_dlg, _directionUnique, _order);
			// Registers with the form so the Next button reaches this direction; a later text
			// direction replaces the handler.
			dlg.clickNext = OnClickNext;
			updateFuncs.Add(UpdateWait);
			// Parameter 0 equal to 2 selects the intro name controls; parameter 1 is a text key
			// resolved through TableText.
			bool isIntroType = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<int>(directionUnique, order, 0) == 2;
			string dialogText = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<string>(directionUnique, order, 1);
			string dialogTextReplaced = NrTSingleton<TableText>.Instance.GetTextByInterface(dialogText);
			dlg.SetDialogueText(dialogTextReplaced);
			dlg.SetIntoTypeInvisible();
			// Every slot is set: slots with a kind above zero get that character's name and sub
			// name, the rest get empty strings, which hide their labels.
			for (short generalIdx = 0; generalIdx < GENERAL_NUM; generalIdx = (short)(generalIdx + 1))
			{
				int generalKind = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<int>(directionUnique, order, generalIdx + 2);
				if (generalKind > 0)
				{
					string generalName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(generalKind);
					string genenralSubName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Sub_Name(generalKind);
					dlg.SetGeneralName(generalIdx, generalName, genenralSubName, isIntroType);
				}
				else
				{
					dlg.SetGeneralName(generalIdx, string.Empty, string.Empty, isIntroType);
				}
			}
		}

		private bool UpdateWait()
		{
			return waitClick;
		}

		/// <summary>
		/// Plays a click sound, unregisters itself so later clicks do not reach this direction, and
		/// lets UpdateWait return false on the next frame.
		/// </summary>
		private void OnClickNext()
		{
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "QUEST_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			dlg.clickNext -= OnClickNext;
			waitClick = false;
			dlg.SetIntoTypeInvisible();
		}

		protected override float GetTimeLimit()
		{
			return 0f;
		}
	}

	/// <summary>
	/// Plays a sound or swaps the background once, both keyed by parameter 5; it has no per-frame
	/// work unless a time limit is set.
	/// </summary>
	private class Direction_SIMPLE_EFFECT : Direction
	{
		public Direction_SIMPLE_EFFECT()
		{
		}

		public override void Excute(DialogueDLG _dlg, long _directionUnique, int _order)
		{
			base.Excute(_dlg, _directionUnique, _order);
			switch (type)
			{
			case eDirectionType.SOUND:
			{
				string audioKey = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<string>(directionUnique, order, 5);
				string domain;
				string category;
				string key;
				SplitAudioKey(audioKey, out domain, out category, out key);
				GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", domain, category, key);
				break;
			}
			case eDirectionType.BACKGROUND_CHANGE:
			{
				string bgImageKey = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<string>(directionUnique, order, 5);
				dlg.BackgroundImageChange(bgImageKey);
				break;
			}
			}
		}
	}

	/// <summary>
	/// Sets the dialogue font size from parameter 2; the size is reverted on Release only when a
	/// time limit was set, so an untimed change lasts into later steps.
	/// </summary>
	private class Direction_FONT_SIZE : Direction
	{
		public Direction_FONT_SIZE()
		{
		}

		public override void Excute(DialogueDLG _dlg, long _directionUnique, int _order)
		{
			base.Excute(_dlg, _directionUnique, _order);
			int fontSize = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<int>(directionUnique, order, 2);
			dlg.SetDialogueFontSize(fontSize);
		}

		public override void Release()
		{
			base.Release();
			float limitTime = GetTimeLimit();
			if (limitTime > 0f)
			{
				dlg.RevertDialogueFontSize();
			}
		}
	}

	/// <summary>
	/// Plays a dialogue movie from parameter 5 and holds its group until the movie ends or is
	/// skipped.
	/// </summary>
	private class Direction_MOVIE : Direction
	{
		private bool isPlaying;

		private NmMainFrameWork mainFramework;

		private UIBox BOX_BG;

		private DialogueDLG dlgParent;

		public Direction_MOVIE()
		{
		}

		public override void Excute(DialogueDLG _dlg, long _directionUnique, int _order)
		{
			base.Excute(_dlg, _directionUnique, _order);
			GameObject mainFrameworkObject = GameObject.Find("MainFramework");
			// If the main framework object or its component is missing, setup stops before the
			// movie state check is added, so the direction holds nothing up.
			if (mainFrameworkObject == null)
			{
				return;
			}
			mainFramework = mainFrameworkObject.GetComponent<NmMainFrameWork>();
			if (mainFramework == null)
			{
				return;
			}
			// Without Wi-Fi, a message box lets the player choose between ActiveMovie and
			// PassMovie; on Wi-Fi the movie starts at once.
			if (!TsPlatform.Operator.IsWifiConnect())
			{
				MsgBoxUI.Create(ActiveMovie, null, PassMovie, null, NrTSingleton<TableTextBeforePatch>.Instance.GetText("23"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("9"));
			}
			else
			{
				ActiveMovie(null, null);
			}
			dlgParent = _dlg;
			isPlaying = true;
			updateFuncs.Add(UpdateMovieState);
		}

		private bool UpdateMovieState()
		{
			return isPlaying;
		}

		/// <summary>
		/// Clears the playing flag, so UpdateMovieState lets the group finish, and unsubscribes
		/// from the end event.
		/// </summary>
		public void OnMovieEnd()
		{
			isPlaying = false;
			mainFramework.onMovieEnd -= OnMovieEnd;
			if (BOX_BG != null)
			{
				UnityEngine.Object.Destroy(BOX_BG.gameObject);
			}
		}

		public void ActiveMovie(MsgBoxUI a_cthis, object a_oObject)
		{
			mainFramework.onMovieEnd += OnMovieEnd;
			string movieName = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<string>(directionUnique, order, 5);
			// The URL is the configured movie address, then "/dialouge/", the name and ".mp4".
			string movieUrl = TKConfig.I.MovieAddress + "/dialouge/" + movieName + ".mp4";
			// The movie plays at the BGM volume, or silent when BGM is muted.
			float bgmVolume = 0f;
			if (TsAudio.IsMuteAudio(EAudioType.BGM))
				bgmVolume = 0f;
			else
				bgmVolume = TsAudio.GetVolumeOfAudio(EAudioType.BGM);
			NrTSingleton<NrUserDeviceInfo>.Instance.PlayMovieURL(movieUrl, Color.clear, true, bgmVolume);
			CreateBlackBG();
		}

		/// <summary>
		/// Skipping ends the direction exactly as a finished movie would.
		/// </summary>
		public void PassMovie(MsgBoxUI a_cthis, object a_oObject)
		{
			OnMovieEnd();
		}

		private void CreateBlackBG()
		{
		}
	}

	/// <summary>
	/// Registers the BGM named by parameter 5 in "domain#category#key" form; its id is kept by the
	/// form and released in OnClose, not in Release.
	/// </summary>
	private class Direction_BGM : Direction
	{
		public Direction_BGM()
		{
		}

		public override void Excute(DialogueDLG _dlg, long _directionUnique, int _order)
		{
			base.Excute(_dlg, _directionUnique, _order);
			string bgmKey = NrTSingleton<StoryModeManager>.Instance.GetDirectionParamData<string>(directionUnique, order, 5);
			string domain;
			string category;
			string key;
			SplitAudioKey(bgmKey, out domain, out category, out key);
			long id = NrTSingleton<BGM_Register>.Instance.RegisterBGM(domain, category, key, true, true);
			dlg.bgmIDs.Add(id);
		}
	}

	private delegate void TYPE_CLICK();

	public delegate void TYPE_DIRECTION_END();

	/// <summary>
	/// Type numbers stored per direction by StoryModeManager, starting at 1: IN is 1 and BGM is 15.
	/// </summary>
	private enum eDirectionType
	{
		IN = 1,
		OUT,
		FADE_IN,
		FADE_OUT,
		WHITE_IN,
		WHITE_OUT,
		GRAY_IN,
		GRAY_OUT,
		SHAKE,
		SOUND,
		FONT_SIZE_CHANGE,
		BACKGROUND_CHANGE,
		TEXT,
		MOVIE,
		BGM
	}
}
