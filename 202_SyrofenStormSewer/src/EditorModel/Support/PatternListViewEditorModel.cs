/*
 * Sets up a pattern editor model whose list view shows just one column, for the Label field, and
 * hands every constructor collaborator straight to the base.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel.Support
{
	public class PatternListViewEditorModel : PatternEditorModelBase
	{
		#region constructor

		public PatternListViewEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundoManager, IApplicationModel aapplicationModel)
			: base(amanager, anpm, achannel, aundoManager, aapplicationModel)
		{
		}

		#endregion

		#region initialization

		protected override void InitializeColumnDefinitions()
		{
			// The field is looked up by its string name, so this text must match the field's
			// declared name.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 17));
		}

		#endregion
	}
}
