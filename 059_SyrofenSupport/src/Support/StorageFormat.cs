namespace Syrofen.Support.Support
{
	/// <summary>
	/// The formats a storage write context names in its first value (stored with the file as its
	/// audit information).
	/// </summary>
	public static class StorageFormat
	{
		public const int BinaryFormatter = 0;
	}
}
