namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a CurbInletInSag worksheet.
	/// </summary>
	public class CurbInletInSagDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public CurbInletInSagDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
