/*
 * Named exporter that writes out a collection field list manager and returns a success flag.
 */
using Syrofen.Domain;

namespace Syrofen.Framework.Adapting
{
	public interface ICollectionExporter
	{
		string Name {get;}
		bool Export(ICollectionFieldListManager manager);
	}
}
