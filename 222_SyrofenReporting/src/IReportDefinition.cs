using System.Collections.Generic;

namespace Syrofen.Reporting {
	/// <summary>
	/// Represents a report definition.
	/// </summary>
	public interface IReportDefinition {
		/// <summary>
		/// Gets the report title.
		/// </summary>
		string								ReportTitle		{ get; }
		/// <summary>
		/// Gets the report sections.
		/// </summary>
		IList<IReportDefinitionSection>		ReportSections	{ get; }
		/// <summary>
		/// Gets the report header.
		/// </summary>
		IReportHeader						ReportHeader	{ get; }
		/// <summary>
		/// Gets the report footer.
		/// </summary>
		IReportFooter						ReportFooter	{ get; }
	};
}
