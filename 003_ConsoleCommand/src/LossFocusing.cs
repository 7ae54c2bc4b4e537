/*
 * Turns off costly camera effects and shadows when the application loses focus, and turns them
 * back on when focus returns, but only while Enabled is true. On focus loss it keeps, in static
 * fields, the main camera's depth of field, bloom and SSAO components that it disabled, and it
 * saves the shadow distance. On focus gain it re-enables those components, restores the saved
 * shadow distance and forgets the components. Depth of field and bloom come back only if the
 * current quality settings allow them.
 */
using UnityEngine;

public static class LossFocusing
{
	static MonoBehaviour Bloom;
	static MonoBehaviour DOF;
	static MonoBehaviour SSAO;
	static bool m_RestoreSettings = false;
	static bool m_enabled;
	static float memoriedShadowDist = -1;
	static bool m_Focused = true;
	
	public static bool Enabled
	{	
		get { return m_enabled; }
		set { m_enabled = value; }
	}
	
	public static void KeepOutFoucsing()
	{
		// Runs the focus-loss path again, so effects that were turned back on while unfocused, or
		// that sit on a new main camera, are disabled again.
		if( m_Focused == false )
			OnFocus( m_Focused );
	}
	
	public static void OnFocus( bool focused ) 
	{
		if( m_enabled == false )
			return;
		
		m_Focused = focused;
		if(focused==true)
		{
			if( m_RestoreSettings == false ) { return; }	// 한번이라도 켜진 적이 없다면 반응하지 않는다
			m_RestoreSettings = false;
			
			ITsGameQuality currQuality	= TsQualityManager.Instance.CurrQuality;
			
			if(DOF != null && currQuality.DepthOfField==true)
			{
				DOF.enabled = true;
			}
			if(Bloom != null && currQuality.Bloom == true)
			{
				Bloom.enabled = true;	
			}
			if(SSAO != null)
			{
				SSAO.enabled = true;	
			}
			DOF = null;
			Bloom = null;
			SSAO = null;
			QualitySettings.shadowDistance = memoriedShadowDist;
			TsLog.Log ("OnFocus(true) ... fps={0}", Application.targetFrameRate);
		}
		else
		{
			// wasLost is true when an earlier focus loss has not yet been restored. In that case
			// the shadow distance saved then must be kept, because the current value is already 0.
			bool wasLost			= m_RestoreSettings;
			MonoBehaviour prevDOF = DOF, prevBloom = Bloom, prevSSAO = SSAO;
			m_RestoreSettings		= true;
			Camera cam				= Camera.main;
			if( cam != null ) {
				DOF 				= cam.GetComponent<DepthOfField>();
				
				if( DOF!=null )
				{
					if(DOF.enabled == true)
					{
						DOF.enabled = false;
					}else if( DOF != prevDOF )
					{
						DOF				= null;
					}	
				}
				
				Bloom				= cam.GetComponent<BloomAndFlares>();
				if( Bloom!=null ) {
					if(Bloom.enabled == true)
					{
						Bloom.enabled = false;
					}else if( Bloom != prevBloom )
					{
						Bloom				= null;
					}	
				}
				
				SSAO				= cam.GetComponent<SSAOEffect>();
				if( SSAO!=null )
				{
					if(SSAO.enabled == true)
					{
						SSAO.enabled = false;
					}else if( SSAO != prevSSAO )
					{
						SSAO				= null;
					}
				}
			}
			// The distance is saved only on the first loss, so repeated calls never overwrite it
			// with the 0 set below.
			if( wasLost == false )
				memoriedShadowDist = QualitySettings.shadowDistance;
			QualitySettings.shadowDistance = 0;
			
			TsLog.Log ("OnFocus(false) ... fps={0}", Application.targetFrameRate);
		}
	}
}
