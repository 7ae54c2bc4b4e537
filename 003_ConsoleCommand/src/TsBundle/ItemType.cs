namespace TsBundle
{
	/// <summary>
	/// What a downloaded item holds. The text kinds are read as a string (safeString); the others
	/// as an asset bundle (safeBundle, mainAsset), or, for a plain picture file, as a texture.
	/// </summary>
	public enum ItemType
	{
		NORMAL = 0,
		ETC,
		ASSETBUNDLE,
		AssetBundle,
		USER_ASSETB,
		TEXT,
		Text,
		RawOrText,
		USER_STRING,
		TEXTURE2D,
		prefab,
		Effect,
		EFFECT,
		Term,
		externalResource,
		BODY_FRAME,
		HEAD,
		BODY,
		VEHICLE,
	}
}
