namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a CombinationInletOnGrade worksheet.
	/// </summary>
	public class CombinationInletOnGradeDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public CombinationInletOnGradeDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
