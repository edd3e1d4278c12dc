namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// Detailed report of a Parabolic worksheet.
	/// </summary>
	public class ParabolicDetailedReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		public ParabolicDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
			: base(elementEditorModel)
		{
		}
	}
}
