/*
 * Keeps one animated tk2d flag object per map cell, keyed by the cell's X and Y, so a cell's flag
 * is built once through tk2dManager and afterwards only moved between parents. IssueTk2dFlag
 * creates the flag under a UI widget, or re-parents it there if it already exists. SetFlagState
 * changes its direction and animation, and SendAwayTk2dFlag parks it under a persistent pool
 * object while keeping its id. DismissTk2dFlag disables one flag and forgets its id, and
 * Initialize does the same for all of them. The id map and the pool root, made on first use, are
 * the only state these methods share.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldFlagTk2dIssuer : NrTSingleton<WorldFlagTk2dIssuer> {
	
	private Dictionary<string, long> flagTk2dIds = new Dictionary<string, long>();
	private GameObject disablePoolRoot;
	
	/// <summary>
	/// Created on first use at z -100 and kept across scene loads; parked flags stay its children
	/// until they are issued again.
	/// </summary>
	private GameObject DisablePoolRoot
	{
		get
		{
			if (this.disablePoolRoot == null)
			{
				this.disablePoolRoot = new GameObject("@WorldFlagPool");
				this.disablePoolRoot.transform.position = new Vector3(0f, 0f, -100f);
				GameObject.DontDestroyOnLoad(this.disablePoolRoot);
			}
			return this.disablePoolRoot;
		}
	}
	
	public void Clear()
	{
		Initialize();
	}
	
	/// <summary>
	/// Every issued flag is disabled before the map is emptied, so no tk2d object is left without
	/// an id to reach it; Clear goes through this too.
	/// </summary>
	public bool Initialize()
	{
		foreach(KeyValuePair<string, long> temp in flagTk2dIds)
		{
			NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(temp.Value, false);
		}
		this.flagTk2dIds.Clear();
		
		return true;
	}
	
	private WorldFlagTk2dIssuer()
	{
		
	}
	
	public void IssueTk2dFlag(CELL_POS cellPos, tk2dManager.eTK2D_TYPE image_type, AutoSpriteControlBase parent)
	{
		if(cellPos == null || parent == null || parent.gameObject == null)
			return;
		
		string key = GetKey(cellPos);
		
		// Offset from the parent's origin is half its size, with y flipped and scaled by 1.5: a
		// size of (100, 40) gives (50, -30, 2).
		Vector3 pos = parent.GetSize() * 0.5f;
		pos.y *= -1.5f;		
		pos.z = 2f;
		
		//이미 발급받은 적이 있으면
		if(this.flagTk2dIds.ContainsKey(key))
		{
			// A reused flag only changes parent and offset; its direction, state and alpha stay as
			// they were.
			NrTSingleton<tk2dManager>.Instance.SetParent(this.flagTk2dIds[key], parent.transform, pos);
		}
		else //처음 발급 받을 때
		{
			long temp_id = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(image_type, parent.transform, pos, 12), false, false);
			NrTSingleton<tk2dManager>.Instance.SetDirection(temp_id, tk2dManager.Tk2dObject.eDirection.NorthWest);
			NrTSingleton<tk2dManager>.Instance.SetState(temp_id, tk2dManager.Tk2dObject.eState.idle, true, null);
			
			tk2dManager.Tk2dObject temp = NrTSingleton<tk2dManager>.Instance.GetTk2Obj(temp_id);
			
			// Alpha is copied from the parent only when the flag is first created.
			if(temp != null)
				temp.SetAlpha(parent.GetAlpha());
			
			this.flagTk2dIds[key] = temp_id;
		}
	}

	public void IssueTk2dFlag(CELL_POS cellPos, tk2dManager.eTK2D_TYPE image_type, UIWidget parent)
	{
		if(cellPos == null || parent == null || parent.gameObject == null)
			return;
		
		string key = GetKey(cellPos);
		
		Vector3 pos = parent.localSize * 0.5f;
		pos.y *= -1.5f;		
		pos.z = 2f;
		
		//이미 발급받은 적이 있으면
		if(this.flagTk2dIds.ContainsKey(key))
		{
			NrTSingleton<tk2dManager>.Instance.SetParent(this.flagTk2dIds[key], parent.transform, pos);
		}
		else //처음 발급 받을 때
		{
			long temp_id = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(image_type, parent.transform, pos, 12), false, false);
			NrTSingleton<tk2dManager>.Instance.SetDirection(temp_id, tk2dManager.Tk2dObject.eDirection.NorthWest);
			NrTSingleton<tk2dManager>.Instance.SetState(temp_id, tk2dManager.Tk2dObject.eState.idle, true, null);
			
			tk2dManager.Tk2dObject temp = NrTSingleton<tk2dManager>.Instance.GetTk2Obj(temp_id);
			
			if(temp != null)
				temp.SetAlpha(parent.alpha);
			
			this.flagTk2dIds[key] = temp_id;
		}
	}	
	
	public void SetFlagState(CELL_POS cellPos, tk2dManager.Tk2dObject.eState state, bool loop, tk2dManager.Tk2dObject.eDirection direction)
	{
		if(cellPos == null)
			return;
		
		string key = GetKey(cellPos);

		if(!this.flagTk2dIds.ContainsKey(key))
			return;
		
		long id = this.flagTk2dIds[key];
		NrTSingleton<tk2dManager>.Instance.SetDirection(id, direction);
		NrTSingleton<tk2dManager>.Instance.SetState(id, state, loop, null);
	}	
	
	public void SendAwayTk2dFlag(CELL_POS cellPos)
	{
		if(cellPos == null)
			return;
		
		string key = GetKey(cellPos);
		
		// The id stays in the map, so the next issue for this cell re-parents the same object back
		// out of the pool.
		if(this.flagTk2dIds.ContainsKey(key))
			NrTSingleton<tk2dManager>.Instance.SetParent(this.flagTk2dIds[key], this.DisablePoolRoot.transform, Vector3.zero);
	}
	
	public void DismissTk2dFlag(CELL_POS cellPos)
	{
		if(cellPos == null)
			return;
		
		string key = GetKey(cellPos);
		
		// The object is disabled and its id leaves the map, so a later issue for this cell
		// creates a new flag.
		if(this.flagTk2dIds.ContainsKey(key))
		{
			NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(this.flagTk2dIds[key], false);
			this.flagTk2dIds.Remove(key);
		}
	}
	
	private string GetKey(CELL_POS cellPos)
	{
		if(cellPos == null)
			return string.Empty;
		
		// Cell (12, 7) yields "12_7".
		return string.Format("{0}_{1}", cellPos.m_iPosX, cellPos.m_iPosY);
	}
	
	private void CellOnPlayEnd(long id)
	{
		NrTSingleton<tk2dManager>.Instance.SetTimer(id, 10f);
	}
}
