/*
 * Holds one serialized TsGameData on a GameObject so it can travel in an asset bundle; the
 * GameData property and GetGameData return that same instance.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;


/// @file       TsGameDataAdapter.cs
/// @description Game Data Adapter

public class TsGameDataAdapter : MonoBehaviour
{

	#region internal - field
	[SerializeField] private TsGameData _gameData = new TsGameData();
	#endregion


	#region internal - property
	public TsGameData GameData
	{
		get
		{
			return _gameData;
		}
	}
	#endregion


	#region external - property
	public TsGameData				GetGameData()			{ return _gameData; }
	#endregion
}
