namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a DitchInletInSag worksheet.
	/// </summary>
	public class DitchInletInSagDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public DitchInletInSagDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
