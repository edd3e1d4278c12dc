namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a RectangularWeir worksheet.
	/// </summary>
	public class RectangularWeirDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public RectangularWeirDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
