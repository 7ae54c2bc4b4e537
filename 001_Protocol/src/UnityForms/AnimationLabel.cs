/*
 * Animates a button-derived label or its image with per-frame state machines: text or an image
 * slides in from one side, holds for a delay, then fades out, or content starts enlarged and
 * shrinks back into place. A Start method records a mode, scale and delay and arms
 * m_bSetAnimation; each visible Update then dispatches on m_eMode to one routine, which advances
 * the m_eRoop phase by at most one step. The routines share the step, total and resting-position
 * fields, so one animation plays at a time and each start rewinds the phase to e01_INITIALIZE.
 * When a routine reports eFINISH, Update clears the mode and calls OnAnimationFinishDelegate once.
 * While armed, Update also rebuilds the text clipping rectangle from the margin corners that
 * SetMargins and SetSize keep.
 */
using UnityEngine;

namespace UnityForms
{
    public class AnimationLabel : EzUIButton {
        /// <summary>
        /// Callback with no arguments; Update calls it once per finished run, after the mode has
        /// already been reset to eNULL.
        /// </summary>
        public delegate void AnimationHandler();	// animation을 끝났는지 Delegate로 체크하는 부분.
        public AnimationHandler OnAnimationFinishDelegate;

        /// <summary>
        /// Mode being played; Update switches on it, a routine sets it to eFINISH, and Update then
        /// drops it to eNULL.
        /// </summary>
        private eLabelAnimationMode		m_eMode				= eLabelAnimationMode.eNULL;
        /// <summary>
        /// Copy of the last requested mode, so StartAnimation can replay it after m_eMode has been
        /// consumed.
        /// </summary>
        private eLabelAnimationMode		m_eModeOrignal		= eLabelAnimationMode.eNULL;
        /// <summary>
        /// Scratch slide target rewritten every frame; the text flows take its y and z from the
        /// resting position.
        /// </summary>
        private Vector3					newPos				= Vector3.zero;
        /// <summary>
        /// Clipping area in world space, rebuilt by CalcClippingRect and handed to spriteText.
        /// </summary>
        protected Rect3D 				clientClippingRect;
        /// <summary>
        /// Local corners of the margin-inset box; both stay zero until SetMargins first runs.
        /// </summary>
        private Vector2 				marginTopLeft;
        private Vector2 				marginBottomRight;
        /// <summary>
        /// Inset applied on each side, 6 units left and right by default and none vertically.
        /// </summary>
        private Vector2 				margins				= new Vector2(6, 0);
        /// <summary>
        /// Armed flag: Update does nothing while it is false, and only the Update that finds the
        /// mode at eNULL clears it.
        /// </summary>
        public	bool					m_bSetAnimation		= false;
        /// <summary>
        /// Phase of the current routine, advanced at most one step per visible frame.
        /// </summary>
        private eAnimationRoop			m_eRoop				= eAnimationRoop.e01_INITIALIZE;
        /// <summary>
        /// Text that the text flows and STAMP mode 0 write into Text at their first phase, and the
        /// image key the image routines look up.
        /// </summary>
        private string					m_szTextOrignal		= string.Empty;
        private string					m_szTextureKeyOrignal= string.Empty;
        /// <summary>
        /// When set, every image routine uses this instead of the image key.
        /// </summary>
        private Texture2D m_texture2D			= null;				// stamp texture mode에서 사용하는 texture
        /// <summary>
        /// Resting position: the sprite text's local position for the text flows, but a GetLocation
        /// value with y negated for the image flows and STAMP, which then pass it back to
        /// SetLocation.
        /// </summary>
        private Vector3					v3PosOrignal		= Vector3.zero;
        /// <summary>
        /// Width and height recorded when an image flow starts; STAMP centres against it but never
        /// sets it.
        /// </summary>
        public	Vector2					v2FormSize			= Vector2.zero;// size backup용
        /// <summary>
        /// Per-frame step: one tenth of the width in the flows, or the scale decrement in STAMP.
        /// </summary>
        private float					m_fAdd				= 0;// 애니매이션 기초 가산 값
        /// <summary>
        /// Distance grown so far during the slide, then reset to 1 and reused as the alpha during
        /// the fade.
        /// </summary>
        private float					m_fAddTotal			= 0;// 애니매이션 기초 가산 값
        /// <summary>
        /// Full width the UV extent grows toward: the looked-up UVs.width for a key, or the pixel
        /// width of a direct Texture2D; stays 0 if the key lookup finds nothing.
        /// </summary>
        private float					m_fAddTotal_DrawTexture = 0;// texture draw에서 add 값
        /// <summary>
        /// Live STAMP scale, reduced every frame, and the requested starting scale that
        /// StartAnimation restores it from.
        /// </summary>
        private float					m_fScaleSize	    = 0;// 이미지를 줄이는 값
        private float					m_fScaleSizeOrignal	= 0;
        /// <summary>
        /// Hold time in real seconds for the flows; in STAMP it instead sets the shrink length at
        /// 15 frames per unit.
        /// </summary>
        private float					m_fDelayTime		= 0;// 몇초간 기다리는가
        /// <summary>
        /// Real time at which the hold phase began.
        /// </summary>
        private float					m_fCheckTime		= 0;// 텀 체크
        /// <summary>
        /// Vectors passed to SetTextureUVs; the image flows move the first x and grow the second x
        /// in step with the label's width.
        /// </summary>
        private Vector2					m_v2TextureTopLeft	= Vector2.zero;
        private Vector2					m_v2TextureRightButtom = Vector2.zero;

        // STAMP
        private Vector3					v3StampCenterPos	= Vector3.zero;
        private Vector2					v2StampCenterPos	= Vector2.zero;

        /// <summary>
        /// Phases: the flows go e01 to e04 and then e99; STAMP goes e01 to e03, then e99, and
        /// rewinds itself to e01.
        /// </summary>
        private enum eAnimationRoop {
            e00_WAIT = 0,
            e01_INITIALIZE = 1,
            e02_RUN = 2,
            e03_RUN = 3,
            e04_RUN = 4,
            e05_RUN = 5,
            e06_RUN = 6,
            e07_RUN = 7,
            e08_RUN = 8,
            e09_RUN = 9,
            e10_RUN = 10,
            e99_FINISH = 11,
        }

        /// <summary>
        /// Stores mode, scale and delay as live values and as copies and rewinds to e01_INITIALIZE,
        /// but does not arm the animation; Update plays it only after StartAnimation or a
        /// StartAnimationXXX call.
        /// </summary>
        public void SetAnimationDefaultSetting(eLabelAnimationMode eMode, float fScaleSize, float fDelayTime) {
            m_eModeOrignal      = eMode;
            m_eMode             = eMode;
            m_eRoop             = eAnimationRoop.e01_INITIALIZE;
            m_fScaleSizeOrignal = fScaleSize;
            m_fScaleSize        = fScaleSize;
            m_fDelayTime        = fDelayTime;
        }

        /// <summary>
        /// Creates a new GameObject at the given world position and attaches this component to it;
        /// no text, image, size or mode is set.
        /// </summary>
        public static AnimationLabel Create(string name, Vector3 pos) {
            GameObject animatedLabel = new GameObject(name);
            animatedLabel.transform.position = pos;
            AnimationLabel animationLabel = (AnimationLabel) animatedLabel.AddComponent(typeof(AnimationLabel));
            return animationLabel;
        }

        /// <summary>
        /// Write-only; the text is copied into Text only at a run's first phase, so a change shows
        /// on the next start.
        /// </summary>
        public string TextOrignal { set { m_szTextOrignal = value; } }

        /// <summary>
        /// Write-only image key, used when no Texture2D has been supplied.
        /// </summary>
        public string TextrueKeyOrignal { set { m_szTextureKeyOrignal = value; } }

        public override string Text {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// Rebuilds the inset corners from the centre point and the current size. Example: centre
        /// (0,0), width 100, height 20 and margins (6,0) give top-left (-44,10) and bottom-right
        /// (44,-10). The Vector3 results go into Vector2 fields, so z is dropped.
        /// </summary>
        public void SetMargins(Vector2 marg) {
            margins = marg;
            Vector3 centerpoint = GetCenterPoint();
            marginTopLeft       = new Vector3(centerpoint.x + margins.x - (width * 0.5f), centerpoint.y - margins.y + (height * 0.5f));
            marginBottomRight   = new Vector3(centerpoint.x - margins.x + (width * 0.5f), centerpoint.y + margins.y - (height * 0.5f));
        }

        /// <summary>
        /// Turns the margin box into the text's world clipping rectangle; runs every armed frame,
        /// so the clip follows the size and position changes the routines make.
        /// </summary>
        public void CalcClippingRect() {
            if (spriteText == null) { return; }

            Vector3 localMarginTopLeft = marginTopLeft;
            Vector3 localMarginBottomRight = marginBottomRight;
            // When the base has its own clip, its edges are clamped into the margin box, giving
            // the overlap of the two. Example: margin x range -44..44 and clip x range -20..60
            // give -20..44.
            if (this.clipped) {
                Vector3 v1 = localMarginTopLeft;
                Vector3 v2 = localMarginBottomRight;
                localMarginTopLeft.x = Mathf.Clamp(localClipRect.x, v1.x, v2.x);
                localMarginBottomRight.x = Mathf.Clamp(localClipRect.xMax, v1.x, v2.x);
                localMarginTopLeft.y = Mathf.Clamp(localClipRect.yMax, v2.y, v1.y);
                localMarginBottomRight.y = Mathf.Clamp(localClipRect.y, v2.y, v1.y);
            }
            // MinMaxRect takes xmin, ymin, xmax, ymax, so bottom-right y is the minimum and
            // top-left y the maximum; MultFast with localToWorldMatrix then moves the rect into
            // world space before assignment.
            this.clientClippingRect.FromRect(Rect.MinMaxRect(localMarginTopLeft.x, localMarginBottomRight.y, localMarginBottomRight.x, localMarginTopLeft.y));
            this.clientClippingRect.MultFast(transform.localToWorldMatrix);
            spriteText.ClippingRect = this.clientClippingRect;
        }

        /// <summary>
        /// Base resize first, then the margin corners are rebuilt from the new width and height;
        /// without spriteText the corners are left unchanged.
        /// </summary>
        public override void SetSize(float width, float height) {
            base.SetSize(width, height);
            if (spriteText) { this.SetMargins(this.margins); }
        }

        /// <summary>
        /// Passing null sends the image routines back to the image key.
        /// </summary>
        public void SetAnimationTexture(Texture2D texture2D) {
            m_texture2D = texture2D;
        }

        /// <summary>
        /// Replays the last configured mode and scale from the stored copies, keeping the last
        /// delay. RestoreFlowText runs first, so an interrupted text slide does not carry its
        /// offset into the next resting position.
        /// </summary>
        public void StartAnimation() {
            RestoreFlowText();
            m_bSetAnimation     = true;
            m_fScaleSize        = m_fScaleSizeOrignal;
            m_eMode             = m_eModeOrignal;
            m_eRoop             = eAnimationRoop.e01_INITIALIZE;
        }

        /// <summary>
        /// Each wrapper only picks a mode; the flows pass scale 0 because only STAMP reads the
        /// scale.
        /// </summary>
        public void StartAnimationFLOW_Left(float fDelayTime) {
            this.StartAnimationSetting(eLabelAnimationMode.eFLOW_LEFT, 0, fDelayTime);
        }

		public void StartAnimationFLOW_Right(float fDelayTime){
			this.StartAnimationSetting(eLabelAnimationMode.eFLOW_RIGHT, 0, fDelayTime);
		}	
		
		public void StartAnimationFLOW_Left_Texture(float fDelayTime) {
			this.StartAnimationSetting(eLabelAnimationMode.eFLOW_LEFT_TEXTURE, 0, fDelayTime);
        }

        public void StartAnimationFLOW_Right_Texture(float fDelayTime) {
            this.StartAnimationSetting(eLabelAnimationMode.eFLOW_RIGHT_TEXTURE, 0, fDelayTime);
        }

        /// <summary>
        /// fScaleSize is the starting enlargement; any value at or below 1 ends the shrink on its
        /// first step at scale 1.
        /// </summary>
        public void StartAnimationSTAMP(float fScaleSize, float fDelayTime) {
            this.StartAnimationSetting(eLabelAnimationMode.eSTAMP, fScaleSize, fDelayTime);
        }

        public void StartAnimationSTAMP_Texture(float fScaleSize, float fDelayTime) {
            this.StartAnimationSetting(eLabelAnimationMode.eSTAMP_TEXTURE, fScaleSize, fDelayTime);
        }

        /// <summary>
        /// Removes an attached BoxCollider; Unity's Destroy takes effect after the current frame,
        /// so the collider is still present until then.
        /// </summary>
        public void DeleteBoxCollider() {
            if (null != this.gameObject.GetComponent(typeof(BoxCollider))) {
                BoxCollider kBoxCollider = this.gameObject.GetComponent<BoxCollider>();
                if (null != kBoxCollider) {
                    GameObject.Destroy(kBoxCollider);
                }
            }
        }

        /// <summary>
        /// Only a text flow stopped mid-slide (e02) has the sprite text away from rest; in e03 and
        /// e04 it already sits at v3PosOrignal, and the image flows and STAMP move the label
        /// itself, so those cases are left alone.
        /// </summary>
        private void RestoreFlowText() {
            if (m_bSetAnimation && m_eRoop == eAnimationRoop.e02_RUN && null != spriteText &&
                (m_eMode == eLabelAnimationMode.eFLOW_LEFT || m_eMode == eLabelAnimationMode.eFLOW_RIGHT)) {
                spriteText.transform.localPosition = v3PosOrignal;
            }
        }

        /// <summary>
        /// Restore must read the old mode and phase before SetAnimationDefaultSetting overwrites
        /// them.
        /// </summary>
        private void StartAnimationSetting(eLabelAnimationMode eMode, float fScaleSize, float fDelayTime) {
            RestoreFlowText();
            m_bSetAnimation = true;
            SetAnimationDefaultSetting(eMode, fScaleSize, fDelayTime);
        }

        #region 함수
		/// <summary>
		/// Per-frame driver. A hidden label freezes, but the hold phase compares real time, so time
		/// spent hidden still counts toward the delay.
		/// </summary>
		public void	Update () {
			if(this.Visible == false) { return; }		// 보이지 않으면 스킵
			if(null == this.spriteText) { return; }
			if(m_bSetAnimation == false) { return; }	// 셋팅 되어 있으면...

			// A finished or never-set mode disarms here, one frame after the finish callback.
			if(m_eMode == eLabelAnimationMode.eNULL) {
				m_bSetAnimation = false;
				return;
			}
			else if(m_eMode == eLabelAnimationMode.eFLOW_LEFT) {
				FLOW_LEFT();
			}
			else if(m_eMode == eLabelAnimationMode.eFLOW_LEFT_TEXTURE) {
                FLOW_LEFT_TEXTURE();
            }
			else if(m_eMode == eLabelAnimationMode.eFLOW_RIGHT) {
                FLOW_RIGHT();
            }
			else if(m_eMode == eLabelAnimationMode.eFLOW_RIGHT_TEXTURE) {
				FLOW_RIGHT_TEXTURE();
			}			
			else if(m_eMode == eLabelAnimationMode.eSTAMP) {
                // Argument 0 shows the text, 1 the image.
                STAMP(0);
            }
            else if (m_eMode == eLabelAnimationMode.eSTAMP_TEXTURE) {
                STAMP(1);
            }

			// Checked after the dispatch, so the frame whose routine sets eFINISH also resets it
			// and fires the callback. The mode is cleared before the call, so a Start method
			// called from the callback keeps its new mode.
			if(m_eMode == eLabelAnimationMode.eFINISH) {
				m_eMode = eLabelAnimationMode.eNULL;
				
				if(this.OnAnimationFinishDelegate != null) {
					OnAnimationFinishDelegate();
				}
			}

			// Still true on the finish frame, so clipping is refreshed once more.
			if(m_bSetAnimation == true) {
				CalcClippingRect();
			}
		}
		
        /// <summary>
        /// Picks the image routine from the base's inverse mode: LEFT_TO_RIGHT keeps the label in
        /// place and reveals the image from its right edge, and the default moves the label in from
        /// the right.
        /// </summary>
        private void		FLOW_LEFT_TEXTURE() {
            if (m_bSetAnimation == true) {
                if (IsInverseMode(INVERSE_MODE.LEFT_TO_RIGHT)) {
                    FLOW_LEFT_TEXTURE_INVERSE_LeftToRight();
                }
                else if (IsInverseMode(INVERSE_MODE.TOP_TO_BOTTOM)) {
                    Debug.Log("JMH - FLOW_LEFT_TEXTURE() : INVERSE_MODE.TOP_TO_BOTTOM - 이건 사용 안함");
                }
                else if (IsInverseMode(INVERSE_MODE.TOPLEFT_TO_BOTTOMRIGHT)) {
                    Debug.Log("JMH - FLOW_LEFT_TEXTURE() : INVERSE_MODE.TOPLEFT_TO_BOTTOMRIGHT - 이건 사용 안함");
                }
                else {
                    FLOW_LEFT_TEXTURE_INVERSE_NULL();
                }
            }
        }

        /// <summary>
        /// Default left image flow: the label starts one width to the right with zero width, then
        /// each frame widens by m_fAdd and moves left by the same amount, while the shown part of
        /// the image grows in proportion. Example: width 100 gives nine steps of 10, then steps of
        /// 10/3 until the label is back at its start.
        /// </summary>
        private void		FLOW_LEFT_TEXTURE_INVERSE_NULL() {
            if (m_eRoop == eAnimationRoop.e01_INITIALIZE) {
                SetAlpha(1f);

                v2FormSize.x = width;
                v2FormSize.y = height;
                m_fAddTotal = 0.0f;
                m_fAdd = width / 10.0f;
                m_fAddTotal_DrawTexture = 0.0f;
                // y is negated here, and every later SetLocation in this routine receives the
                // negated value.
                v3PosOrignal = this.GetLocation();
                v3PosOrignal.y *= -1;

                newPos.x = v3PosOrignal.x + v2FormSize.x;
                SetLocation(newPos.x, v3PosOrignal.y);

                // Texture를 직접 사용 하지 않는 다면...
                if (null == m_texture2D) {
                    // The key's UVs give the left start, top and full width; if no entry is found,
                    // the UV vectors keep their previous values and the extent step is 0.
                    UIBaseInfoLoder kUIBaseInfoLoder = NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary(m_szTextureKeyOrignal);
                    if (kUIBaseInfoLoder != null) {
                        m_v2TextureTopLeft.x = kUIBaseInfoLoder.UVs.x;
                        m_v2TextureTopLeft.y = kUIBaseInfoLoder.UVs.y + kUIBaseInfoLoder.UVs.height;

                        m_fAddTotal_DrawTexture = kUIBaseInfoLoder.UVs.width;

                        m_v2TextureRightButtom.x = 0.0f;
                        m_v2TextureRightButtom.y = kUIBaseInfoLoder.UVs.height;
                    }
                    // UVs
                    SetTexture(m_szTextureKeyOrignal); // 중요 ~!
                }
                // 어떤 이미지를 사용 할 것 인지??
                else {
                    m_v2TextureTopLeft.x = 0.0f;
                    m_v2TextureTopLeft.y = m_texture2D.height;

                    m_fAddTotal_DrawTexture = m_texture2D.width;

                    m_v2TextureRightButtom.x = 0.0f;
                    m_v2TextureRightButtom.y = m_texture2D.height;

                    SetTexture(m_texture2D); // 중요 ~!
                }

                // Width starts at 0, so nothing shows before the first step.
                SetSize(m_fAddTotal, height); // UVs Aspect
                SetTextureUVs(m_v2TextureTopLeft, m_v2TextureRightButtom);


                m_eRoop = eAnimationRoop.e02_RUN;
            }
            else if (m_eRoop == eAnimationRoop.e02_RUN) {
                // The slide ends once the label is back at or left of its resting x.
                if (v3PosOrignal.x >= GetLocation().x) {
                    m_eRoop = eAnimationRoop.e03_RUN;
                    m_fAddTotal = 1.0f;
                    m_fCheckTime = Time.realtimeSinceStartup;
                }
                else {
                    // After nine full steps (90% of the width) the step drops to a third, so the
                    // last tenth takes about three frames; the UV extent uses the same split, so
                    // fast steps cover 0.9 of the image width and slow steps the remaining 0.1.
                    if (m_fAddTotal >= m_fAdd * 9) {
                        m_fAddTotal += (m_fAdd / 3.0f);
                        m_v2TextureRightButtom.x += (m_fAddTotal_DrawTexture / 10.0f / 3.0f);
                    }
                    else {
                        m_fAddTotal += m_fAdd;
                        m_v2TextureRightButtom.x += (m_fAddTotal_DrawTexture / 10.0f);
                    }

                    newPos.x = v3PosOrignal.x + v2FormSize.x - m_fAddTotal;
                    // Clamped so float overshoot never puts the label past its resting x.
                    if (v3PosOrignal.x >= newPos.x) {
                        newPos.x = v3PosOrignal.x;
                    }

                    SetLocation(newPos.x, v3PosOrignal.y);
                    SetSize(m_fAddTotal, height); // UVs Aspect
                    SetTextureUVs(m_v2TextureTopLeft, m_v2TextureRightButtom);
                }
            }
            else if (m_eRoop == eAnimationRoop.e03_RUN) {
                // Waits m_fDelayTime real seconds, independent of frame rate, unlike the slide and
                // fade, which advance per frame.
                if (Time.realtimeSinceStartup - m_fCheckTime > m_fDelayTime) {
                    m_eRoop = eAnimationRoop.e04_RUN;
                }
            }
            else if (m_eRoop == eAnimationRoop.e04_RUN) {
                // m_fAddTotal is now the alpha: starting at 1 and losing 0.05 per frame, it
                // reaches 0 after about 20 frames, and the last value is forced to 0.
                if (m_fAddTotal <= 0.0f) {
                    m_fAddTotal = 0.0f;

                    m_eRoop = eAnimationRoop.e99_FINISH;
                }
                else {
                    m_fAddTotal -= 0.05f;
                }

                SetAlpha(m_fAddTotal);
            }
            else if (m_eRoop == eAnimationRoop.e99_FINISH) {
                m_eMode = eLabelAnimationMode.eFINISH;
            }
        }

        /// <summary>
        /// Left-to-right variant: the label is not moved; the first UV x starts at the image's
        /// right edge and moves left as the extent and the width grow, so the right part of the
        /// image shows first and the shown part spreads leftward.
        /// </summary>
        private void		FLOW_LEFT_TEXTURE_INVERSE_LeftToRight() {
            if (m_eRoop == eAnimationRoop.e01_INITIALIZE) {
                SetAlpha(1f);

                v2FormSize.x = width;
                v2FormSize.y = height;
                m_fAddTotal = 0.0f;
                m_fAdd = width / 10.0f;
                m_fAddTotal_DrawTexture = 0.0f;

                // Texture를 직접 사용 하지 않는 다면...
                if (null == m_texture2D) {
                    UIBaseInfoLoder kUIBaseInfoLoder = NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary(m_szTextureKeyOrignal);
                    if (kUIBaseInfoLoder != null) {
                        // Right edge of the image area (x + width); each step moves it left by the
                        // same amount the extent grows.
                        m_v2TextureTopLeft.x = kUIBaseInfoLoder.UVs.x + kUIBaseInfoLoder.UVs.width;
                        m_v2TextureTopLeft.y = kUIBaseInfoLoder.UVs.y + kUIBaseInfoLoder.UVs.height;

                        m_fAddTotal_DrawTexture = kUIBaseInfoLoder.UVs.width;

                        m_v2TextureRightButtom.x = 0.0f;
                        m_v2TextureRightButtom.y = kUIBaseInfoLoder.UVs.height;
                    }
                    // UVs
                    SetTexture(m_szTextureKeyOrignal); // 중요 ~!
                }
                // 어떤 이미지를 사용 할 것 인지??
                else {
                    m_v2TextureTopLeft.x = m_texture2D.width;
                    m_v2TextureTopLeft.y = m_texture2D.height;

                    m_fAddTotal_DrawTexture = m_texture2D.width;

                    m_v2TextureRightButtom.x = 0.0f;
                    m_v2TextureRightButtom.y = m_texture2D.height;

                    SetTexture(m_texture2D); // 중요 ~!
                }

                SetSize(m_fAddTotal, height); // UVs Aspect
                SetTextureUVs(m_v2TextureTopLeft, m_v2TextureRightButtom);


                m_eRoop = eAnimationRoop.e02_RUN;
            }
            else if (m_eRoop == eAnimationRoop.e02_RUN) {
                // Ends when the extent reaches the full image width; float error can leave it just
                // short after the twelve steps, costing one more slow step. If the lookup failed,
                // the width is 0 and this ends on the first run frame with the label still zero
                // wide.
                if (m_v2TextureRightButtom.x >= m_fAddTotal_DrawTexture) {
                    m_eRoop = eAnimationRoop.e03_RUN;
                    m_fAddTotal = 1.0f;
                    m_fCheckTime = Time.realtimeSinceStartup;
                }
                else {
                    if (m_fAddTotal >= m_fAdd * 9) {
                        m_fAddTotal += (m_fAdd / 3.0f);
                        m_v2TextureTopLeft.x -= (m_fAddTotal_DrawTexture / 10.0f / 3.0f);
                        m_v2TextureRightButtom.x += (m_fAddTotal_DrawTexture / 10.0f / 3.0f);
                    }
                    else {
                        m_fAddTotal += m_fAdd;
                        m_v2TextureTopLeft.x -= (m_fAddTotal_DrawTexture / 10.0f);
                        m_v2TextureRightButtom.x += (m_fAddTotal_DrawTexture / 10.0f);
                    }

                    newPos.x = v3PosOrignal.x + v2FormSize.x - m_fAddTotal;
                    if (v3PosOrignal.x >= newPos.x) {
                        newPos.x = v3PosOrignal.x;
                    }

                    SetSize(m_fAddTotal, height); // UVs Aspect
                    SetTextureUVs(m_v2TextureTopLeft, m_v2TextureRightButtom);
                }
            }
            else if (m_eRoop == eAnimationRoop.e03_RUN) {
                if (Time.realtimeSinceStartup - m_fCheckTime > m_fDelayTime) {
                    m_eRoop = eAnimationRoop.e04_RUN;
                }
            }
            else if (m_eRoop == eAnimationRoop.e04_RUN) {
                if (m_fAddTotal <= 0.0f) {
                    m_fAddTotal = 0.0f;

                    m_eRoop = eAnimationRoop.e99_FINISH;
                }
                else {
                    m_fAddTotal -= 0.05f;
                }

                SetAlpha(m_fAddTotal);
            }
            else if (m_eRoop == eAnimationRoop.e99_FINISH) {
                m_eMode = eLabelAnimationMode.eFINISH;
            }
        }

        /// <summary>
        /// Text slide from the right: the sprite text is placed one label width right of its
        /// resting local position, steps back by width/10 per frame, slowing to width/30 for the
        /// last tenth, then holds and fades. Example: width 100 gives offsets 100, 90, ..., 10,
        /// then 6.67, 3.33, 0.
        /// </summary>
        private void		FLOW_LEFT() {
			if(m_bSetAnimation == true) {
				if(m_eRoop == eAnimationRoop.e01_INITIALIZE) {
					// The stored text is written back at the start of every run.
					base.Text		= m_szTextOrignal;
					SetAlpha(1f);
					
					m_fAdd			= this.width / 10.0f;
					m_fAddTotal		= 0.0f;
					// The resting local position. newPos takes its y and z from it and is given a
					// new x.
					v3PosOrignal	= spriteText.transform.localPosition;
					newPos			= v3PosOrignal;
					newPos.x		= spriteText.transform.localPosition.x + this.width;
					spriteText.transform.localPosition = newPos;
					
					m_eRoop		= eAnimationRoop.e02_RUN;
				}
				else if(m_eRoop == eAnimationRoop.e02_RUN) {
					// Once the text reaches the resting x, m_fAddTotal is reset to 1 so it can
					// serve as the fade's alpha.
					if(v3PosOrignal.x >= spriteText.transform.localPosition.x) {
						m_eRoop		= eAnimationRoop.e03_RUN;
						m_fAddTotal	= 1.0f;
						m_fCheckTime	= Time.realtimeSinceStartup;
					}
					else {
						if(m_fAddTotal >= m_fAdd * 9) {
							m_fAddTotal += (m_fAdd / 3.0f);
						}
						else {
							m_fAddTotal += m_fAdd;
						}
						
						// Recomputed from the resting x each frame rather than accumulated, so the
						// clamp below lands exactly on it.
						newPos.x = v3PosOrignal.x + this.width - m_fAddTotal;
						if(v3PosOrignal.x >= newPos.x) {
							newPos.x = v3PosOrignal.x;
						}
						
						spriteText.transform.localPosition = newPos;
					}
				}
				else if(m_eRoop == eAnimationRoop.e03_RUN) {
					if((Time.realtimeSinceStartup - m_fCheckTime) > m_fDelayTime) {
						m_eRoop = eAnimationRoop.e04_RUN;
					}
				}
				else if(m_eRoop == eAnimationRoop.e04_RUN) {
					if(m_fAddTotal <= 0.0f) {
						m_fAddTotal	= 0.0f;
						
						m_eRoop = eAnimationRoop.e99_FINISH;
					}
					else {
						m_fAddTotal -= 0.05f;
					}
					
					SetAlpha(m_fAddTotal);
				}
				else if(m_eRoop == eAnimationRoop.e99_FINISH) {
					m_eMode = eLabelAnimationMode.eFINISH;
				}
			}
		}
		
		/// <summary>
		/// Mirror of FLOW_LEFT: the text starts one width to the left and moves right, with the
		/// comparisons flipped to &lt;=.
		/// </summary>
		private void		FLOW_RIGHT() {
			if(m_bSetAnimation == true) {
				if(m_eRoop == eAnimationRoop.e01_INITIALIZE) {
					base.Text		= m_szTextOrignal;
					SetAlpha(1f);
					
					m_fAdd			= this.width / 10.0f;
					m_fAddTotal		= 0.0f;
					v3PosOrignal	= spriteText.transform.localPosition;
					newPos			= v3PosOrignal;
					newPos.x		= spriteText.transform.localPosition.x - this.width;
					spriteText.transform.localPosition = newPos;
					
					m_eRoop		= eAnimationRoop.e02_RUN;
				}
				else if(m_eRoop == eAnimationRoop.e02_RUN) {
					if(v3PosOrignal.x <= spriteText.transform.localPosition.x) {
						m_eRoop		= eAnimationRoop.e03_RUN;
						m_fAddTotal	= 1.0f;
						m_fCheckTime	= Time.realtimeSinceStartup;
					}
					else {
						if(m_fAddTotal >= m_fAdd * 9) {
							m_fAddTotal += (m_fAdd / 3.0f);
						}
						else {
							m_fAddTotal += m_fAdd;
						}
						
						newPos.x = v3PosOrignal.x - this.width + m_fAddTotal;
						if(v3PosOrignal.x <= newPos.x) {
							newPos.x = v3PosOrignal.x;
						}
						
						spriteText.transform.localPosition = newPos;
					}
				}
				else if(m_eRoop == eAnimationRoop.e03_RUN) {
					if((Time.realtimeSinceStartup - m_fCheckTime) > m_fDelayTime) {
						m_eRoop = eAnimationRoop.e04_RUN;
					}
				}
				else if(m_eRoop == eAnimationRoop.e04_RUN) {
					if(m_fAddTotal <= 0.0f) {
						m_fAddTotal	= 0.0f;
						
						m_eRoop = eAnimationRoop.e99_FINISH;
					}
					else {
						m_fAddTotal -= 0.05f;
					}
					
					SetAlpha(m_fAddTotal);
				}
				else if(m_eRoop == eAnimationRoop.e99_FINISH) {
					m_eMode = eLabelAnimationMode.eFINISH;
				}
			}
		}
		
		/// <summary>
		/// Mirror dispatch; here LEFT_TO_RIGHT picks the routine that moves the label, and the
		/// default grows it in place.
		/// </summary>
		private void		FLOW_RIGHT_TEXTURE(){
            if (m_bSetAnimation == true) {
                if (IsInverseMode(INVERSE_MODE.LEFT_TO_RIGHT)) {
                    FLOW_RIGHT_TEXTURE_INVERSE_LeftToRight();
                }
                else if (IsInverseMode(INVERSE_MODE.TOP_TO_BOTTOM)) {
                    Debug.Log("JMH - FLOW_RIGHT_TEXTURE() : INVERSE_MODE.TOP_TO_BOTTOM - 이건 사용 안함");
                }
                else if (IsInverseMode(INVERSE_MODE.TOPLEFT_TO_BOTTOMRIGHT)) {
                    Debug.Log("JMH - FLOW_RIGHT_TEXTURE() : INVERSE_MODE.TOPLEFT_TO_BOTTOMRIGHT - 이건 사용 안함");
                }
                else {
                    FLOW_RIGHT_TEXTURE_INVERSE_NULL();
                }
            }
        }

        /// <summary>
        /// Default right image flow: the label is not moved; its width and the shown part of the
        /// image grow together, the image part starting from its right edge, then the label holds
        /// and fades as in the other flows.
        /// </summary>
        private void		FLOW_RIGHT_TEXTURE_INVERSE_NULL() {
            if (m_eRoop == eAnimationRoop.e01_INITIALIZE) {
                SetAlpha(1f);

                v2FormSize.x = width;
                v2FormSize.y = height;
                m_fAddTotal = 0.0f;
                m_fAdd = width / 10.0f;
                m_fAddTotal_DrawTexture = 0.0f;

                // Texture를 직접 사용 하지 않는 다면...
                if (null == m_texture2D) {
                    UIBaseInfoLoder kUIBaseInfoLoder = NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary(m_szTextureKeyOrignal);
                    if (kUIBaseInfoLoder != null) {
                        m_v2TextureTopLeft.x = kUIBaseInfoLoder.UVs.x + kUIBaseInfoLoder.UVs.width;
                        m_v2TextureTopLeft.y = kUIBaseInfoLoder.UVs.y + kUIBaseInfoLoder.UVs.height;

                        m_fAddTotal_DrawTexture = kUIBaseInfoLoder.UVs.width;

                        m_v2TextureRightButtom.x = 0.0f;
                        m_v2TextureRightButtom.y = kUIBaseInfoLoder.UVs.height;
                    }
                    // UVs
                    SetTexture(m_szTextureKeyOrignal); // 중요 ~!
                }
                // 어떤 이미지를 사용 할 것 인지??
                else {
                    m_v2TextureTopLeft.x = m_texture2D.width;
                    m_v2TextureTopLeft.y = m_texture2D.height;

                    m_fAddTotal_DrawTexture = m_texture2D.width;

                    m_v2TextureRightButtom.x = 0.0f;
                    m_v2TextureRightButtom.y = m_texture2D.height;

                    SetTexture(m_texture2D); // 중요 ~!
                }

                SetSize(m_fAddTotal, height); // UVs Aspect
                SetTextureUVs(m_v2TextureTopLeft, m_v2TextureRightButtom);


                m_eRoop = eAnimationRoop.e02_RUN;
            }
            else if (m_eRoop == eAnimationRoop.e02_RUN) {
                // Ends once the width grown so far reaches the width recorded at start.
                if (m_fAddTotal >= v2FormSize.x) {
                    m_eRoop = eAnimationRoop.e03_RUN;
                    m_fAddTotal = 1.0f;
                    m_fCheckTime = Time.realtimeSinceStartup;
                }
                else {
                    if (m_fAddTotal >= m_fAdd * 9) {
                        m_fAddTotal += (m_fAdd / 3.0f);
                        m_v2TextureTopLeft.x -= (m_fAddTotal_DrawTexture / 10.0f / 3.0f);
                        m_v2TextureRightButtom.x += (m_fAddTotal_DrawTexture / 10.0f / 3.0f);
                    }
                    else {
                        m_fAddTotal += m_fAdd;
                        m_v2TextureTopLeft.x -= (m_fAddTotal_DrawTexture / 10.0f);
                        m_v2TextureRightButtom.x += (m_fAddTotal_DrawTexture / 10.0f);
                    }

                    SetSize(m_fAddTotal, height); // UVs Aspect
                    SetTextureUVs(m_v2TextureTopLeft, m_v2TextureRightButtom);
                }
            }
            else if (m_eRoop == eAnimationRoop.e03_RUN) {
                if (Time.realtimeSinceStartup - m_fCheckTime > m_fDelayTime) {
                    m_eRoop = eAnimationRoop.e04_RUN;
                }
            }
            else if (m_eRoop == eAnimationRoop.e04_RUN) {
                if (m_fAddTotal <= 0.0f) {
                    m_fAddTotal = 0.0f;

                    m_eRoop = eAnimationRoop.e99_FINISH;
                }
                else {
                    m_fAddTotal -= 0.05f;
                }

                SetAlpha(m_fAddTotal);
            }
            else if (m_eRoop == eAnimationRoop.e99_FINISH) {
                m_eMode = eLabelAnimationMode.eFINISH;
            }
        }

        /// <summary>
        /// Image moves in from the left: placed one width left of rest with zero width, then
        /// widened and moved right each frame; the first UV x stays at the image's left edge while
        /// the extent grows.
        /// </summary>
        private void FLOW_RIGHT_TEXTURE_INVERSE_LeftToRight() {
            if (m_eRoop == eAnimationRoop.e01_INITIALIZE) {
                SetAlpha(1f);

                v2FormSize.x = width;
                v2FormSize.y = height;
                m_fAddTotal = 0.0f;
                m_fAdd = width / 10.0f;
                m_fAddTotal_DrawTexture = 0.0f;
                // Same negated-y rule as the default left image flow.
                v3PosOrignal = this.GetLocation();
                v3PosOrignal.y *= -1;

                newPos.x = v3PosOrignal.x - v2FormSize.x;
                SetLocation(newPos.x, v3PosOrignal.y);

                // Texture를 직접 사용 하지 않는 다면...
                if (null == m_texture2D) {
                    UIBaseInfoLoder kUIBaseInfoLoder = NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary(m_szTextureKeyOrignal);
                    if (kUIBaseInfoLoder != null) {
                        m_v2TextureTopLeft.x = kUIBaseInfoLoder.UVs.x;
                        m_v2TextureTopLeft.y = kUIBaseInfoLoder.UVs.y + kUIBaseInfoLoder.UVs.height;

                        m_fAddTotal_DrawTexture = kUIBaseInfoLoder.UVs.width;

                        m_v2TextureRightButtom.x = 0.0f;
                        m_v2TextureRightButtom.y = kUIBaseInfoLoder.UVs.height;
                    }
                    // UVs
                    SetTexture(m_szTextureKeyOrignal); // 중요 ~!
                }
                // 어떤 이미지를 사용 할 것 인지??
                else {
                    m_v2TextureTopLeft.x = 0.0f;
                    m_v2TextureTopLeft.y = m_texture2D.height;

                    m_fAddTotal_DrawTexture = m_texture2D.width;

                    m_v2TextureRightButtom.x = 0.0f;
                    m_v2TextureRightButtom.y = m_texture2D.height;

                    SetTexture(m_texture2D); // 중요 ~!
                }

                SetSize(m_fAddTotal, height); // UVs Aspect
                SetTextureUVs(m_v2TextureTopLeft, m_v2TextureRightButtom);


                m_eRoop = eAnimationRoop.e02_RUN;
            }
            else if (m_eRoop == eAnimationRoop.e02_RUN) {
                // The slide ends once the label is back at or right of its resting x.
                if (v3PosOrignal.x <= GetLocation().x) {
                    m_eRoop = eAnimationRoop.e03_RUN;
                    m_fAddTotal = 1.0f;
                    m_fCheckTime = Time.realtimeSinceStartup;
                }
                else {
                    if (m_fAddTotal >= m_fAdd * 9) {
                        m_fAddTotal += (m_fAdd / 3.0f);
                        m_v2TextureRightButtom.x += (m_fAddTotal_DrawTexture / 10.0f / 3.0f);
                    }
                    else {
                        m_fAddTotal += m_fAdd;
                        m_v2TextureRightButtom.x += (m_fAddTotal_DrawTexture / 10.0f);
                    }

                    // Recomputed from the resting x and clamped so it never passes it.
                    newPos.x = v3PosOrignal.x - v2FormSize.x + m_fAddTotal;
                    if (v3PosOrignal.x <= newPos.x) {
                        newPos.x = v3PosOrignal.x;
                    }

                    SetLocation(newPos.x, v3PosOrignal.y);
                    SetSize(m_fAddTotal, height); // UVs Aspect
                    SetTextureUVs(m_v2TextureTopLeft, m_v2TextureRightButtom);
                }
            }
            else if (m_eRoop == eAnimationRoop.e03_RUN) {
                if (Time.realtimeSinceStartup - m_fCheckTime > m_fDelayTime) {
                    m_eRoop = eAnimationRoop.e04_RUN;
                }
            }
            else if (m_eRoop == eAnimationRoop.e04_RUN) {
                if (m_fAddTotal <= 0.0f) {
                    m_fAddTotal = 0.0f;

                    m_eRoop = eAnimationRoop.e99_FINISH;
                }
                else {
                    m_fAddTotal -= 0.05f;
                }

                SetAlpha(m_fAddTotal);
            }
            else if (m_eRoop == eAnimationRoop.e99_FINISH) {
                m_eMode = eLabelAnimationMode.eFINISH;
            }
        }
		
		/// <summary>
		/// Stamp effect: shows the text (siMode 0) or the image (siMode 1) at m_fScaleSize, shrinks
		/// it linearly to 1 while moving from a centred offset back to rest, then finishes two
		/// frames later. It takes about 15 × m_fDelayTime frames; example: scale 2 and delay 1 give
		/// a step of 1/15, so about 15 frames.
		/// </summary>
		private void		STAMP(int siMode) {
			if(m_bSetAnimation == true) {
				if(m_eRoop == eAnimationRoop.e01_INITIALIZE) {
					// Mode가 0면 그냥 Text를 사용한다
					if(siMode == 0) {
						base.Text = m_szTextOrignal;
					}
					// 1면 지정된 Texture를 사용 한다
					else if(siMode == 1) {
						if(null == m_texture2D) {
							SetTexture(m_szTextureKeyOrignal);
						}
						else {
							SetTexture(m_texture2D);
						}
					}

                    // transform을 통해 커지고 작아지고 하는거 같다. 이건 어쩔수 없이 그대로 두도록 하도록 한다.
				    transform.localScale = new Vector3(m_fScaleSize, m_fScaleSize, 1.0f);

					// The position step below uses the same divisor, so scale and position reach
					// their ends on the same frame.
					m_fAdd = (m_fScaleSize - 1.0f) / ((float) 15.0f * m_fDelayTime);
					// Same negated-y rule as the image flows.
					v3PosOrignal = GetLocation();
					v3PosOrignal.y *= -1;
					
					// Offset that centres the enlarged size inside v2FormSize; example: form
					// 100×20, size 100×20 and scale 2 give (-50,-10). v2FormSize is not set here,
					// so it holds whatever an image flow or caller last stored.
					v3StampCenterPos.x = (v2FormSize.x - (width * m_fScaleSize)) / 2.0f;
					v3StampCenterPos.y = (v2FormSize.y - (height * m_fScaleSize)) / 2.0f;
					
					SetLocation(v3StampCenterPos.x, v3StampCenterPos.y);

					// Per-frame step from the centred offset toward rest, (rest − start) / frames,
					// written as a negated difference.
					v2StampCenterPos.x = ((v3StampCenterPos.x - v3PosOrignal.x) / ((float) 15.0f * m_fDelayTime)) * (-1);
					v2StampCenterPos.y = ((v3StampCenterPos.y - v3PosOrignal.y) / ((float) 15.0f * m_fDelayTime)) * (-1);
					
					m_eRoop = eAnimationRoop.e02_RUN;
				}
				else if(m_eRoop == eAnimationRoop.e02_RUN) {
					m_fScaleSize -= m_fAdd;
					v3StampCenterPos.x += v2StampCenterPos.x;
					v3StampCenterPos.y += v2StampCenterPos.y;
					
					// At scale 1, scale and position snap to their exact end values; a starting
					// scale at or below 1 lands here on the first step.
					if(1.0f >= m_fScaleSize) {
						m_fScaleSize = 1.0f;
						v3StampCenterPos = v3PosOrignal;
						
						m_eRoop = eAnimationRoop.e03_RUN;
					}

					SetLocation(v3StampCenterPos.x, v3StampCenterPos.y);

                    // transform을 통해 커지고 작아지고 하는거 같다. 이건 어쩔수 없이 그대로 두도록 하도록 한다.
					transform.localScale = new Vector3(m_fScaleSize, m_fScaleSize, 1.0f);
				}
				else if(m_eRoop == eAnimationRoop.e03_RUN) {
					// One idle frame, then e99 rewinds the phase to e01 and reports eFINISH.
					m_eRoop = eAnimationRoop.e99_FINISH;
				}
				else if(m_eRoop == eAnimationRoop.e99_FINISH) {
					m_eRoop = eAnimationRoop.e01_INITIALIZE;
					m_eMode = eLabelAnimationMode.eFINISH;
				}
			}
		}
        #endregion
    }
}
