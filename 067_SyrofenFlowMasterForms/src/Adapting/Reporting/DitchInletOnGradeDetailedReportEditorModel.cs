namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a DitchInletOnGrade worksheet.
	/// </summary>
	public class DitchInletOnGradeDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public DitchInletOnGradeDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
