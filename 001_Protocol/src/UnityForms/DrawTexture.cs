using System.Collections;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// An image control of a window: a texture, a UI image by key (UIImageInfoManager), or a
    /// picture loaded from the data folder. It can fade to and from black, turn about its centre,
    /// and play the moves of the battle replay's portraits.
    /// </summary>
    public class DrawTexture : AutoSpriteControlBase
    {
        public delegate void CompleteDelegate(int num);

        /// <summary>
        /// Told, with CompeteNum, when a move (ObjectMove) or an attack motion
        /// (TweenAttackAnimation) ends.
        /// </summary>
        public CompleteDelegate OnComplete;
        public int CompeteNum;
        /// <summary>
        /// Where the image moves to (local position), and where ControlMove brings it back to.
        /// </summary>
        public Vector3 MovePos;
        public Vector3 CurPos;
        public float MoveTime;
        /// <summary>
        /// The attack motion: the scale the image grows to, in ScaleUpTime seconds, before it
        /// shrinks back in ScaleDownTime seconds while moving to MovePos.
        /// </summary>
        public float ScaleSize = 1f;
        public float ScaleUpTime;
        public float ScaleDownTime;

        private enum eMotion { NONE, MOVE, MOVE_BACK, SCALE_UP, SCALE_DOWN }
        private eMotion m_eMotion = eMotion.NONE;
        private float m_fMotionTime;
        private Vector3 m_vFrom;
        private bool m_bStopScale;
        /// <summary>
        /// Whether the control takes the size of the image it is given.
        /// </summary>
        public bool autoResize = true;
        /// <summary>
        /// The widest the control grows (0: no limit), e.g. a bar that fills to its frame's width.
        /// </summary>
        public float maxWidth;

        private UIBaseInfoLoder m_BaseInfoLoder;
        private string m_strTextureKey = string.Empty;
        private float m_fFadeFrom = -1f;
        private float m_fFadeTo;
        private float m_fFadeTime;
        private float m_fFadeElapsed;

        public static DrawTexture Create(string name, Vector3 pos)
        {
            return (DrawTexture)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(DrawTexture));
        }

        /// <summary>
        /// The UI image the control shows (null: none).
        /// </summary>
        public UIBaseInfoLoder BaseInfoLoderImage
        {
            get { return m_BaseInfoLoder; }
            set
            {
                m_BaseInfoLoder = value;
                if (value != null)
                    SetTexture(value);
            }
        }

        public string TextureKey
        {
            get { return m_strTextureKey; }
        }

        public override void SetSize(float w, float h)
        {
            if (maxWidth > 0f && w > maxWidth)
                w = maxWidth;
            base.SetSize(w, h);
        }

        public void SetTexture(Texture2D texture)
        {
            SetTexture((Texture)texture);
            if (autoResize && texture != null)
                SetSize(texture.width, texture.height);
        }

        /// <summary>
        /// Shows the UI image of the key; a key without an image leaves the control as it was.
        /// </summary>
        public void SetTexture(string imageKey)
        {
            UIBaseInfoLoder info = NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary(imageKey);
            if (info == null)
                return;
            m_strTextureKey = imageKey;
            SetTexture(info);
        }

        public void SetTextureKey(string imageKey)
        {
            SetTexture(imageKey);
        }

        /// <summary>
        /// Shows an image given by its material and its place in the material's texture.
        /// </summary>
        public void SetTexture(UIBaseInfoLoder info)
        {
            if (info == null)
                return;
            m_BaseInfoLoder = info;
            Material material = Teldetec.Memory.ResourceCache.LoadFromResources(info.Material) as Material;
            if (material != null)
            {
                SetMaterial(material);
            }
            int count = info.ButtonCount > 0 ? info.ButtonCount : 1;
            float w = info.UVs.width / count;
            float h = info.UVs.height;
            SetTextureUVs(new Vector2(info.UVs.x, info.UVs.y + h), new Vector2(w, h));
            SetSpriteTile(info.Tile, w, h);
            if (autoResize)
                SetSize(w, h);
        }

        /// <summary>
        /// Loads the picture from the data folder (a bundle path) and shows it once it is there.
        /// </summary>
        public void SetTextureAsync(string bundlePath)
        {
            TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle(bundlePath);
            if (item == null)
                return;
            item.SetItemType(TsBundle.ItemType.TEXTURE2D);
            item.SetCallback(OnTextureLoaded, null);
            TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.RUNTIME);
        }

        private void OnTextureLoaded(TsBundle.IDownloadedItem item, object param)
        {
            if (this == null || item == null || !item.canAccessAssetBundle)
                return;
            Texture2D texture = item.mainAsset as Texture2D;
            if (texture != null)
                SetTexture(texture);
        }

        /// <summary>
        /// Turns the image about its centre by the angle (degrees, counter-clockwise).
        /// </summary>
        public void Rotate(float angle)
        {
            transform.localRotation = Quaternion.Euler(0f, 0f, angle);
        }

        /// <summary>
        /// Fades from clear to black over the given seconds.
        /// </summary>
        public void SetFadeToBlack(float time)
        {
            StartFade(0f, 1f, time);
        }

        /// <summary>
        /// Fades from black to clear over the given seconds.
        /// </summary>
        public void SetFadeIn(float time)
        {
            StartFade(1f, 0f, time);
        }

        private void StartFade(float from, float to, float time)
        {
            m_fFadeFrom = from;
            m_fFadeTo = to;
            m_fFadeTime = time;
            m_fFadeElapsed = 0f;
            SetColor(new Color(0f, 0f, 0f, from));
            Visible = true;
        }

        /// <summary>
        /// Moves to MovePos in MoveTime seconds, then tells OnComplete.
        /// </summary>
        public void ObjectMove()
        {
            StartMotion(eMotion.MOVE);
        }

        /// <summary>
        /// A knock: to MovePos in MoveTime seconds and back to CurPos.
        /// </summary>
        public void ControlMove()
        {
            StartMotion(eMotion.MOVE_BACK);
        }

        /// <summary>
        /// Grows to ScaleSize; unless bStopScale holds it there, then shrinks back while moving to
        /// MovePos. OnComplete hears of the end.
        /// </summary>
        public void TweenAttackAnimation(bool bStopScale)
        {
            m_bStopScale = bStopScale;
            StartMotion(eMotion.SCALE_UP);
        }

        /// <summary>
        /// Stops any motion and puts the image at MovePos, at its own size.
        /// </summary>
        public void ReturnObject()
        {
            m_eMotion = eMotion.NONE;
            transform.localPosition = MovePos;
            transform.localScale = Vector3.one;
        }

        private void StartMotion(eMotion motion)
        {
            m_eMotion = motion;
            m_fMotionTime = 0f;
            m_vFrom = transform.localPosition;
        }

        private void EndMotion()
        {
            m_eMotion = eMotion.NONE;
            if (OnComplete != null)
                OnComplete(CompeteNum);
        }

        private void UpdateMotion()
        {
            m_fMotionTime += Time.deltaTime;
            switch (m_eMotion)
            {
                case eMotion.MOVE:
                case eMotion.MOVE_BACK:
                {
                    float t = MoveTime > 0f ? Mathf.Clamp01(m_fMotionTime / MoveTime) : 1f;
                    transform.localPosition = Vector3.Lerp(m_vFrom, MovePos, t);
                    if (t < 1f)
                        break;
                    if (m_eMotion == eMotion.MOVE_BACK)
                    {
                        transform.localPosition = CurPos;
                        m_eMotion = eMotion.NONE;
                    }
                    else
                    {
                        EndMotion();
                    }
                    break;
                }
                case eMotion.SCALE_UP:
                {
                    float t = ScaleUpTime > 0f ? Mathf.Clamp01(m_fMotionTime / ScaleUpTime) : 1f;
                    float scale = Mathf.Lerp(1f, ScaleSize, t);
                    transform.localScale = new Vector3(scale, scale, 1f);
                    if (t < 1f)
                        break;
                    if (m_bStopScale)
                    {
                        EndMotion();
                    }
                    else
                    {
                        StartMotion(eMotion.SCALE_DOWN);
                    }
                    break;
                }
                case eMotion.SCALE_DOWN:
                {
                    float t = ScaleDownTime > 0f ? Mathf.Clamp01(m_fMotionTime / ScaleDownTime) : 1f;
                    float scale = Mathf.Lerp(ScaleSize, 1f, t);
                    transform.localScale = new Vector3(scale, scale, 1f);
                    transform.localPosition = Vector3.Lerp(m_vFrom, MovePos, t);
                    if (t >= 1f)
                        EndMotion();
                    break;
                }
            }
        }

        protected override void Update()
        {
            base.Update();
            if (m_eMotion != eMotion.NONE)
                UpdateMotion();
            if (m_fFadeFrom < 0f)
                return;
            m_fFadeElapsed += Time.deltaTime;
            float t = m_fFadeTime > 0f ? Mathf.Clamp01(m_fFadeElapsed / m_fFadeTime) : 1f;
            SetColor(new Color(0f, 0f, 0f, Mathf.Lerp(m_fFadeFrom, m_fFadeTo, t)));
            if (t >= 1f)
                m_fFadeFrom = -1f;
        }
    }
}
