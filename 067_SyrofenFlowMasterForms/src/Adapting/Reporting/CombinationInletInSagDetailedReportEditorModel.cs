namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a CombinationInletInSag worksheet.
	/// </summary>
	public class CombinationInletInSagDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public CombinationInletInSagDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
