using Syrofen.Support.Storage;

namespace Syrofen.WcdXmlReader.Support
{
	/// <summary>
	/// Reads the registered storage elements from a legacy presentation settings file, in the order
	/// of the file; sections that no element is registered for are skipped.
	/// </summary>
	public class WcdXmlStorageManager : StorageManagerBase
	{
		public WcdXmlStorageManager( IStorageFile storageFile )
			: base( storageFile )
		{
		}
	}
}
