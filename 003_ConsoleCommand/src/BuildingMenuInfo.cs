/*
 * Bundles one building menu entry: its menu type, a click callback that receives the pressed
 * UITextButton, an untyped payload and its label text.
 */
using Protocol.Plugin.Define;
using System;

public class BuildingMenuInfo
{
    public eBuildingMenuType type;
    public Action<UITextButton> onClick;
    public object data;
	public string menuText;

    public BuildingMenuInfo(eBuildingMenuType _type, Action<UITextButton> _onClick, object _data, string menuText)
    {
        type = _type;
        onClick = _onClick;
        data = _data;
        this.menuText = menuText;
    }
}
