/*
 * Holds preset colours and numbers for rim, matcap and outline shader properties. It also provides
 * helpers that walk every renderer under a GameObject to set material properties, swap shaders or
 * change render queues. The shader-specific setters pick materials by a substring of the shader
 * name and skip null materials or shaders. Property setters work on Renderer.materials, which
 * gives per-renderer material instances. SetShaderSetting, ChangeShader and SetRenderQueue instead
 * edit sharedMaterials, so they change the material assets for every renderer that uses them. The
 * grayscale helper toggles a desaturation component on the main camera.
 */
using UnityEngine;
using Teldetec;

namespace ARTUtils
{
    public class ShaderUtility
    {
        #region FontColor Value
        /// <summary>
        /// Channels are given on a 0-255 scale and turned into 0-1 Color components by NewHSV.
        /// </summary>
        public static readonly Color FONT_COLOR_PEACH = NewHSV(255.0f, 192.0f, 154.0f, 255.0f);
        public static readonly Color FONT_COLOR_GRAY = NewHSV(127.0f, 127.0f, 127.0f, 255.0f);
        public static readonly Color FONT_COLOR_YELLOW = NewHSV(251.0f, 196.0f, 050.0f, 255.0f);
        public static readonly Color FONT_COLOR_ORANGE = NewHSV(255.0f, 124.0f, 000.0f, 255.0f);
        public static readonly Color FONT_COLOR_GREEN = NewHSV(094.0f, 194.0f, 086.0f, 255.0f);
        #endregion
        
        //rim option value
        #region RIM Color Value
        public static readonly Color RIM_MAIN_FOCUS = NewHSV(000.0f, 000.0f, 000.0f, 255.0f);
		public static readonly Color RIM_COLOR_FOCUS = NewHSV(255.0f, 255.0f, 255.0f, 255.0f);
        public static readonly Color RIM_COLOR_ARLET = NewHSV(141.0f, 017.0f, 000.0f, 255.0f);
		public static readonly Color RIM_COLOR_ALLY = NewHSV(000.0f, 095.0f, 161.0f, 255.0f);
        public static readonly float RIM_POWER_OFF = -5.0f;
        public static readonly float RIM_POWER_HIT = 0.5f;
        public static readonly float RIM_POWER_PVP = 1.3f;
        public static readonly float RIM_POWER_BOSS = 0.8f;
        public static readonly float RIM_POWER_ALLY = 0.7f;
		#endregion


        #region MapCap Color Value
       public static readonly float MAPCAP_POWER = 0.35f;
	   public static readonly float MAPCAP_POWER_TEMP = 0.5f;
	    #endregion
		
		#region OutLine Color Value
	    public static readonly Color OUTLINE_COLOR_RED = NewHSV(180.0f, 050.0f, 050.0f, 255.0f);
	    public static readonly Color OUTLINE_COLOR_BLUE = NewHSV(128.0f, 128.0f, 255.0f, 255.0f);
		public static readonly Color OUTLINE_COLOR_GREEN = NewHSV(111.0f, 234.0f, 010.0f, 255.0f);

		#endregion

        /// <summary>
        /// Divides each of the four channels by 255 with no colour-space conversion and no
        /// clamping. (255, 192, 154, 255) becomes about (1, 0.753, 0.604, 1).
        /// </summary>
        public static Color NewHSV(float r, float g, float b, float a)
        {
            return new Color(r / 255, g / 255, b / 255, a / 255);
        }

        /// <summary>
        /// Sets the named colour on every non-null material of every renderer under _Des, including
        /// a renderer on _Des itself. The change goes to per-renderer instances, not the shared
        /// assets.
        /// </summary>
        public static void SetShaderPropertyColor(GameObject _Des, string Property, Color _Color)
        {
            Renderer[] kRenders = _Des.GetComponentsInChildren<Renderer>();
            int nRederCount = kRenders.Length;
            for (int i = 0; i < nRederCount; ++i )
            {
                Renderer rdrRendere = kRenders[i];
                int nMatCount = rdrRendere.materials.Length;
                for (int j = 0; j < nMatCount; ++j )
                {
                    Material currMat = rdrRendere.materials[j];
                    if (currMat == null || currMat.shader == null)
                        continue;
                    currMat.SetColor(Property, _Color);
                }
            }
        }

        /// <summary>
        /// Writes rim colour, rim power and the _IsRim switch (1 when bEnalbe, else 0) to every
        /// material of every renderer, whatever its shader.
        /// </summary>
        public static void SetShaderPropertySelectColor(GameObject _Des, Color color, float fPower, bool bEnalbe)
        {
            Renderer[] kRenders = _Des.GetComponentsInChildren<Renderer>();
            int nRederCount = kRenders.Length;
            for (int i = 0; i < nRederCount; ++i)
            {
                Renderer rdrRendere = kRenders[i];
                int nMatCount = rdrRendere.materials.Length;
                for (int j = 0; j < nMatCount; ++j)
                {
                    Material currMat = rdrRendere.materials[j];
                    currMat.SetColor("_RimColor", color);
                    currMat.SetFloat("_RimPower", fPower);
                    if (bEnalbe)
                        currMat.SetFloat("_IsRim", 1);
                    else
                        currMat.SetFloat("_IsRim", 0);
                }
            }
        }

        /// <summary>
        /// Returns the _RimPower of the first material whose shader name contains the given text,
        /// searching renderers in order and materials within each. Returns 0 when nothing matches,
        /// so 0 also means "no such shader".
        /// </summary>
        public static float GetShaderPropertySelectPower_NoRightProbe(GameObject _Des)
        {
            Renderer[] kRenders = _Des.GetComponentsInChildren<Renderer>();
            int nRederCount = kRenders.Length;
            for (int i = 0; i < nRederCount; ++i)
            {
                Renderer rdrRendere = kRenders[i];
                int nMatCount = rdrRendere.materials.Length;
                for (int j = 0; j < nMatCount; ++j)
                {
                    Material currMat = rdrRendere.materials[j];
                    if (currMat == null || currMat.shader == null)
                        continue;

                    if (currMat.shader.name.Contains("NM_Unlit_LightProbes_MatCap_Rim_OutLine(Opaque)"))
                        return currMat.GetFloat("_RimPower");
                }
            }

            return 0.0f;
        }


        /// <summary>
        /// Only materials whose shader name contains either of the two names receive
        /// _LightProbePower; all others are left as they are.
        /// </summary>
        public static void SetShaderPropertyLightProbePower(GameObject _Des, float fPower)
        {
            Renderer[] kRenders = _Des.GetComponentsInChildren<Renderer>();
            int nRederCount = kRenders.Length;
            for (int i = 0; i < nRederCount; ++i)
            {
                Renderer rdrRendere = kRenders[i];
                int nMatCount = rdrRendere.materials.Length;
                for (int j = 0; j < nMatCount; ++j)
                {
                    Material currMat = rdrRendere.materials[j];
                    if (currMat == null || currMat.shader == null)
                        continue;
                    if (currMat.shader.name.Contains("NM_Unlit_LightProbes_MatCap_Rim_OutLine(Opaque)") || currMat.shader.name.Contains("NM_MatCap_ForPC"))
                        currMat.SetFloat("_LightProbePower", fPower);
                }
            }
        }
        /// <summary>
        /// Like SetShaderPropertySelectColor, but limited to the matching shader. _IsRim is written
        /// as the given float, 1 by default.
        /// </summary>
        public static void SetShaderPropertySelectColor_NoRightProbe(GameObject _Des,  Color color, float fPower, float fIsRim = 1)
        {
            Renderer[] kRenders = _Des.GetComponentsInChildren<Renderer>();
            int nRederCount = kRenders.Length;
            for (int i = 0; i < nRederCount; ++i){
                Renderer rdrRendere = kRenders[i];
                int nMatCount = rdrRendere.materials.Length;
                for (int j = 0; j < nMatCount; ++j){
                    Material currMat = rdrRendere.materials[j];
                    if (currMat == null || currMat.shader == null)
                        continue;

                    if (currMat.shader.name.Contains("NM_Unlit_LightProbes_MatCap_Rim_OutLine(Opaque)"))
                    {
                        currMat.SetFloat("_IsRim", fIsRim);
                        currMat.SetColor("_RimColor", color);
                        currMat.SetFloat("_RimPower", fPower);
                    }
                }
            }
        }

        /// <summary>
        /// Only the first non-null material with a shader is changed. The method returns right
        /// after setting its _TintColor alpha, and the RGB channels keep their values.
        /// </summary>
        public static void SetShaderPropertyAlpha( GameObject obj , float fAlpha )
        {
            Renderer[] kRenders = obj.GetComponentsInChildren<Renderer>();
            int nRederCount = kRenders.Length;
            for (int i = 0; i < nRederCount; ++i)
            {
                Renderer rdrRendere = kRenders[i];
                int nMatCount = rdrRendere.materials.Length;
                for (int j = 0; j < nMatCount; ++j)
                {
                    Material currMat = rdrRendere.materials[j];
                    if (currMat == null || currMat.shader == null)
                        continue;

                    Color color = currMat.GetColor("_TintColor");
                    color.a = fAlpha;

                    currMat.SetColor("_TintColor", color);
                    return;
                }
            }
        }

        /// <summary>
        /// Applies one fixed rim colour and a rim power of 0.2 to matching materials only.
        /// </summary>
        public static void SetShaderProperty_InHeroManagement(GameObject obj)
        {
            Renderer[] kRenders = obj.GetComponentsInChildren<Renderer>();
            int nRederCount = kRenders.Length;
            for (int i = 0; i < nRederCount; ++i)
            {
                Renderer rdrRendere = kRenders[i];
                int nMatCount = rdrRendere.materials.Length;
                for (int j = 0; j < nMatCount; ++j)
                {
                    Material currMat = rdrRendere.materials[j];
                    if (currMat == null || currMat.shader == null)
                        continue;

                    if (currMat.shader.name.Contains("NM_Unlit_LightProbes_MatCap_Rim_OutLine(Opaque)"))
                    {
						currMat.SetColor("_RimColor", new Color(0.0745f, 0.1294117f, 0.23529f, 1.0f));
						currMat.SetFloat("_RimPower", 0.2f);
                    }
                }
            }
        }

        /// <summary>
        /// Reassigns each shared material's shader to whatever Shader.Find returns for the same
        /// name, searching components of type T, including inactive ones. Every found component's
        /// GameObject must also carry a Renderer, which always holds for T = Renderer.
        /// </summary>
        public static void SetShaderSetting<T>(GameObject goParent) where T : Component
        {
            T[] refRenderer = goParent.GetComponentsInChildren<T>(true);
            int nRederCount = refRenderer.Length;
            for (int i = 0; i < nRederCount; ++i)
            {
                T currRenderer = refRenderer[i];
                Renderer rdrRendere = currRenderer.GetComponent<Renderer>();
                int nMatCount = rdrRendere.sharedMaterials.Length;
                for (int j = 0; j < nMatCount; ++j)
                {
                    Material currMat = rdrRendere.sharedMaterials[j];
                    if (currMat != null && currMat.shader != null)
                        currMat.shader = Shader.Find(currMat.shader.name);
                }
            }
        }

        /// <summary>
        /// Tries the name, then the name with one trailing space. If neither active object is
        /// found, it returns before touching shaders or projectors. Otherwise it rebinds shaders,
        /// then hides the object's projector (objectName + "_projector", else "Light Projector")
        /// and any active object named "projector". GameObject.Find sees only active objects, so a
        /// second call no longer finds the projectors the first call hid.
        /// </summary>
        public static void SetShaderSettingAtRenderer(string objectName)
        {
            GameObject goDes = GameObject.Find(objectName);
            if (goDes == null)
            {
                goDes = GameObject.Find(string.Format("{0} ", objectName));
                if (goDes == null)
                {
                    return;
                }                
            }
            

            ShaderUtility.SetShaderSetting<Renderer>(goDes);

            
            GameObject goLightProjector = GameObject.Find(string.Format("{0}_projector", objectName));
            if (goLightProjector == null)
            {
                goLightProjector = GameObject.Find("Light Projector");
            }

            if (goLightProjector != null)
            {
                goLightProjector.SetActive(false);
            }
            


            GameObject goHeroProjector = GameObject.Find("projector");
            if (goHeroProjector != null)
            {
                goHeroProjector.SetActive(false);
            }

        }
        /// <summary>
        /// Swaps a shader only on an exact name match, unlike the substring checks above. It edits
        /// shared materials, so every renderer using them changes.
        /// </summary>
        public static void ChangeShader<T>(GameObject goParent, string findShader, string changeShader) where T : Component
        {
            T[] refRenderer = goParent.GetComponentsInChildren<T>(true);
            int nRederCount = refRenderer.Length;
            for (int i = 0; i < nRederCount; ++i)
            {
                T currRenderer = refRenderer[i];
                Renderer rdrRendere = currRenderer.GetComponent<Renderer>();
                int nMatCount = rdrRendere.sharedMaterials.Length;
                for (int j = 0; j < nMatCount; ++j)
                {
                    Material currMat = rdrRendere.sharedMaterials[j];
                    if (currMat == null || currMat.shader == null)
                        continue;
                    if (currMat.shader.name.Equals(findShader))
                        currMat.shader = Shader.Find(changeShader);
                }
            }
        }
        /// <summary>
        /// Sets renderQueue on every non-null shared material, so every other renderer using those
        /// materials changes as well.
        /// </summary>
        public static void SetRenderQueue<T>(GameObject goParent, int renderQ) where T : Component
        {
            T[] refRenderer = goParent.GetComponentsInChildren<T>(true);
            int nRederCount = refRenderer.Length;
            for (int i = 0; i < nRederCount; ++i)
            {
                T currRenderer = refRenderer[i];
                Renderer rdrRendere = currRenderer.GetComponent<Renderer>();
                int nMatCount = rdrRendere.sharedMaterials.Length;
                for (int j = 0; j < nMatCount; ++j)
                {
                    Material currMat = rdrRendere.sharedMaterials[j];
                    if (currMat != null)
                        currMat.renderQueue = renderQ;
                }
            }
        }
		/// <summary>
		/// Only the first SkinnedMeshRenderer that GetComponentInChildren returns is changed. With
		/// the default IsActive = false, light probes are turned off.
		/// </summary>
		public static void LightProbSetInChild(GameObject go3DCharacterModel, bool IsActive = false)
		{
			SkinnedMeshRenderer skinnedMeshRenderer = go3DCharacterModel.GetComponentInChildren<SkinnedMeshRenderer>();
			if(skinnedMeshRenderer != null)
			{
				skinnedMeshRenderer.useLightProbes = IsActive;
			}
			else
			{
				UnityEngine.Debug.LogError("skinnedMeshRenderer == null");
			}
		}			
		/// <summary>
		/// Adds the DesaturateEffect lazily, only when turning it on, with full desaturation. Later
		/// calls reuse that component and only toggle enabled. Turning it off when none exists does
		/// nothing.
		/// </summary>
		public static void EnabledGrayScale(bool onOff){
			if (Camera.main == null || Camera.main.gameObject == null) {
				return;
			}
           
			DesaturateEffect desat = Camera.main.gameObject.GetComponent<DesaturateEffect>();
			if (desat == null && onOff) {
				desat = Camera.main.gameObject.AddComponent<DesaturateEffect>();    
				desat.shader = Shader.Find("Hidden/Desaturate Effect");
				desat.desaturateAmount = 1.0f;
			}

			if (desat != null) {
				desat.enabled = onOff;
			}
		}
    }
}
