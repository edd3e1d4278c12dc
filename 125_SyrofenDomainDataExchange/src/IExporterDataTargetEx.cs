/*
 * An optional extra for a data target that receives the exporter object, passed untyped.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange
{
	public interface IExporterDataTargetEx
	{
		void SetExporter(object exporter);
	}
}
