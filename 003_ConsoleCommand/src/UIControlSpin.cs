/*
 * Flips a UISprite around its vertical axis by scaling X, alternating a shrink phase and a grow
 * phase, each taking half the spin time. After each shrink the face toggles between front and
 * back. The back is drawn with negative X scale, using backTextureKey as the sprite if one is set,
 * or kept at zero width when hideBack is set. Children, moved under a "spinMiddleParent", are
 * hidden on the back when a back sprite is used. Each grow counts one spin, and the run stops with
 * the callback once maxSpinCount is reached.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIControlSpin : MonoBehaviour
{
	private enum eScaleState
	{
		SCALE_DOWN		,
		SCALE_UP		,
	}
	
	private enum eSpinState
	{
		FRONT			,
		BACK			,
	}
	
	// 외부 관리
	private UISprite	uiControl			= null;
	private Vector2		size				= Vector2.zero;
	private Vector3		localPosition		= Vector3.zero;
	
	private Transform	_transform			= null;
	private Transform	_childTransform		= null;
	
	// 회전
	private float		elapsedTime			= 0.0f;
	private bool		onScaleUp			= false;
	private bool		isBack				= false;
	
	private int			currnetSpinCount	= 0;
	
	private bool		onSpin				= false;
	
	private float		halfSpinTime		= 0.25f;
	private int			maxSpinCount		= -1;
	
	private bool		hideBack			= false;
	private string		backTextureKey		= "";
	private string		frontTextureKey		= "";
	
	private Action<int>	onSpinEnd			= null;
	private int			callBackValue		= -1;
	
	#region Public
	public void	StartSpin(float _spinTime, int _maxSpinCount = -1)
	{
		// Example: from a fresh front face, StartSpin(1.0f, 2) runs shrink, grow, shrink, grow at
		// 0.5 s each and ends after 2 s on the front face.
		halfSpinTime		= _spinTime	* 0.5f;
		
		maxSpinCount		= _maxSpinCount;
		
		onSpin				= true;
		currnetSpinCount	= 0;
	}
	
	public void SetDetail_Back(bool _hideBack, string _backTextureKey = "")
	{
		hideBack			= _hideBack;
		backTextureKey		= _backTextureKey;
	}
	
	public void SetDetail_Front(string _frontTextureKey)
	{
		frontTextureKey		= _frontTextureKey;
	}
	
	public void	SetDetail_CallBack(Action<int> _onSpinEnd , int _callBackValue = -1)
	{
		onSpinEnd			= _onSpinEnd;
		callBackValue		= _callBackValue;
	}
	
	/// <summary>
	/// Start must have run first, since this method uses the stored transform and rest position.
	/// </summary>
	public void	ResetToFront()
	{
		onSpin				= false;
		isBack				= false;
		
		elapsedTime			= 0.0f;
		onScaleUp			= false;
		
		currnetSpinCount	= 0;
		
		_transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
		_transform.localPosition	= localPosition;
		
		if(string.IsNullOrEmpty(backTextureKey) == false && hideBack == false)
		{
			_childTransform.gameObject.SetActive(true);
		}
	}
	#endregion
	
	#region Unity
	void Start()
	{
		if(SetUIControl() == false)
			return;
		
		// 위치 저장
		_transform				= this.transform;
		size					= uiControl.localSize;
		localPosition			= _transform.localPosition;
		
		// The sprite's current name becomes the front key, replacing any value set by
		// SetDetail_Front before Start.
		frontTextureKey			= uiControl.spriteName;
		
		// 자식 정리
		_childTransform			= (new GameObject("spinMiddleParent")).transform;
		_childTransform.parent	= _transform;
		
		List<Transform>	childTransforms = new List<Transform>();
		
		for(int i = 0; i < _transform.childCount; ++i)
		{
			childTransforms.Add(_transform.GetChild(i));
		}
		
		foreach(Transform childTransform in childTransforms)
		{
			childTransform.parent	= _childTransform;
		}
	}
	
	void Update()
	{
		if(onSpin == false)
			return;
		
		// 위치 및 크기 갱신
		elapsedTime			+= Time.deltaTime;
		
		float	percent			= Mathf.Clamp(elapsedTime / halfSpinTime, 0.0f, 1.0f);
		float		value			= 1.0f;
		
		if(onScaleUp)
			value	= percent;
		else
			value	= 1.0f - percent;
		
		if(isBack)
		{
			// hideBack keeps the back at zero width; otherwise the negated scale draws it
			// mirrored.
			if(hideBack)
				value		= 0.0f;
			else
				value		*= -1.0f;
		}
		
		_transform.localScale	= new Vector3(value, 1.0f, 1.0f);
		
		float		xMovement		= size.x * (1.0f - value) * 0.5f;
		Vector3		newPosition		= localPosition;
		// Only the scale changes; the position is reset to the rest position every frame.
		_transform.localPosition	= newPosition;
		
		// 회전이 끝났다면 회전 종료 처리
		if(elapsedTime < halfSpinTime)
			return;
		
		elapsedTime		= 0.0f;
		
		if(onScaleUp)
		{
			this.currnetSpinCount	+= 1;
			
			// A negative maxSpinCount never meets this check, so spinning continues until
			// ResetToFront.
			if(maxSpinCount >= 0 && 
				currnetSpinCount >= maxSpinCount)
			{
				onSpin			= false;
				
				if(onSpinEnd != null)
					onSpinEnd(callBackValue);
			}
		}
		else
		{
			isBack				= !isBack;
			
			if(string.IsNullOrEmpty(backTextureKey) == false && hideBack == false)
			{
				if(isBack)
					uiControl.spriteName	= backTextureKey;
				else
					uiControl.spriteName	= frontTextureKey;
				
				_childTransform.gameObject.SetActive(!isBack);
			}
		}
		
		// The phase flips after every half spin, including the last one, so a stopped spin next
		// starts with a shrink.
		onScaleUp	= !onScaleUp;
	}
	#endregion
	
	#region Other
	private bool	SetUIControl()
	{
		if(uiControl == null)
			uiControl	= transform.GetComponent<UISprite>();
		
		if(uiControl == null)
		{
			DestroyImmediate(this);
			return false;
		}
		
		return true;
	}
	#endregion
}
