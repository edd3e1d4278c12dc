using Syrofen.Framework.Application;
using Syrofen.Support.Storage;

namespace Syrofen.WcdXmlReader.Support.StorageElements
{
	/// <summary>
	/// The graphical annotation section of a legacy settings file. What the section holds is shown nowhere (no atom or
	/// caller reads its content), so the section is passed over and its settings are not imported.
	/// </summary>
	public class GraphicalAnnotationStorageElement : WcdXmlStorageElementBase, IStorageElement
	{
		public GraphicalAnnotationStorageElement( IProjectApplicationModel applicationModel )
			: base( applicationModel )
		{
		}

		public int Id
		{
			get { return 10; }
		}

		public int Version
		{
			get { return 1; }
		}

		public string Name
		{
			get { return "GraphicalAnnotationSection"; }
		}

		public void Read( IStorageReadStream stream, int version )
		{
			SkipSection( (IStorageXmlReadStream)stream );
		}
	}
}
