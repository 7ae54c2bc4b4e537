/*
 * Stores one serialized TsPackData on a GameObject for bundling; TsPackData and TsPackDataManager
 * read it back through PackData.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

/// @file       TsPackDataAdapter.cs
/// @description File To Pack Data

public class TsPackDataAdapter : MonoBehaviour
{
	#region internal - field
	[SerializeField] private TsPackData _packData = new TsPackData();
	#endregion


	#region internal - property
	public TsPackData PackData
	{
		get
		{
			return _packData;
		}
	}
	#endregion
}
