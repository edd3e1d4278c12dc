using Syrofen.Framework.Application;
using Syrofen.Support.Storage;

namespace Syrofen.WcdXmlReader.Support.StorageElements
{
	/// <summary>
	/// The color coding section of a legacy settings file. What the section holds is shown nowhere (no atom or
	/// caller reads its content), so the section is passed over and its settings are not imported.
	/// </summary>
	public class ColorCodingStorageElement : WcdXmlStorageElementBase, IStorageElement
	{
		public ColorCodingStorageElement( IProjectApplicationModel applicationModel )
			: base( applicationModel )
		{
		}

		public ColorCodingStorageElement( IProjectApplicationModel applicationModel, IElementTypeMap elementTypeMap )
			: base( applicationModel, elementTypeMap )
		{
		}

		public int Id
		{
			get { return 9; }
		}

		public int Version
		{
			get { return 1; }
		}

		public string Name
		{
			get { return "ColorCodingSection"; }
		}

		public void Read( IStorageReadStream stream, int version )
		{
			SkipSection( (IStorageXmlReadStream)stream );
		}
	}
}
