namespace TsBundle
{
	/// <summary>Called when an item's download has ended, with the object given to SetCallback.</summary>
	public delegate void PostProcPerItem(IDownloadedItem wItem, object obj);
}
