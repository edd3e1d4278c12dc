using Syrofen.Framework.Application;
using Syrofen.Support.Storage;

namespace Syrofen.WcdXmlReader.Support.StorageElements
{
	/// <summary>
	/// The layer symbology section of a legacy settings file. What the section holds is shown nowhere (no atom or
	/// caller reads its content), so the section is passed over and its settings are not imported.
	/// </summary>
	public class LayerSymbologyStorageElement : WcdXmlStorageElementBase, IStorageElement
	{
		public LayerSymbologyStorageElement( IProjectApplicationModel applicationModel )
			: base( applicationModel )
		{
		}

		public LayerSymbologyStorageElement( IProjectApplicationModel applicationModel, IElementTypeMap elementTypeMap )
			: base( applicationModel, elementTypeMap )
		{
		}

		public int Id
		{
			get { return 3; }
		}

		public int Version
		{
			get { return 1; }
		}

		public string Name
		{
			get { return "LayerSymbologySection"; }
		}

		public void Read( IStorageReadStream stream, int version )
		{
			SkipSection( (IStorageXmlReadStream)stream );
		}
	}
}
