namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a GenericOrifice worksheet.
	/// </summary>
	public class GenericOrificeDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public GenericOrificeDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
