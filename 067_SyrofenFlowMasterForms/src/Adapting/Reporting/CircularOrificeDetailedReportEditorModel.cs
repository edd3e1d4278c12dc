namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a CircularOrifice worksheet.
	/// </summary>
	public class CircularOrificeDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public CircularOrificeDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
