using Syrofen.Framework.Application;
using Syrofen.Support.Storage;

namespace Syrofen.WcdXmlReader.Support.StorageElements
{
	/// <summary>
	/// The annotation section of a legacy settings file. What the section holds is shown nowhere (no atom or
	/// caller reads its content), so the section is passed over and its settings are not imported.
	/// </summary>
	public class AnnotationStorageElement : WcdXmlStorageElementBase, IStorageElement
	{
		public AnnotationStorageElement( IProjectApplicationModel applicationModel, System.Collections.IDictionary gemsToDotNetIdMap, bool importingIntoNewProject )
			: base( applicationModel )
		{
		}

		public AnnotationStorageElement( IProjectApplicationModel applicationModel, System.Collections.IDictionary gemsToDotNetIdMap, bool importingIntoNewProject, IElementTypeMap elementTypeMap )
			: base( applicationModel, elementTypeMap )
		{
		}

		public int Id
		{
			get { return 8; }
		}

		public int Version
		{
			get { return 1; }
		}

		public string Name
		{
			get { return "AnnotationSection"; }
		}

		public void Read( IStorageReadStream stream, int version )
		{
			SkipSection( (IStorageXmlReadStream)stream );
		}
	}
}
