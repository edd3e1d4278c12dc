namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a GrateInletOnGrade worksheet.
	/// </summary>
	public class GrateInletOnGradeDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public GrateInletOnGradeDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
