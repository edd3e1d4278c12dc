using Syrofen.Framework.Application;
using Syrofen.Support.Storage;

namespace Syrofen.WcdXmlReader.Support.StorageElements
{
	/// <summary>
	/// The global options section of a legacy settings file. What the section holds is shown nowhere (no atom or
	/// caller reads its content), so the section is passed over and its settings are not imported.
	/// </summary>
	public class GlobalOptionsStorageElement : WcdXmlStorageElementBase, IStorageElement
	{
		public GlobalOptionsStorageElement( IProjectApplicationModel applicationModel )
			: base( applicationModel )
		{
		}

		public int Id
		{
			get { return 2; }
		}

		public int Version
		{
			get { return 1; }
		}

		public string Name
		{
			get { return "GlobalOptionsSection"; }
		}

		public void Read( IStorageReadStream stream, int version )
		{
			SkipSection( (IStorageXmlReadStream)stream );
		}
	}
}
