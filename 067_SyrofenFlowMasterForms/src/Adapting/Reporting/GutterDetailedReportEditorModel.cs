namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a Gutter worksheet.
	/// </summary>
	public class GutterDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public GutterDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
