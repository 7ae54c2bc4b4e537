/// <summary>
/// Holds text group keys in two forms: string constants, and the E_TEXT_KEY enum that numbers
/// groups from E_NONE = 0. The two sets do not match one to one. The enum has members with no
/// string constant, such as E_GROUPKEY_CHAR_HELPER and E_GROUPKEY_QUEST. GROUPKEY_CHALLENGE has no
/// enum member. So a key cannot be turned into a string by position or by name alone.
/// </summary>
public static class NrTextMgrDef
{
    public const string GROUPKEY_ITEM      = "Item";
    public const string GROUPKEY_ITEMHELPER = "ItemHelper";
    public const string GROUPKEY_MESSAGEBOX = "MessageBox";
    public const string GROUPKEY_MAGIC = "Magic";
    public const string GROUPKEY_INTERFACE = "Interface";
    public const string GROUPKEY_CHARINFO = "CharInfo";
    public const string GROUPKEY_CHAR_DIALOG = "Char_Dialog";
    public const string GROUPKEY_NOTIFY = "Notify";
    public const string GROUPKEY_TOOLTIP = "ToolTip";

    public const string GROUPKEY_TERRITORY = "Territory";
    public const string GROUPKEY_MAP = "Map";
    public const string GROUPKEY_G_TALK = "G_Talk";
    public const string GROUPKEY_TBS = "TBS"; 
    public const string GROUPKEY_GAMEMASTER = "GameMaster";

    public const string GROUPKEY_EVENT_TRIGGER = "EventTrigger";
    public const string GROUPKEY_BUDDY = "Buddy";
    public const string GROUPKEY_QUEST_CODE = "Quest_Code"; 
    public const string GROUPKEY_QUEST_DIALOG = "Quest_Dialog"; 
    public const string GROUPKEY_QUEST_TITLE = "Quest_Title"; 
    public const string GROUPKEY_HELPER = "Helper";
    public const string GROUPKEY_ECO_TALK = "Eco_Talk";
    public const string GROUPKEY_G_RECRUIT = "G_Recruit";
    public const string GROUPKEY_G_UPGRADE = "G_Upgrade";
    public const string GROUPKEY_GUIDE = "Guide"; 
    public const string GROUPKEY_QUEST_SUB_DIALOG = "Quest_sub_Dialog";
    /// <summary>
    /// The value "Sub_fin" does not repeat the "Quest_" prefix that the constant's name suggests.
    /// </summary>
    public const string GROUPKEY_QUEST_SUB_FIN = "Sub_fin";
    public const string GROUPKEY_BROADCAST = "Broadcast";
    public const string GROUPKEY_QUEST_DIALOG_MINI = "Quest_Dialog_Mini";
    public const string GROUPKEY_ITEM_MALL = "Item_Mall";
    public const string GROUPKEY_INITIALIZE = "Initialize";

    /// <summary>
    /// These two values are lowercase, unlike the capitalised group names above.
    /// </summary>
    public const string GROUPKEY_BTE        = "bte";
    public const string GROUPKEY_CHALLENGE  = "challenge";

    /// <summary>
    /// Members take implicit sequential values, so inserting one renumbers every member after it;
    /// for example E_GROUPKEY_ITEM is 1, E_GROUPKEY_QUEST_CODE is 19 and E_GROUPKEY_BTE is 35.
    /// </summary>
    public enum E_TEXT_KEY
    {
        /// <summary>
        /// Zero is the enum default, so an unassigned E_TEXT_KEY field reads as E_NONE.
        /// </summary>
        E_NONE = 0,
        E_GROUPKEY_ITEM,
        E_GROUPKEY_ITEMHELPER,
        E_GROUPKEY_MESSAGEBOX,
        E_GROUPKEY_MAGIC,
        E_GROUPKEY_INTERFACE,
        E_GROUPKEY_CHARINFO,   
        E_GROUPKEY_CHAR_DIALOG,
        E_GROUPKEY_CHAR_HELPER,
        E_GROUPKEY_NOTIFY,
        E_GROUPKEY_TOOLTIP,

        E_GROUPKEY_TERRITORY,
        E_GROUPKEY_MAP,
        E_GROUPKEY_G_TALK,
        E_GROUPKEY_TBS,
        E_GROUPKEY_GAMEMASTER,

        E_GROUPKEY_EVENT_TRIGGER,
        E_GROUPKEY_BUDDY,
        E_GROUPKEY_QUEST,
        E_GROUPKEY_QUEST_CODE,
       
        E_GROUPKEY_QUEST_DIALOG,
        E_GROUPKEY_QUEST_TITLE,
        E_GROUPKEY_QUEST_SUMMARY,
        E_GROUPKEY_HELPER,
        E_GROUPKEY_ECO_TALK,

        E_GROUPKEY_G_RECRUIT,
        E_GROUPKEY_G_UPGRADE,
        E_GROUPKEY_GUIDE,
        E_GROUPKEY_SPEECH_BUBBLE,

        E_GROUPKEY_QUEST_SUB_DIALOG,
        E_GROUPKEY_QUEST_SUB_FIN,
        E_GROUPKEY_BROADCAST,
        E_GROUPKEY_QUEST_DIALOG_MINI,
        E_GROUPKEY_ITEM_MALL,
        E_GROUPKEY_INITIALIZE,

        /// <summary>
        /// The last member, 35; no member exists for GROUPKEY_CHALLENGE.
        /// </summary>
        E_GROUPKEY_BTE,
    };
}
