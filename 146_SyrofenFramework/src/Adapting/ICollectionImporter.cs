/*
 * Named importer that reads into a collection field list manager and returns a success flag.
 */
using Syrofen.Domain;

namespace Syrofen.Framework.Adapting
{
	public interface ICollectionImporter
	{
		string Name {get;}
		bool Import(ICollectionFieldListManager manager);
	}
}
