namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a SlotInletOnGrade worksheet.
	/// </summary>
	public class SlotInletOnGradeDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public SlotInletOnGradeDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
