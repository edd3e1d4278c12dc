namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a BroadCrestedWeir worksheet.
	/// </summary>
	public class BroadCrestedWeirDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public BroadCrestedWeirDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
