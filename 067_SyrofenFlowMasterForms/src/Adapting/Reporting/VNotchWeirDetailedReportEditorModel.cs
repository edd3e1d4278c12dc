namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a VNotchWeir worksheet.
	/// </summary>
	public class VNotchWeirDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public VNotchWeirDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
