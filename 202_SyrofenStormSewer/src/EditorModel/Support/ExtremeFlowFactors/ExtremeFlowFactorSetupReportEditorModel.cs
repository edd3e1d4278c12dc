namespace Syrofen.StormSewer.EditorModel.Support.ExtremeFlowFactors
{
	using Syrofen.Domain;
	using Syrofen.Drawing.Control.EditorModel.Domain;
	using Syrofen.Drawing.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.XtraReports.Support;
	using Syrofen.Support.Support;

	/// <summary>
	/// Report model limited to one element. It passes a null parent form model, which the
	/// field definitions and the report do not need.
	/// </summary>
	public class ExtremeFlowFactorSetupReportEditorModel : ExtremeFlowFactorSetupEditorModelBase
	{
		public ExtremeFlowFactorSetupReportEditorModel(
			string astringName,
			IModelingElementManager manager,
			NumericPresentationManager npm,
			SupportElementEventChannel channel,
			UndoManager undomanager,
			IApplicationModel aapplicationmodel,
			int aintElementId)
			: base(astringName, manager, npm, channel, undomanager, aapplicationmodel, null)
		{
			// The element list is replaced with only the requested id before the position is
			// initialized.
			ElementIds.Clear();
			ElementIds.Add(aintElementId);
			InitializePosition();
		}
	}
}
