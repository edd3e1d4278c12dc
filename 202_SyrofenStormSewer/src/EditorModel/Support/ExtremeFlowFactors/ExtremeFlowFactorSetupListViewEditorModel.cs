/*
 * List view of extreme flow factor setups, with one Label column 20 wide when a parent form model
 * is present.
 */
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

	public class ExtremeFlowFactorSetupListViewEditorModel : ExtremeFlowFactorSetupEditorModelBase
	{
		public ExtremeFlowFactorSetupListViewEditorModel(IModelingElementManager manager,
			NumericPresentationManager npm,
			SupportElementEventChannel channel,
			UndoManager undomanager,
			IApplicationModel aapplicationmodel,
			IParentFormUIModel parentFormUIModel)
			: base("ExtremeFlowFactorSetupListViewEditorModel", manager, npm, channel, undomanager, aapplicationmodel, parentFormUIModel)
		{
			// Called after the base constructor, once the parent form model is available to the
			// check below.
			InitializeColumnDefinitions();
		}

		public override int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		protected override void InitializeColumnDefinitions()
		{
			// Without a parent form model the columns are left as they are.
			if (ParentFormUIModel == null)
			{
				return;
			}
		
			ColumnDefinitions.Clear();
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 20));
		}
	}
}
