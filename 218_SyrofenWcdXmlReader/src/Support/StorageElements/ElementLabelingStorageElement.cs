using Syrofen.Framework.Application;
using Syrofen.Support.Storage;

namespace Syrofen.WcdXmlReader.Support.StorageElements
{
	/// <summary>
	/// The element labeling section of a legacy settings file. What the section holds is shown nowhere (no atom or
	/// caller reads its content), so the section is passed over and its settings are not imported.
	/// </summary>
	public class ElementLabelingStorageElement : WcdXmlStorageElementBase, IStorageElement
	{
		public ElementLabelingStorageElement( IProjectApplicationModel applicationModel )
			: base( applicationModel )
		{
		}

		public ElementLabelingStorageElement( IProjectApplicationModel applicationModel, IElementTypeMap elementTypeMap )
			: base( applicationModel, elementTypeMap )
		{
		}

		public int Id
		{
			get { return 5; }
		}

		public int Version
		{
			get { return 1; }
		}

		public string Name
		{
			get { return "ElementLabelingSection"; }
		}

		public void Read( IStorageReadStream stream, int version )
		{
			SkipSection( (IStorageXmlReadStream)stream );
		}
	}
}
