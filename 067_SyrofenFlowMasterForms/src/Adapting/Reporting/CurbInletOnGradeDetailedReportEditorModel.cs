namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a CurbInletOnGrade worksheet.
	/// </summary>
	public class CurbInletOnGradeDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public CurbInletOnGradeDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
