namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a Trapezoidal worksheet.
	/// </summary>
	public class TrapezoidalDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public TrapezoidalDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
