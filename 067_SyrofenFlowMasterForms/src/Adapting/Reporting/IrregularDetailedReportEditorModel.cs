namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a Irregular worksheet.
	/// </summary>
	public class IrregularDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public IrregularDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
