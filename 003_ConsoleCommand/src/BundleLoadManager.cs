/*
 * Loads textures for UI widgets by path. It checks ResourceCache first under the lowercased path.
 * On a hit, the texture is applied at once. On a miss, an async WWW load is queued with a callback
 * and a small info object that carries the target, its owning form and the visibility to apply.
 * Each callback drops the result if its context is gone. It logs a warning when the asset is
 * missing, applies the texture and, for button and UITexture targets, marks the downloaded item
 * for immediate unload.
 */
using UnityEngine;
using Teldetec.Memory;
using TsBundle;
using Teldetec.App;
using UnityForms;

class BundleLoadManager
{
    /// <summary>
    /// Overload for a UITextButton that belongs to a Form. The button is shown or hidden by
    /// afterVisible once its background is set.
    /// </summary>
    public static void Load(UITextButton bt, string path, Form form, bool afterVisible = true)
    {
        ButtonBundleInfo	temp	= new ButtonBundleInfo(form, bt, afterVisible);
        string				tStr	= string.Empty;
        
        // Lowercasing makes "UI/Icon.PNG" and "ui/icon.png" the same cache key.
        tStr	= path.ToLower();
        Texture2D	texture	= ResourceCache.GetResource(tStr) as Texture2D;
        if(null == texture)
        {	
            ResourceCache.LoadAsyncFromWWW(tStr, new PostProcPerItem(_OnImageProcess_ButtonForm), temp, UIMgr.UI_BundleStackName);
        }
        else
        {
            _SetImageProcess_Button(texture, bt, afterVisible);
        }
    }

    private static void _OnImageProcess_ButtonForm(IDownloadedItem wItem, object obj)
    {
        ButtonBundleInfo	tInfo	= obj as ButtonBundleInfo;
        // If the form is null, nothing is applied, even when the download succeeded.
        if(tInfo == null || tInfo.form == null)
            return;
        
        Texture2D tex = null;
        
        if(null == wItem.mainAsset)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
        }
        else
        {
            tex	= wItem.mainAsset as Texture2D;
            _SetImageProcess_Button(tex, tInfo.bt, tInfo.afterVisible);
            // This is set only after the texture has been applied. When the asset is missing, the
            // flag is left as it was.
            wItem.unloadImmediate = true;
        }
    }
    
    private static void _SetImageProcess_Button(Texture2D wItem, UnityForms.Button obj, bool afterVisible)
    {
        Texture2D	tTex= wItem as Texture2D;
        Button		tBt	= obj as Button;
        // Unity's bool conversion for Texture2D is false for null or destroyed textures, so both
        // objects must pass this check.
        if(tTex && tBt)
        {
            tBt.Visible = afterVisible;	
            tBt.SetTexture(tTex);
            tBt.StopPlayAnim = true;
        }
    }
    
    private static void _SetImageProcess_Button(Texture2D wItem, UITextButton obj, bool afterVisible)
    {
        Texture2D	tTex= wItem as Texture2D;
        UITextButton		tBt	= obj as UITextButton;
        if (tTex && tBt)
        {
            // With afterVisible false, the texture is still set but the widget stays inactive.
            tBt.gameObject.SetActive(afterVisible);
            tBt.Init_BgTexture(tTex);
        }
    }

    /// <summary>
    /// On a cache hit, the caller's variable receives the texture. On a miss, it is set to null and
    /// the downloaded texture is stored in TextureBundleInfo.texture.
    /// </summary>
    public static void Load(ref Texture2D texture, string path, EzForm form, bool afterVisible = true)
    {
        TextureBundleInfo temp = new TextureBundleInfo(form, texture, afterVisible);

        string tStr = string.Empty;

        tStr = path.ToLower();
        texture = ResourceCache.GetResource(tStr) as Texture2D;
        if (texture == null)
            ResourceCache.LoadAsyncFromWWW(tStr, new PostProcPerItem(_OnImageProcess_textureForm), temp, UIMgr.UI_BundleStackName);
    }

    /// <summary>
    /// Same as the EzForm overload, but tied to a Form.
    /// </summary>
    public static void Load(ref Texture2D texture, string path, Form form, bool afterVisible = true)
    {
        TextureBundleInfo temp = new TextureBundleInfo(form, texture, afterVisible);

        string tStr = string.Empty;

        tStr = path.ToLower();
        texture = ResourceCache.GetResource(tStr) as Texture2D;
        if (texture == null)
            ResourceCache.LoadAsyncFromWWW(tStr, new PostProcPerItem(_OnImageProcess_textureForm), temp, UIMgr.UI_BundleStackName);
    }

    private static void _OnImageProcess_textureForm(IDownloadedItem wItem, object obj)
    {
        TextureBundleInfo tInfo = obj as TextureBundleInfo;

        // && binds tighter than ||, so this returns when the info is null or when both forms are
        // null.
        if (tInfo == null || tInfo.ezform == null && tInfo.form == null)
            return;

        // Results for an EzForm that has already been destroyed are discarded.
        if (tInfo.ezform != null && tInfo.ezform.IsDestroy() == true)
            return;

        // The same check for a Form, using its container's destroy flag.
        if (tInfo.form != null && tInfo.form.container.isDestory == true)
            return;

        // Unlike the other callbacks, this one leaves unloadImmediate unset.
        if (null == wItem.mainAsset)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
        }
        else
            tInfo.texture = wItem.mainAsset as Texture2D;
    }

    /// <summary>
    /// Overload for a UITexture owned by a Form.
    /// </summary>
    public static void Load(UITexture dt, string path, Form form, bool afterVisible = true)
    {
        DTBundleInfo temp = new DTBundleInfo(form, dt, afterVisible);

        string tStr = string.Empty;

        tStr = path.ToLower();
        Texture2D texture = ResourceCache.GetResource(tStr) as Texture2D;
        if (null == texture)
        {
            ResourceCache.LoadAsyncFromWWW(tStr, new PostProcPerItem(_OnImageProcess_DTForm), temp, UIMgr.UI_BundleStackName);
        }
        else
        {
            _SetImageProcess_DT(texture, dt, afterVisible);
        }
    }

    private static void _OnImageProcess_DTForm(IDownloadedItem wItem, object obj)
    {
        DTBundleInfo tInfo = obj as DTBundleInfo;
        // With no form, the result is dropped.
        if (tInfo == null || tInfo.form == null)
            return;

        Texture2D tex = null;

        if (null == wItem.mainAsset)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
        }
        else
        {
            tex = wItem.mainAsset as Texture2D;
            _SetImageProcess_DT(tex, tInfo.dt, tInfo.afterVisible);
            wItem.unloadImmediate = true;
        }
    }

    private static void _SetImageProcess_DT(Texture2D wItem, UITexture obj, bool afterVisible)
    {
        Texture2D tTex = wItem as Texture2D;
        UITexture tDT = obj as UITexture;
        if (tTex && tDT)
        {
            // The visibility is set before mainTexture is assigned.
            tDT.gameObject.SetActive(afterVisible);
            tDT.mainTexture = tTex;
        }
    }

    /// <summary>
    /// Overload with no form. The UITexture itself is the callback context, and it is always made
    /// active.
    /// </summary>
    public static void Load(UITexture dt, string path)
    {
        string tStr = string.Empty;

        tStr = path.ToLower();
        Texture2D texture = ResourceCache.GetResource(tStr) as Texture2D;
        if (null == texture)
        {
            ResourceCache.LoadAsyncFromWWW(tStr, new PostProcPerItem(_OnImageProcess_DT), dt, UIMgr.UI_BundleStackName);
        }
        else
        {
            _SetImageProcess_DT(texture, dt, true);
        }
    }

    private static void _OnImageProcess_DT(IDownloadedItem wItem, object obj)
    {
        UITexture tDT = obj as UITexture;
        // If the widget is gone or the context is not a UITexture, the result is ignored.
        if (null == tDT)
            return;

        Texture2D tex = null;

        if (null == wItem.mainAsset)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
        }
        else
        {
            tex = wItem.mainAsset as Texture2D;
            _SetImageProcess_DT(tex, tDT, true);
            wItem.unloadImmediate = true;
        }
    }

    /// <summary>
    /// Callback context for form-bound UITexture loads.
    /// </summary>
    class DTBundleInfo
    {
        public Form form;
        public UITexture dt;
        public bool afterVisible;

        public DTBundleInfo(Form _form, UITexture _dt, bool _afterVisible)
        {
            form = _form;
            dt = _dt;
            afterVisible = _afterVisible;
        }
    }

    /// <summary>
    /// Only one of form and ezform is set, depending on which constructor is used.
    /// </summary>
    class TextureBundleInfo
    {
        public Form form;
        public UnityForms.EzForm ezform;
        public Texture2D texture;
        public bool afterVisible;
        public TextureBundleInfo(EzForm _ezform, Texture2D _texture, bool _afterVisible)
        {
            ezform = _ezform;
            texture = _texture;
            afterVisible = _afterVisible;
        }

        public TextureBundleInfo(Form _form, Texture2D _texture, bool _afterVisible)
        {
            form = _form;
            texture = _texture;
            afterVisible = _afterVisible;
        }
    }

    /// <summary>
    /// Callback context for UITextButton loads.
    /// </summary>
    class ButtonBundleInfo
    {
        public Form form;
        public UITextButton bt;
        public bool afterVisible;

        public ButtonBundleInfo(Form _form, UITextButton _bt, bool _afterVisible)
        {
            form = _form;
            bt = _bt;
            afterVisible = _afterVisible;
        }
    }
}
