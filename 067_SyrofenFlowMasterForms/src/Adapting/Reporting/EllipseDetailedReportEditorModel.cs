namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a Ellipse worksheet.
	/// </summary>
	public class EllipseDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public EllipseDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
