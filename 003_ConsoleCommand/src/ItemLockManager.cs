/*
 * Keeps per-item lock flags in PlayerPrefs under keys such as "ITEM_LOCK_KEY_42" for item 42, so
 * locks persist on the local device.
 */
using Protocol.Plugin;
using Protocol.Plugin.Define;
using UnityEngine;

public class ItemLockManager : NrTSingleton<ItemLockManager> {

	const string ITEM_LOCK_NAME = "ITEM_LOCK_KEY";

	private ItemLockManager()
	{
	}
	
	/// <summary>
	/// Initializes this instance.
	/// 초기화
	/// </summary>
	public bool Initialize()
	{
		return true;
	}
	
	
	 /// <summary>
	/// Clears this instance.
	/// 지우기
	/// </summary>
	public void Clear()
	{

	}

	public bool IsItemLock(long ItemID)
	{
		string strKey = string.Format("{0}_{1}", ITEM_LOCK_NAME, ItemID);
		// A missing key, or any stored value other than 1, reads as unlocked.
		return PlayerPrefs.GetInt(strKey, 0) == 1?true:false;
	}

	public void SetItemLock(long ItemID)
	{
		string strKey = string.Format("{0}_{1}", ITEM_LOCK_NAME, ItemID);
		PlayerPrefs.SetInt(strKey, 1);
	}

	public void DeleteItemLock(long ItemID)
	{
		string strKey = string.Format("{0}_{1}", ITEM_LOCK_NAME, ItemID);
		// Deleting the key, rather than storing 0, returns the item to the default unlocked state.
		PlayerPrefs.DeleteKey(strKey);
	}
}
