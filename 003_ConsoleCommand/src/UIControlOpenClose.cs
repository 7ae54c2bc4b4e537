/*
 * Animates a UIWidget opening or closing by scaling its Y axis from 0 to 1, or back, in Update,
 * then calls an optional callback. Start needs a UIWidget on the same object, or the component
 * removes itself. Otherwise Start records the rest size and position and moves the children under
 * a new "spinMiddleParent" transform. StartScaleUp or StartScaleDown begins a run, and
 * SetDetail_CallBack sets what is called when it ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIControlOpenClose : MonoBehaviour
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
	private UIWidget	uiControl			= null;
	private Vector2		size				= Vector2.zero;
	private Vector3		localPosition		= Vector3.zero;
	
	private Transform	_transform			= null;
	private Transform	_childTransform		= null;
	
	// 회전
	private float		elapsedTime			= 0.0f;
	private bool		onSpin				= false;
	
	private float		halfSpinTime		= 0.25f;
	
	private Action<object>		onSpinEnd			= null;
	private object				callBackValue		= null;
	
	
	private bool		onScaleUp			= true;
	
	#region Public
	public void StartScaleUp(float _spinTime)
	{
		// Only half of the passed time is used, so StartScaleUp(1.0f) finishes after 0.5 s.
		halfSpinTime	= _spinTime	* 0.5f;
		
		onSpin			= true;
		onScaleUp		= true;
	}
	
	public void StartScaleDown(float _spinTime)
	{
		halfSpinTime	= _spinTime	* 0.5f;
		
		onSpin			= true;
		onScaleUp		= false;
	}
	
	public void SetDetail_CallBack(Action<object> _onSpinEnd, object _callBackValue = null)
	{
		onSpinEnd			= _onSpinEnd;
		callBackValue		= _callBackValue;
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
		
		// Children are collected first because reparenting inside the index loop would shift
		// childCount and skip entries, and before the middle parent is added, which is not
		// moved under itself.
		List<Transform>	childTransforms = new List<Transform>();
		
		for(int i = 0; i < _transform.childCount; ++i)
		{
			childTransforms.Add(_transform.GetChild(i));
		}
		
		// 자식 정리
		_childTransform			= (new GameObject("spinMiddleParent")).transform;
		_childTransform.parent	= _transform;
		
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
		elapsedTime				+= Time.deltaTime;
		
		float	percent			= Mathf.Clamp(elapsedTime / halfSpinTime, 0.0f, 1.0f);
		float		value			= 0.0f;
		
		if(onScaleUp)
			value	= percent;
		else
			value	= 1.0f - percent;
		
		_transform.localScale	= new Vector3(1.0f, value, 1.0f);
		
		// The widget is lowered by half the height it has lost. With size.y 100 and value 0.25 it
		// moves down 37.5, which for a centre pivot keeps the bottom edge in place.
		float		yMovement		= size.y * (1.0f - value) * 0.5f;
		Vector3		newPosition		= localPosition;
		newPosition.y				-= yMovement;
		_transform.localPosition	= newPosition;
		
		// 회전이 끝났다면 회전 종료 처리
		if(elapsedTime < halfSpinTime)
			return;
		
		// Resetting the timer lets the next StartScaleUp or StartScaleDown begin from zero.
		elapsedTime		= 0.0f;
		
		onSpin			= false;
		
		if(onSpinEnd != null)
			onSpinEnd(callBackValue);
	}
	#endregion
	
	#region Other
	private bool	SetUIControl()
	{
		if(uiControl == null)
			uiControl	= transform.GetComponent<UIWidget>();
		
		if(uiControl == null)
		{
			// DestroyImmediate removes this component at once, so Start stops here and Update
			// never runs.
			DestroyImmediate(this);
			return false;
		}
		
		return true;
	}
	#endregion
}
