namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a Triangular worksheet.
	/// </summary>
	public class TriangularDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public TriangularDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
