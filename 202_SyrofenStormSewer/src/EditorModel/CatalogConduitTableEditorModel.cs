using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.EditorModel
{
	/// <summary>
	/// Table editor for catalog conduits that shows only the label column.
	/// </summary>
	public class CatalogConduitTableEditorModel : CatalogConduitElementEditorModel, ITableEditorModel
	{
		public CatalogConduitTableEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IApplicationModel applicationmodel)
			: base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, applicationmodel)
		{
		}

		/// <summary>
		/// Clearing first matters: without it the base class columns would remain ahead of the
		/// label column.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			// Clear any existing column definitions from the base class...
			ColumnDefinitions.Clear();

			// ...then create a new set of column definitions applicable to the catalog conduit table editor.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 12));
		}

		/// <summary>
		/// Explicit interface implementation so commit logic sees the same dirty flag as the editor
		/// itself.
		/// </summary>
		bool ICommitModel.IsDirty
		{
			get { return IsDirty; }
		}
	}
}
