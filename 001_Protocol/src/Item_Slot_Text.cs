/*
 * Creates one 100 by 100 demo Item_Slot under uiRoot at start, then gives it an icon and top and
 * bottom captions.
 */
using UnityEngine;

public class Item_Slot_Text : MonoBehaviour
{
    public UIRoot uiRoot;

    public UIFont mainFont;
    // Use this for initialization
    void Start()
    {
        string defSpriteName = "B_Setting";
        Item_Slot newSlot = NGUITools.AddChild<Item_Slot>(uiRoot.gameObject);
        newSlot.width = 100;
        newSlot.height = 100;
        newSlot.depth = 3;
        newSlot.Set_ItemSprite(defSpriteName);
        newSlot.SetTopText("TopText!", 12);
        newSlot.SetDownText("DownText~", 14);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
