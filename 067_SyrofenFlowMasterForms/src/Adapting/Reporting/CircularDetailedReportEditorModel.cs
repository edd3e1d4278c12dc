namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a Circular worksheet.
	/// </summary>
	public class CircularDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public CircularDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
