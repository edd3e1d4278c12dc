/*
 * Table report section that also exposes the collection field definition it reports on.
 */
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface ICollectionReportSection : ITableReportSection
	{
		ICollectionFieldDefinition CollectionFieldDefinition {get;}
	}
}
