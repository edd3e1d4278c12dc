/*
 * Provides the list-view editor model for pattern setups. It opens at the position of the given
 * element ID and shows a single Label column, with the same image index for every row.
 */
using Syrofen.Support.Support;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

using Syrofen.Domain;

using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel.Support
{
	public class PatternSetupListViewEditorModel : PatternSetupEditorModelBase, IReportEditorModelEx
	{		
		public PatternSetupListViewEditorModel(int id, IModelingElementManager manager, Syrofen.Framework.Manager.NumericPresentationManager npm, 
						SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IParentFormUIModel parentFormUIModel)
			: base("PatternSetupListViewEditorModel", manager, npm, channel, undomanager, aapplicationmodel, parentFormUIModel)
		{
			this.Position = InitializePositionFromID(id);
		}

		#region Overrides of BaseEditorModelBase

		/// <summary>
		/// Clearing first makes Label the only column even if definitions were added earlier.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			this.ColumnDefinitions.Clear();
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 20));
		}

		/// <summary>
		/// Every row uses image index 0, whatever the position.
		/// </summary>
		public override int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		#endregion
	}
}
