/*
 * Sets a string as text and a UIBaseInfoLoder as the image of a UI element.
 */
using UnityEngine;
using GameMessage;

public interface IUIData
{
    void SetText(string text);
    void SetTexture(UIBaseInfoLoder Image);
}
