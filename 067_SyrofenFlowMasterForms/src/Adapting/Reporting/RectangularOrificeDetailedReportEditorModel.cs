namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a RectangularOrifice worksheet.
	/// </summary>
	public class RectangularOrificeDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public RectangularOrificeDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
