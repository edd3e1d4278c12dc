namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a SlotInletInSag worksheet.
	/// </summary>
	public class SlotInletInSagDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public SlotInletInSagDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
