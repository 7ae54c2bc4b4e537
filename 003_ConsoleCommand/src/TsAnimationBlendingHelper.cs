/*
 * Tunes the cross-fade time between two clips. OnClickSimulation plays the source clip and
 * schedules a cross-fade, and Update fires the fade and later restores the wrap modes. A
 * serialized list of source, target and time entries can be saved, removed and queried by name
 * pair.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;


/// @file       TsAnimationBlendingHelper.cs
/// @description Animation Blending Tool

[ AddComponentMenu( "Animation/Teldetec/Ts Animation Blending Helper" ) ]
public class TsAnimationBlendingHelper : MonoBehaviour
{
	#region external
	public	static readonly float		DEFAULT_BLENDING_TIME		= 0.1f;
	
	[System.Serializable]
	public class BlendData
	{
		public	string		_strSourceName		= string.Empty;
		public	string		_strTagetName		= string.Empty;
		public	float		_fBlendingTime		= DEFAULT_BLENDING_TIME;
	}
	
	
	#endregion


	#region external - property
	/// <summary>
	/// Each read builds a new array from the list, but the BlendData entries inside are the same
	/// objects as in the list.
	/// </summary>
	public	BlendData[]			BlendDataArray			{ get { return _BlendDataList.ToArray(); } }
	#endregion


	#region external - function
	public void OnClickSimulation()
	{
		if(_sourceAniClip == null || _tagetAniClip == null)
		{
			return;
		}

		// The clips' wrap modes are saved before being forced to Loop, and Update restores them
		// once the target clip has run for one length.
		_srcWarpMode							= _sourceAniClip.wrapMode;
		_destWarpMode							= _tagetAniClip.wrapMode;
		_sourceAniClip.wrapMode					= WrapMode.Loop;
		_tagetAniClip.wrapMode					= WrapMode.Loop;

		// The fade is timed to end when the source ends: at Time.time 5 with a 1 s source and a
		// 0.1 s blend, it begins at 5.9.
		_beginBlendingTime						= Time.time + _sourceAniClip.length - _fBlendingTime;
		GetComponent<Animation>().Play( _sourceAniClip.name );
	}

	public void Update()
	{
		if( Time.time >= _beginBlendingTime )
		{
			GetComponent<Animation>().CrossFade( _tagetAniClip.name, _fBlendingTime );
			// Resetting to float.MaxValue makes the cross-fade fire once per simulation. Both
			// times start at MaxValue, so nothing runs before OnClickSimulation.
			_beginBlendingTime					= float.MaxValue;
			_endBlendingTime					= Time.time + _tagetAniClip.length;
		}

		if( Time.time >= _endBlendingTime )
		{
			_sourceAniClip.wrapMode				= _srcWarpMode;
			_tagetAniClip.wrapMode				= _destWarpMode;
			_endBlendingTime					= float.MaxValue;
		}
	}


	/// < 블렌딩 데이터 저장
	public void OnClickSave()
	{
		if(_sourceAniClip == null || _tagetAniClip == null)
		{
			return;
		}

		// If an entry for the same source and target pair exists, only its time is overwritten, so
		// this method stores each pair at most once.
		foreach(var bd in _BlendDataList)
		{
			if(bd._strSourceName.Equals(_sourceAniClip.name) == true && bd._strTagetName.Equals(_tagetAniClip.name) == true)
			{
				bd._fBlendingTime	= _fBlendingTime;
				return;
			}
		}

		BlendData	blendData		= new BlendData();

		blendData._strSourceName	= _sourceAniClip.name;
		blendData._strTagetName		= _tagetAniClip.name;
		blendData._fBlendingTime	= _fBlendingTime;
		_BlendDataList.Add(blendData);
	}


	/// < 블렌딩 데이터 제거
	public void OnClickedRemove(BlendData blendDataRemove)
	{
		BlendData		blendData	= null;
		// A match needs the exact same float time as well as both names, and only the first match
		// is removed.
		foreach(var bd in _BlendDataList)
		{
			if(bd._strSourceName.Equals(blendDataRemove._strSourceName) == false)
			{
				continue;
			}
			else
			{
				if(bd._strTagetName.Equals(blendDataRemove._strTagetName) == false)
				{
					continue;
				}
				else if (bd._fBlendingTime	!= blendDataRemove._fBlendingTime)
				{
					continue;
				}

				blendData					= bd;
				break;
			}
		}

		if(blendData != null)
		{
			_BlendDataList.Remove(blendData);
		}
	}


	/// < Find blending time 
	public float GetBlendingTime(string aniClipNameSource, string aniClipNameTaget)
	{
		foreach(var bd in _BlendDataList)
		{
			if(bd._strSourceName.Equals(aniClipNameSource) == true && bd._strTagetName.Equals(aniClipNameTaget) == true)
			{
				return bd._fBlendingTime;
			}
		}

		// Pairs that were never saved fall back to 0.1 seconds.
		return DEFAULT_BLENDING_TIME;
	}
	#endregion


	#region internal
	// -------------------------------------------------------------------------------------------------------------
    //@{ @name Variables

    [SerializeField] public	AnimationClip		_sourceAniClip;
	[SerializeField] public AnimationClip		_tagetAniClip;

	private	WrapMode							_srcWarpMode;										//< 처리 종료후 값을 복원해줌
	private WrapMode							_destWarpMode;										//< 처리 종료후 값을 복원해줌

	private	float								_beginBlendingTime		= float.MaxValue;			//< 블렌딩 시작 시점
	private	float								_endBlendingTime		= float.MaxValue;			//< 블렌딩 종료 시점


	[SerializeField]  private	List<BlendData>		_BlendDataList			= new List<BlendData>();
	[SerializeField]  public	float				_fBlendingTime			= DEFAULT_BLENDING_TIME;		//< 블렌딩 시간
	#endregion
}
