/*
 * Holds one entry for the main chat list: its type, sender name, text, a linked item, and whether
 * audio is on for it.
 */
using UnityEngine;

public class MainChatMsg{
	public enum CHAT_AUDIOTYPE : byte
	{
		eOFF_AUDIO			= 0,
		eON_AUDIO			= 1,
	}
	public CHAT_TYPE type;
	public string name = string.Empty;
	public string msg = string.Empty;

	/// <summary>
	/// Both constructors overwrite this default with the caller's argument.
	/// </summary>
	public Plugin_Item.GameItem linkItem = new Plugin_Item.GameItem();

	public CHAT_AUDIOTYPE eAudio = CHAT_AUDIOTYPE.eON_AUDIO;
	
	/// <summary>
	/// Always leaves audio on; the other constructor lets the caller choose.
	/// </summary>
	public MainChatMsg(CHAT_TYPE type, string name, string msg, Plugin_Item.GameItem linkItem) {
		this.type = type;
		this.name = name;
		this.msg = msg;
		this.linkItem = linkItem;
		this.eAudio = CHAT_AUDIOTYPE.eON_AUDIO;
	}

    public MainChatMsg(CHAT_TYPE type, string name, string msg, Plugin_Item.GameItem linkItem, CHAT_AUDIOTYPE _ChatAudioType)
    {
        this.type = type;
        this.name = name;
        this.msg = msg;
        this.linkItem = linkItem;
        this.eAudio = _ChatAudioType;
    }
}
