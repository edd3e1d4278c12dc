namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a GrateInletInSag worksheet.
	/// </summary>
	public class GrateInletInSagDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public GrateInletInSagDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
