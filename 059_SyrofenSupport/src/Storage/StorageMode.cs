namespace Syrofen.Support.Storage
{
	/// <summary>
	/// What a storage manager is opened for; callers pass it where the manager takes an int (one
	/// element for a write).
	/// </summary>
	public enum StorageMode
	{
		Write = 1
	}
}
