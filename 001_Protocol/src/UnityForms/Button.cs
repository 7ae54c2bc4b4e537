/*
 * A button control built on EzUIButton whose per-state sprite frames are filled either from a raw
 * texture or from a keyed image entry found in UIImageInfoManager. SetButtonTexture gives every
 * state the whole texture, while SetButtonTextureKey loads the entry's material, sets the button
 * up with it and slices the entry's pixel area into equal-width frames, one per drawn state. Both
 * methods rebuild States and reapply each one to animations by index. TabIndex and Tag share one
 * stored int, and Click exposes the inherited change delegate.
 */
namespace UnityForms
{
    public class Button : EzUIButton
    {
        private int tabIndex;

        public int TabIndex
        {
            get
            {
                return tabIndex;
            }
            set
            {
                tabIndex = value;
            }
        }

        /// <summary>
        /// Tag reads and writes the same field as TabIndex, so setting either one changes both.
        /// </summary>
        public int Tag
        {
            get
            {
                return tabIndex;
            }
            set
            {
                tabIndex = value;
            }
        }

        public static Button Create(string name, UnityEngine.Vector3 pos)
        {
            // Makes a new GameObject at pos and adds this component to it. The cast holds because
            // AddComponent returns the added Button.
            return (Button)new UnityEngine.GameObject(name) { transform = { position = pos } }.AddComponent(typeof(Button));
        }

        public void SetSpriteTileNew(string imgKey)
        {
            UICreateControl.SetSprite(this, imgKey);
        }

        /// <summary>
        /// 등록된 이미지가 없는 경우 텍스쳐로 버튼 이미지 설정
        /// </summary>
        public void SetButtonTexture(UnityEngine.Texture kImage)
        {
            // The full 0..1 UV rect, so every state shows the whole texture.
            UnityEngine.Rect overRect = new UnityEngine.Rect(0.0f, 0.0f, 1.0f, 1.0f);
            for (int i = 0; i < (int)BTN_STATE.MAX_COUNT; ++i)
            {
                // Each state gets one frame with the GUID "Btn" plus its index, and a fresh
                // UVAnimation bound to that state.
                States[i].frameGUIDs = new string[1];
                States[i].frameGUIDs[0] = "Btn" + i;
                States[i].spriteFrames = new CSpriteFrame[1];
                States[i].spriteFrames[0] = new CSpriteFrame();
                States[i].spriteFrames[0].uvs = overRect;
                animations[i] = new UVAnimation();
                animations[i].SetAnim(States[i], i);
            }


            SetTexture((UnityEngine.Texture2D)kImage, "Transparent/VertexLit");
        }

        public void SetButtonTextureKey(string key)
        {
            UIBaseInfoLoder loader = new UIBaseInfoLoder();

            // If the key is not found, the button is left unchanged.
            if (NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary(key, ref loader))
            {
                m_bPattern = loader.Pattern;

                UnityEngine.Material material = Teldetec.Memory.ResourceCache.LoadFromResources(loader.Material) as UnityEngine.Material;

                Setup(width, height, material);

                // The width of one frame in UV units is the entry's pixel width divided by
                // ButtonCount.
                float frameWidth = UIBaseFileManager.GetPixelToUVsWidth(material, loader.UVs.width / loader.ButtonCount);
                // x starts one frame left of the entry, because each loop adds frameWidth before
                // using the rect, so the first state lands on frame one. y is the entry's bottom
                // edge subtracted from 1, turning top-down pixel rows into bottom-up UVs.
                UnityEngine.Rect overRect = new UnityEngine.Rect(UIBaseFileManager.GetPixelToUVsWidth(material, loader.UVs.x) - frameWidth, 1.0f - UIBaseFileManager.GetPixelToUVsHeight(material, loader.UVs.y + loader.UVs.height), frameWidth, UIBaseFileManager.GetPixelToUVsHeight(material, loader.UVs.height));
                // downRect is the second frame, which the last branch gives to states that have no
                // frame of their own.
                UnityEngine.Rect downRect = new UnityEngine.Rect(overRect);
                downRect.x = downRect.x + frameWidth;

                if (loader.ButtonCount == (int)BTN_STATE.MAX_COUNT)
                {
                    // normal, press, over, disable
                    for (int i = 0; i < (int)BTN_STATE.MAX_COUNT; ++i)
                    {
                        States[i].spriteFrames = new CSpriteFrame[1];
                        States[i].spriteFrames[0] = new CSpriteFrame();
                        overRect.x = overRect.x + frameWidth;
                        States[i].spriteFrames[0].uvs = overRect;
                        animations[i].SetAnim(States[i], i);
                    }
                }
                else if (loader.ButtonCount == (int)BTN_STATE.DISABLE)
                {
                    // normal, press, disable
                    for (int i = 0; i < (int)BTN_STATE.MAX_COUNT; ++i)
                    {
                        States[i].spriteFrames = new CSpriteFrame[1];
                        States[i].spriteFrames[0] = new CSpriteFrame();
                        // Only MOUSEOVER skips the advance, so it shows the same frame as the
                        // state before it in the loop.
                        if (i != (int)BTN_STATE.MOUSEOVER)
                        {
                            overRect.x = overRect.x + frameWidth;
                        } // if
                        States[i].spriteFrames[0].uvs = overRect;
                        animations[i].SetAnim(States[i], i);
                    } // for
                }
                else if (loader.ButtonCount == 2)
                {
                    // normal, press
                    for (int i = 0; i < (int)BTN_STATE.MAX_COUNT; i++)
                    {
                        States[i].spriteFrames = new CSpriteFrame[1];
                        States[i].spriteFrames[0] = new CSpriteFrame();
                        // Only states 0 and 1 advance, so states 2 and 3 repeat frame two, the
                        // press frame.
                        if (loader.ButtonCount > i)
                        {
                            overRect.x = overRect.x + frameWidth;
                        }

                        States[i].spriteFrames[0].uvs = overRect;
                        animations[i].SetAnim(States[i], i);
                    }
                }
                else
                {
                    // normal,press, over, disable
                    for (int i = 0; i < 4; i++)
                    {
                        States[i].spriteFrames = new CSpriteFrame[1];
                        States[i].spriteFrames[0] = new CSpriteFrame();
                        overRect.x = overRect.x + frameWidth;
                        // States past ButtonCount take downRect. For example, with ButtonCount 1,
                        // state 0 gets frame one and states 1 to 3 get the slot right of it.
                        if (loader.ButtonCount <= i)
                        {
                            States[i].spriteFrames[0].uvs = downRect;
                        }
                        else
                        {
                            States[i].spriteFrames[0].uvs = overRect;
                        }
                        animations[i].SetAnim(States[i], i);
                    }
                }

                // Return Normal상태로 Reset
                PlayAnim((int)BTN_STATE.NORMAL, 0);
                // The tile size uses the pixel width of one frame and the entry's full pixel
                // height.
                SetSpriteTile(loader.Tile, loader.UVs.width / loader.ButtonCount, loader.UVs.height);
            }
        }

        // C#식을 따르는 이벤트
        public EZValueChangedDelegate Click
        {
            get { return changeDelegate; }
            // Assigning Click replaces any earlier handler instead of adding to it.
            set { changeDelegate = value; }
        }
    }
}
