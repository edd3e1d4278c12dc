namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a CipollettiWeir worksheet.
	/// </summary>
	public class CipollettiWeirDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public CipollettiWeirDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
