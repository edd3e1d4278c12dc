/*
 * Report model that also creates a report generator for one element and results report sections
 * for a set of element ids.
 */
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IReportEditorModelEx : IReportEditorModel
	{
		IReportGenerator NewReportGenerator(int elementId);
		ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids);
	}
}
