/*
 * Supplies the read-only "Label" text column of the multi-select collection table: for each row it
 * reads the element ID stored at that position from the owning table editor model and turns it
 * into a display label.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.EditorModel.Collection
{
	internal class SelectMultipleElementsCollectionLabelFieldDefinition : SelectMultipleElementsCollectionFieldDefinitionBase
	{
		#region Constructor

		public SelectMultipleElementsCollectionLabelFieldDefinition(IElementEditorModel editorModel) : 
			base(editorModel)
		{
		}
		#endregion

		#region IFieldDefinition Overrides

		public override object GetValueAt(int position)
		{
			SelectMultipleElementsCollectionTableEditorModel selectEditorModel = EditorModel as SelectMultipleElementsCollectionTableEditorModel;
			// Requires EditorModel to be a SelectMultipleElementsCollectionTableEditorModel; the
			// empty-text and deleted-element cases come from GetLabelForDomainElementID.
			return selectEditorModel.GetLabelForDomainElementID(selectEditorModel.GetElementIdAt(position));
		}

		public override string Name
		{
			get { return "Label"; }
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Text;
			}
		}
		#endregion

	}
}
