using System;

/// <summary>
/// Where the auto path takes the player to reach one character in a section.
/// </summary>
public class QUEST_AUTO_PATH_POS_CHARCODE
{
    public String strCharCode = String.Empty;
    public Int16 i16DesX;
    public Int16 i16DesY;
}
