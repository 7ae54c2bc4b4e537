/*
 * Self-building horizontal slider widget: on init it creates any missing UISlider and the
 * background, thumb and foreground sprites as children. UpdateComponent then copies the widget's
 * size and depth onto them and loads each sprite's atlas by name. The width, height and depth
 * setters call UpdateComponent again, so resizing keeps the parts in step.
 */
using UnityEngine;

public class UIHSlider : UIWidget {
    public UISlider slider;

    public UISprite foreground;

    /// <summary>
    /// 背景图
    /// </summary>
    public UISprite background;

    /// <summary>
    /// 拖动的滑块
    /// </summary>
    public UISprite thumb_sprite;

    /// <summary>
    /// Copied to the slider only when InitComponent creates it; later changes to this field are not
    /// applied.
    /// </summary>
    public UIProgressBar.FillDirection fillDirection;


    public string foreground_SpriteName;

    public string background_SpriteName;

    public string thumb_SpriteName;

    /// <summary>
    /// 左右边框距离
    /// </summary>
    public int padding_foreground;
    //-------PROPERTY------
    public new int width
    {
        get { return base.width; }
        // Because these properties hide rather than override the base ones, the resync only
        // happens when they are set through a UIHSlider-typed reference.
        set
        {
            base.width = value;
            UpdateComponent();
        }
    }
    public new int height
    {
        get { return base.height; }
        set
        {
            base.height = value;
            UpdateComponent();
        }
    }
    public new int depth
    {
        get { return base.depth; }
        set
        {
            base.depth = value;
            UpdateComponent();
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        // Init must come before update, since UpdateComponent skips any part that is still null.
        InitComponent();
        UpdateComponent();
    }

    public void InitComponent()
    {
        if(slider==null)
        {
            slider = gameObject.AddComponent<UISlider>();

            slider.fillDirection = fillDirection;
        }

       
        if(background==null)
        {

            background = NGUITools.AddChild<UISprite>(gameObject);

            background.name = "Background";

            background.type = UISprite.Type.Sliced;
            
            // The trigger BoxCollider gives the slider a hit area, and ResizeCollider fits it to
            // the sprite's current size.
            background.autoResizeBoxCollider = true;


            slider.backgroundWidget = background;


            BoxCollider temp_collider = background.gameObject.AddComponent<BoxCollider>();

            temp_collider.isTrigger = true;

            background.ResizeCollider();
        }


        //thumb滑动拖动的按钮
        if (thumb_sprite==null)
        {


            thumb_sprite = NGUITools.AddChild<UISprite>(gameObject);

            thumb_sprite.name = "Thumb";

            thumb_sprite.autoResizeBoxCollider = true;

            thumb_sprite.transform.localPosition = Vector3.zero;

            thumb_sprite.type = UISprite.Type.Sliced;


            BoxCollider temp_collider = thumb_sprite.gameObject.AddComponent<BoxCollider>();

            temp_collider.isTrigger = true;

            thumb_sprite.ResizeCollider();

            slider.thumb = thumb_sprite.transform;

            
        }

        if (foreground == null )
        {

            foreground = NGUITools.AddChild<UISprite>(gameObject);

            foreground.name = "Foreground";
            foreground.type = UISprite.Type.Sliced;

            slider.foregroundWidget = foreground;
        }




    }

    public void UpdateComponent()
    {
        if (background != null)
        {

            background.width = width;
            background.height = height;
            background.depth = depth;
        }


        if (foreground != null)
        {
            foreground.width = width;
            foreground.height = height;

            // Only the foreground is narrowed, e.g. width 200 with padding 10 gives a 190-wide
            // fill inside a 200-wide background.
            if (padding_foreground!=0)
            {
                foreground.width -= padding_foreground;
            }

            foreground.depth = depth;

            if (!string.IsNullOrEmpty(foreground_SpriteName))
            {
                foreground.atlas =  AtlasMgr.Instance.GetAtlasBySpriteName(foreground_SpriteName);

                foreground.spriteName = foreground_SpriteName;
            }
            else
            {
                // An empty foreground name clears the atlas, whereas an empty background name
                // below leaves the background's current atlas as it is.
                foreground.atlas = null;
            }
        }


        if (background != null && !string.IsNullOrEmpty(background_SpriteName))
        {
            background.atlas = AtlasMgr.Instance.GetAtlasBySpriteName(background_SpriteName);

            background.spriteName = background_SpriteName;
        }


        if (thumb_sprite != null)
        {

            if (!string.IsNullOrEmpty(thumb_SpriteName))
            {
                thumb_sprite.atlas = AtlasMgr.Instance.GetAtlasBySpriteName(thumb_SpriteName);

                thumb_sprite.spriteName = thumb_SpriteName;
            }

            // The thumb is a square twice the bar height, e.g. height 16 gives 32 by 32, and depth
            // + 1 draws it above the background and foreground.
            thumb_sprite.width = height * 2;
            thumb_sprite.height = height * 2;
            thumb_sprite.depth = depth + 1;
        }

        
    }
}
