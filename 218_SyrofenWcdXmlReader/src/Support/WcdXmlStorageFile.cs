using Syrofen.Support.Storage;

namespace Syrofen.WcdXmlReader.Support
{
	/// <summary>
	/// The legacy presentation settings file (".wcd.xml" beside the legacy database): an XML storage
	/// file whose header carries the given label, followed by one header and section per storage
	/// element.
	/// </summary>
	public class WcdXmlStorageFile : XmlStorageFileBase
	{
		public WcdXmlStorageFile( string label, string fileName )
			: base( label, fileName )
		{
		}
	}
}
