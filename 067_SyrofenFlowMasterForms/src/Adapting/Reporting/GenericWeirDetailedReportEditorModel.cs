namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a GenericWeir worksheet.
	/// </summary>
	public class GenericWeirDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public GenericWeirDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
