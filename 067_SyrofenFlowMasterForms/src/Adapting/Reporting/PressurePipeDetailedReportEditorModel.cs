namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a PressurePipe worksheet.
	/// </summary>
	public class PressurePipeDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public PressurePipeDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
