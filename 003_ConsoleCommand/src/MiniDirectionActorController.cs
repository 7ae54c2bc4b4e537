using System;
using UnityEngine;

/// <summary>
/// Plays one actor of a mini direction: a character of the field (taken over for the scene) or
/// one the client made for it (RealActor, deleted again with the actor). The controller's object
/// goes under the character's object once that exists; each frame it carries out the move, the
/// turn and the fade it was given, each over its own time.
/// </summary>
public class MiniDirectionActorController : MonoBehaviour
{
	public string m_ActorName = string.Empty;

	private NrCharBase _Char = null;
	private bool _RealActor = false;
	private bool _Hide = false;
	private bool _Attached = false;

	private bool _Moving = false;
	private Vector3 _MoveFrom, _MoveTo;
	private float _MoveStart, _MoveTime;
	private NrCharDefine.eCharAnimationType _MoveEndAni = NrCharDefine.eCharAnimationType.None;

	private bool _Rotating = false;
	private Quaternion _RotateFrom, _RotateTo;
	private float _RotateStart, _RotateTime;

	private bool _Fading = false;
	private float _FadeFrom, _FadeTo, _FadeStart, _FadeTime;

	private string _RideName = string.Empty;
	private float _ChatEndTime = -1f;

	/// <summary>
	/// True when the client made the character for the scene.
	/// </summary>
	public bool RealActor
	{
		get { return _RealActor; }
	}

	public void SetChar(string ActorName, EvraVexCharUniqueFactory<EvraVexCharFactory>.IDSet IDSet, bool Actor, bool bHide)
	{
		m_ActorName = ActorName;
		_RealActor = Actor;
		_Hide = bHide;

		if (IDSet != null)
		{
			_Char = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(IDSet.m_si16UID);
			if (_Char == null)
				_Char = NrTSingleton<NrCharacterManager>.Instance.GetChar(IDSet.m_si32CID);
		}

		Attach();
	}

	/// <summary>
	/// Puts the controller under the character's object (once it exists), hidden if asked.
	/// </summary>
	void Attach()
	{
		if (_Attached || _Char == null || _Char.GetCharObject() == null)
			return;

		_Attached = true;
		transform.parent = _Char.GetCharObject().transform;
		transform.localPosition = Vector3.zero;
		if (_Hide)
			_Char.SetShowHide3DModel(false);
	}

	public NrCharBase GetCharBase()
	{
		return _Char;
	}

	public GameObject GetGameObject()
	{
		return (_Char != null) ? _Char.GetCharObject() : null;
	}

	/// <summary>
	/// True once the actor's character is there with its model ready.
	/// </summary>
	public bool IsMake()
	{
		return _Char != null && _Char.IsReady3DModel();
	}

	/// <summary>
	/// Takes the actor out: a character made for the scene is deleted, one of the field is shown
	/// again as it was.
	/// </summary>
	public void Del()
	{
		if (_Char != null)
		{
			if (_RealActor)
			{
				NrTSingleton<NrCharacterManager>.Instance.DeleteChar(_Char);
			}
			else
			{
				_Char.SetFade_Alpha(false);
				_Char.SetShowHide3DModel(true);
				_Char.Headup_Delete(E_HEADUP_LIST.HEADUP_CHAT);
			}
		}

		_Char = null;
		if (transform.parent != null)
			transform.parent = null;
		Destroy(gameObject);
	}

	public void Move(float x, float y, float time)
	{
		StartMove(x, y, time, NrCharDefine.eCharAnimationType.None);
	}

	public void Walk(float x, float y, float time)
	{
		StartMove(x, y, time, NrCharDefine.eCharAnimationType.Walk);
	}

	public void Run(float x, float y, float time)
	{
		StartMove(x, y, time, NrCharDefine.eCharAnimationType.Run);
	}

	/// <summary>
	/// Moves the actor to the map point (x, world z = y) on the ground over the time; walking and
	/// running play their animation on the way, turned toward the point, and idle at the end.
	/// </summary>
	void StartMove(float x, float y, float time, NrCharDefine.eCharAnimationType ani)
	{
		if (_Char == null)
			return;

		_MoveFrom = _Char.GetCharPos();
		_MoveTo = new Vector3(x, EventTriggerGameHelper.GetGroundPosition(x, y), y);
		_MoveStart = Time.time;
		_MoveTime = time;
		_Moving = true;
		_MoveEndAni = NrCharDefine.eCharAnimationType.None;

		if (ani != NrCharDefine.eCharAnimationType.None)
		{
			_Char.SetAnimation(ani);
			_MoveEndAni = NrCharDefine.eCharAnimationType.Idle;

			Vector3 direction = _MoveTo - _MoveFrom;
			direction.y = 0f;
			if (direction != Vector3.zero && GetGameObject() != null)
				GetGameObject().transform.rotation = Quaternion.LookRotation(direction);
		}
	}

	public void StopMove()
	{
		if (!_Moving)
			return;

		_Moving = false;
		if (_Char != null && _MoveEndAni != NrCharDefine.eCharAnimationType.None)
			_Char.SetAnimation(_MoveEndAni);
	}

	public bool IsMove()
	{
		return _Moving;
	}

	/// <summary>
	/// Turns the actor about Y to the angle (degrees from +Z toward +X) over the time.
	/// </summary>
	public void Rotate(float Angle, float time)
	{
		GameObject go = GetGameObject();
		if (go == null)
			return;

		_RotateFrom = go.transform.rotation;
		_RotateTo = Quaternion.Euler(0f, Angle, 0f);
		_RotateStart = Time.time;
		_RotateTime = time;
		_Rotating = true;
	}

	/// <summary>
	/// Sets off the effect on the actor: for the time given, or for the effect's own time when it
	/// is 0.
	/// </summary>
	public BaseEffect Effect(string EffectCode, float time)
	{
		GameObject go = GetGameObject();
		if (go == null)
			return null;

		if (time > 0f)
			return BaseEffectManager.GetInstance().CreateUnit(go, EffectCode, time);

		return BaseEffectManager.GetInstance().CreateUnit(go, EffectCode);
	}

	/// <summary>
	/// Puts the actor on the mount of that name (riding animation); an empty name takes it off.
	/// </summary>
	public void Ride(string RideName)
	{
		_RideName = (RideName != null) ? RideName : string.Empty;
		if (_Char != null)
			_Char.SetAnimation(IsRide() ? NrCharDefine.eCharAnimationType.Vehicle_Ride : NrCharDefine.eCharAnimationType.Idle);
	}

	public bool IsRide()
	{
		return !string.IsNullOrEmpty(_RideName);
	}

	/// <summary>
	/// Plays the animation of that name and hands back its length, 0 when the actor has no such
	/// clip.
	/// </summary>
	public float Ani(string AniName)
	{
		GameObject go = GetGameObject();
		if (go == null || string.IsNullOrEmpty(AniName))
			return 0f;

		Animation animation = go.GetComponentInChildren<Animation>();
		if (animation == null || animation[AniName] == null)
			return 0f;

		animation.CrossFade(AniName);
		return animation[AniName].length;
	}

	public void Show(bool bShow)
	{
		if (_Char != null)
			_Char.SetShowHide3DModel(bShow);
	}

	public void ShowName(bool bShow)
	{
		if (_Char != null)
			_Char.Action_Name(bShow);
	}

	/// <summary>
	/// Fades the actor's model from one alpha to the other over the time; fully opaque at the end
	/// is drawn as normal again.
	/// </summary>
	public void Fade(float StartValue, float EndValue, float ActionTime)
	{
		if (_Char == null)
			return;

		_FadeFrom = StartValue;
		_FadeTo = EndValue;
		_FadeStart = Time.time;
		_FadeTime = ActionTime;
		_Fading = true;
		_Char.SetFade_Alpha(true, StartValue);
	}

	public bool IsFade()
	{
		return _Fading;
	}

	/// <summary>
	/// Shows the line in a balloon over the actor for the time.
	/// </summary>
	public void Talk(string TalkText, float TalkTime)
	{
		ShowChat(TalkText, TalkTime);
	}

	public void ChatEmoticon(string EmoticonText, float TalkTime)
	{
		ShowChat(EmoticonText, TalkTime);
	}

	public void HideChatEmoticon()
	{
		HideChat();
	}

	void ShowChat(string text, float time)
	{
		if (_Char == null)
			return;

		_Char.Headup_Delete(E_HEADUP_LIST.HEADUP_CHAT);
		_Char.MakeChatText(text, CHAT_TYPE.CHAT_TYPE_NORMAL, true);
		_ChatEndTime = Time.time + time;
	}

	void HideChat()
	{
		_ChatEndTime = -1f;
		if (_Char != null)
			_Char.Headup_Delete(E_HEADUP_LIST.HEADUP_CHAT);
	}

	void Update()
	{
		Attach();
		if (_Char == null)
			return;

		if (_Moving)
		{
			float rate = (_MoveTime > 0f) ? Mathf.Clamp01((Time.time - _MoveStart) / _MoveTime) : 1f;
			Vector3 pos = Vector3.Lerp(_MoveFrom, _MoveTo, rate);
			_Char.SetCharPos(pos.x, pos.y, pos.z);
			if (rate >= 1f)
				StopMove();
		}

		if (_Rotating)
		{
			float rate = (_RotateTime > 0f) ? Mathf.Clamp01((Time.time - _RotateStart) / _RotateTime) : 1f;
			GameObject go = GetGameObject();
			if (go != null)
				go.transform.rotation = Quaternion.Slerp(_RotateFrom, _RotateTo, rate);
			if (rate >= 1f || go == null)
				_Rotating = false;
		}

		if (_Fading)
		{
			float rate = (_FadeTime > 0f) ? Mathf.Clamp01((Time.time - _FadeStart) / _FadeTime) : 1f;
			float alpha = Mathf.Lerp(_FadeFrom, _FadeTo, rate);
			if (rate >= 1f)
			{
				_Fading = false;
				_Char.SetFade_Alpha(alpha < 1f, alpha);
			}
			else
			{
				_Char.SetFade_Alpha(true, alpha);
			}
		}

		if (_ChatEndTime >= 0f && Time.time >= _ChatEndTime)
			HideChat();
	}
}
