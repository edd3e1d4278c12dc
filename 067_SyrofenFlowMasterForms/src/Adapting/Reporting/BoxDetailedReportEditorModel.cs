namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a Box worksheet.
	/// </summary>
	public class BoxDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public BoxDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
