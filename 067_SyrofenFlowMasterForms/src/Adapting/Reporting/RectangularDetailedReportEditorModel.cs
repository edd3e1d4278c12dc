namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a Rectangular worksheet.
	/// </summary>
	public class RectangularDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public RectangularDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
