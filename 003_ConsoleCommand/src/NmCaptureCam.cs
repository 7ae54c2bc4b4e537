/*
 * Captures a still of the main camera's view. It renders a temporary camera, copied from the main
 * one, into a half-screen RenderTexture, then reads the result back into a Texture2D. GetTakeShot
 * clones a prefab, attaches this component, runs the capture and destroys the clone. Both textures
 * are static, so every instance shares and overwrites one result, and they are rebuilt only when
 * the half-screen size changes. With debugMode on, OnGUI shows a capture button and draws the last
 * shot.
 */
using UnityEngine;

using Teldetec.Memory	;

[RequireComponent(typeof(Camera))]
public class NmCaptureCam : MonoBehaviour {

	/// <summary>
	/// Shared render target; it is released when replaced on a resize, or by Dispose.
	/// </summary>
	private static RenderTexture msShotTexture = null;

	// Dispose : 주의! 각각 컴포넌트에서 하는 것이 아니라, 프로그램 종료시점에서 Release 1회만 해준다.
	private static void Dispose()
	{
		if( null != msShotTexture )
			msShotTexture.Release();
	}

	private static Texture2D	msShotTexture2D = null	;

	public	bool	debugMode	;
	void	OnGUI()
	{
		if( false == debugMode )
			return	;

		if( GUI.Button( new Rect( 100.0f, 50.0f, 50.0f, 20.0f ), "Shot~!" ) )
		{
			GetTakeShot()	;
		}

		if( null != msShotTexture2D )
		{
			GUI.Label( new Rect( 100.0f, 100.0f, msShotTexture2D.width, msShotTexture2D.height ), msShotTexture2D ) ;
		}
	}

	public static Texture GetTakeShot()
	{
		// The clone must carry a Camera; otherwise GetComponent yields null and the capture
		// returns null, as it also does when Camera.main is null.
		GameObject	ShotCam	=	(GameObject)ResourceCache.LoadFromResourcesByClone( "Common/Prefabs/ShotEffect" ) ;
		NmCaptureCam	cam		=	ShotCam.AddComponent< NmCaptureCam >() ;
		Camera			shot	=	ShotCam.GetComponent< Camera >()	;
		Camera			main	=	Camera.main	;

		Texture	getShoptTexture	=	cam.TakeShotCamera( main, shot )	;

		// The returned texture is the static Texture2D, not part of the clone, so it outlives this
		// Destroy.
		GameObject.Destroy( ShotCam ) ;

		return	getShoptTexture	;
	}

	private Texture TakeShotCamera( Camera Main, Camera ShotCamera )
	{
		return	TakeShotCamera( Main, ShotCamera, ref msShotTexture2D, 0.0f, 0.0f ) ;
	}

	public	Texture	TakeShotCamera( Camera Main, Camera ShotCamera, float fWidth, float fHeight )
	{
		return	TakeShotCamera( Main, ShotCamera, ref msShotTexture2D, fWidth, fHeight )	;
	}

	private Texture TakeShotCamera( Camera Main, Camera ShotCamera, ref Texture2D _msShotTexture2D, float fWidth, float fHeight )
	{
		if ( null == Main || null == ShotCamera )
			return	null ;

		_CreateTexturesIfNeed( ref _msShotTexture2D ) ;

		// ReadPixels copies from the active RenderTexture, so this must be set before reading.
		RenderTexture.active	= msShotTexture	;

		// 샷 카메라에서 메인카메라의 설정을 받아옴
		ShotCamera.CopyFrom( Main )				;

		// 샷 카메라의 출력을 RenderTarget의 Texture임을 알림
		ShotCamera.targetTexture	=	msShotTexture	;

		// The main camera is switched off only around the manual Render and turned back on right
		// after.
		Main.enabled		=	false	;
		ShotCamera.enabled	=	true	;

		// 수동으로 물체의 랜더링 된 상태를 체크
		ShotCamera.Render()	;

		ShotCamera.enabled	=	false	;
		Main.enabled		=	true	;

		// 텍스쳐 설정값을 읽어서, 이 추출한 정보를 텍스쳐로 추출하장
		if( 0.0f == fWidth && 0.0f == fHeight )	// 변경없을 떄..
		{
            _msShotTexture2D.ReadPixels(new Rect(0, 0, msShotTexture.width, msShotTexture.height), 0, 0, false);
		}
		else	// 적용하고자 하는 경우
		{
            _msShotTexture2D.ReadPixels(new Rect(0, 0, fWidth, fHeight), 0, 0, false);
		}

		// Uploads the read pixels; false skips mipmap updates, and the texture is created without
		// mipmaps anyway.
		_msShotTexture2D.Apply( false ) ;

		// 렌더타임 텍스쳐 설정값을 원위치 시킴. 이미 말단에서 다 읽어왔으므로 Apply 여부와는 무관
		ShotCamera.targetTexture	= null	;
		Main.targetTexture			= null	;

		RenderTexture.active		= null	;

		return	_msShotTexture2D	;
	}

	private void			_CreateTexturesIfNeed( ref Texture2D _msShotTexture2D )
	{
		bool bNeedCreate		=	false ;

		// Half the screen, truncated: a width of 1365 gives 682.
		int	iWidth	=	(int)(Screen.width	* 0.5f );
		int	iHeight	=	(int)(Screen.height	* 0.5f );

		if( null == _msShotTexture2D )
			bNeedCreate	=	true ;
		else if( _msShotTexture2D.width != iWidth || _msShotTexture2D.height != iHeight )
			bNeedCreate	=	true ;

        if (false == bNeedCreate)
			return	;

		// The old target is released before it is replaced, so its GPU memory is freed.
		if( null != msShotTexture )
			msShotTexture.Release() ;

		// Depth 24 gives the shot camera a depth buffer.
		msShotTexture						= new RenderTexture( iWidth, iHeight, 24, RenderTextureFormat.RGB565 );

		msShotTexture.filterMode			= FilterMode	.Bilinear	;
		msShotTexture.wrapMode				= TextureWrapMode.Clamp		;
		msShotTexture.anisoLevel			= 0							;
		msShotTexture.name					= string.Format( "NmCaptureCam ({0}x{1}x{2}) : {3}",
															  msShotTexture.width,
															  msShotTexture.height,
															  msShotTexture.format,
															  Time.realtimeSinceStartup ) ;

		// The ref points at the static field, so this swaps the shared texture for every instance.
		if( null != _msShotTexture2D )
			Destroy( _msShotTexture2D ) ;

		_msShotTexture2D = new Texture2D( iWidth, iHeight, TextureFormat.RGB24, false ) ;
	}

}
