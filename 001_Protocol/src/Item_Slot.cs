/*
 * Builds an item slot widget out of optional layered parts: a background sprite, an icon shown
 * either as an atlas sprite or a texture, and captions along the top and bottom edges. Each Set
 * method creates its part as a child on first use, then sizes and anchors it to the slot and
 * places it at a depth relative to the slot's widget. The depth setter keeps the layers ordered:
 * background at the base depth, icon one above and both captions two above. Setting a texture
 * hides the icon sprite and setting an icon sprite hides the texture, so only one icon is visible
 * at a time.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[RequireComponent(typeof(UIButton))]
public class Item_Slot : MonoBehaviour
{
    public UISprite item_Sprite;

    public UITexture item_Texture;

    public UISprite bg_Sprite;

    [HideInInspector]
    public UILabel upText;

    [HideInInspector]
    public UILabel downText;

    [HideInInspector]
    public UIWidget widget;

    [HideInInspector]
    public UIButton button;
    private void Awake()
    {
        // Setup runs only while widget is unset, so a slot whose references were already assigned
        // keeps them as they are.
        if (widget == null)
        {
            // The collider is added before turning on autoResizeBoxCollider so it tracks the
            // widget's size from then on.
            NGUITools.AddWidgetCollider(this.gameObject);
            widget = this.gameObject.GetComponent<UIWidget>();
            widget.autoResizeBoxCollider = true;
            button = this.gameObject.GetComponent<UIButton>();


            if (upText != null)
            {
                upText.text = string.Empty;
            }
            if (downText != null)
            {
                downText.text = string.Empty;
            }
        }
    }

    public int depth
    {
        get
        {
            return widget.depth;
        }
        set
        {
            widget.depth = value;

            if (bg_Sprite != null)
            {
                // Example: depth 3 puts the background at 3, the icon sprite at 4 and both
                // captions at 5.
                bg_Sprite.depth = widget.depth;
            }
            if (item_Sprite != null)
            {
                item_Sprite.depth = widget.depth + 1;
            }
            if (upText != null)
            {
                upText.depth = widget.depth + 2;
            }
            if (downText != null)
            {
                downText.depth = widget.depth + 2;
            }
        }
    }

    public int width
    {
        get
        {
            return widget.width;
        }
        set
        {
            widget.width = value;
        }
    }

    public int height
    {
        get
        {
            return widget.height;
        }
        set
        {
            widget.height = value;
        }
    }
    public bool Set_BgSprite(string _spriteName)
    {
        // The atlas is found from the sprite name; if none is found the overload below returns
        // false and changes nothing.
        UIAtlas atlas = AtlasMgr.Instance.GetAtlasBySpriteName(_spriteName);
        return Set_BgSprite(atlas, _spriteName);
    }
    public void Set_Texture(Texture2D _tex)
    {
        if (item_Texture == null)
        {
            // A new texture is created as a child; an existing one is shown again because
            // Set_ItemSprite may have hidden it.
            item_Texture = NGUITools.AddChild<UITexture>(this.gameObject);
        }
        else
        {
            item_Texture.gameObject.SetActive(true);
        }
        item_Texture.mainTexture = _tex;
        item_Texture.width = widget.width;
        item_Texture.height = widget.height;
        // The texture sits one above the base depth, the same as the icon sprite.
        item_Texture.depth = this.depth + 1;
        // Hiding the sprite keeps only the texture visible as the icon.
        if (item_Sprite != null)
        {
            item_Sprite.gameObject.SetActive(false);
        }

    }

    public bool Set_BgSprite(UIAtlas _atlas, string _spriteName)
    {
        if (_atlas == null || string.IsNullOrEmpty(_spriteName))
        {
            return false;
        }
        if (bg_Sprite == null)
        {
            // The sprite is created at depth int.MaxValue, which is replaced with the slot's depth
            // a few lines below.
            bg_Sprite = NGUITools.AddSprite(this.gameObject, _atlas, _spriteName, int.MaxValue);
        }

        bg_Sprite.atlas = _atlas;
        bg_Sprite.spriteName = _spriteName;
        bg_Sprite.width = widget.width;
        bg_Sprite.height = widget.height;
        bg_Sprite.depth = this.depth;

        bg_Sprite.leftAnchor.target = this.transform;
        bg_Sprite.rightAnchor.target = this.transform;
        bg_Sprite.bottomAnchor.target = this.transform;
        bg_Sprite.topAnchor.target = this.transform;

        // Relative 0 and 1 with zero offsets stretch the background to fill the slot's edges
        // exactly.
        bg_Sprite.leftAnchor.relative = 0;
        bg_Sprite.leftAnchor.absolute = 0;
        bg_Sprite.rightAnchor.relative = 1;
        bg_Sprite.rightAnchor.absolute = 0;
        bg_Sprite.bottomAnchor.relative = 0;
        bg_Sprite.bottomAnchor.absolute = 0;
        bg_Sprite.topAnchor.relative = 1;
        bg_Sprite.topAnchor.absolute = 0;

        bg_Sprite.ResetAndUpdateAnchors();


        return true;
    }

    public bool Set_ItemSprite(string _spriteName)
    {
        UIAtlas atlas = AtlasMgr.Instance.GetAtlasBySpriteName(_spriteName);
        return Set_ItemSprite(atlas, _spriteName);
    }

    public bool Set_ItemSprite(UIAtlas _atlas, string _spriteName)
    {
        if (_atlas == null || string.IsNullOrEmpty(_spriteName))
        {
            return false;
        }
        if (item_Sprite == null)
        {
            item_Sprite = NGUITools.AddSprite(this.gameObject, _atlas, _spriteName, int.MaxValue);
        }
        // widget and button are looked up here if Awake has not yet set them, since both are used
        // below.
        if (widget == null)
        {
            widget = this.gameObject.GetComponent<UIWidget>();
        }
        if (button == null)
        {
            button = this.gameObject.GetComponent<UIButton>();
        }
        // Hiding the texture keeps only the sprite visible as the icon.
        if (item_Texture != null)
        {
            item_Texture.gameObject.SetActive(false);
        }
        item_Sprite.gameObject.SetActive(true);
        item_Sprite.atlas = _atlas;
        item_Sprite.spriteName = _spriteName;
        item_Sprite.width = widget.width;
        item_Sprite.height = widget.height;
        item_Sprite.depth = widget.depth + 1;

        item_Sprite.leftAnchor.target = this.transform;
        item_Sprite.rightAnchor.target = this.transform;
        item_Sprite.bottomAnchor.target = this.transform;
        item_Sprite.topAnchor.target = this.transform;

        item_Sprite.leftAnchor.relative = 0;
        item_Sprite.leftAnchor.absolute = 0;
        item_Sprite.rightAnchor.relative = 1;
        item_Sprite.rightAnchor.absolute = 0;
        item_Sprite.bottomAnchor.relative = 0;
        item_Sprite.bottomAnchor.absolute = 0;
        item_Sprite.topAnchor.relative = 1;
        item_Sprite.topAnchor.absolute = 0;
        item_Sprite.ResetAndUpdateAnchors();

        // Resetting to white removes any tint left by an earlier state of the reused sprite.
        item_Sprite.color = Color.white;

        // Button state colours are applied to the icon sprite instead of the slot's own widget.
        button.tweenTarget = item_Sprite.gameObject;

        return true;
    }

    public void SetText(string _topText, string _downTest, int _fontSize)
    {
        SetTopText(_topText, _fontSize);
        SetDownText(_downTest, _fontSize);
    }

    public bool SetTopText(string _text, int _fontSize)
    {
        if (upText == null)
        {
            upText = NGUITools.AddChild<UILabel>(this.gameObject);
        }
        upText.trueTypeFont = UIMgr.Instance.mainFontTT;
        upText.text = _text;
        upText.fontSize = _fontSize;

        upText.leftAnchor.target = this.transform;
        upText.rightAnchor.target = this.transform;
        upText.bottomAnchor.target = this.transform;
        upText.topAnchor.target = this.transform;

        upText.width = widget.width;
        upText.height = _fontSize;

        upText.leftAnchor.relative = 0;
        upText.leftAnchor.absolute = 0;
        upText.rightAnchor.relative = 1;
        upText.rightAnchor.absolute = 0;
        // Both vertical anchors are relative to the top edge: on a 100 tall slot with font size
        // 12, the label spans from 88 to 100.
        upText.bottomAnchor.relative = 1;
        upText.bottomAnchor.absolute = -1 * _fontSize;
        upText.topAnchor.relative = 1;
        upText.topAnchor.absolute = 0;

        upText.ResetAndUpdateAnchors();
        upText.depth = widget.depth + 2;

        return true;
    }

    public bool SetDownText(string _text, int _fontSize)
    {
        if (downText == null)
        {
            downText = NGUITools.AddChild<UILabel>(this.gameObject);
        }
        downText.trueTypeFont = UIMgr.Instance.mainFontTT;
        downText.text = _text;
        downText.fontSize = _fontSize;

        downText.leftAnchor.target = this.transform;
        downText.rightAnchor.target = this.transform;
        downText.bottomAnchor.target = this.transform;
        downText.topAnchor.target = this.transform;

        downText.width = widget.width;
        downText.height = _fontSize;

        downText.depth = widget.depth + 2;

        downText.leftAnchor.relative = 0;
        // The bottom caption is inset by the font size on each side: on a 100 wide slot with size
        // 14 it spans x 14 to 86 and y 0 to 14.
        downText.leftAnchor.absolute = 0 + _fontSize;
        downText.rightAnchor.relative = 1;
        downText.rightAnchor.absolute = 0 - _fontSize;
        downText.bottomAnchor.relative = 0;
        downText.bottomAnchor.absolute = 0;
        downText.topAnchor.relative = 0;
        downText.topAnchor.absolute = _fontSize;

        downText.ResetAndUpdateAnchors();

        return true;
    }


}
