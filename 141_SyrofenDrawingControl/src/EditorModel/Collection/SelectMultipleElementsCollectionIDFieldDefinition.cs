/*
 * Supplies an integer field named ElementID whose value at each row position is the element ID
 * read from the editor model given to the constructor.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.EditorModel.Collection
{
   class SelectMultipleElementsCollectionIDFieldDefinition : SelectMultipleElementsCollectionFieldDefinitionBase
   {
      public SelectMultipleElementsCollectionIDFieldDefinition(IElementEditorModel editorModel) : base(editorModel) { }

      public override object GetValueAt(int position)
      {
         // The editor model must be a SelectMultipleElementsCollectionTableEditorModel; for any
         // other type the as-cast yields null and this call throws.
         return (EditorModel as SelectMultipleElementsCollectionTableEditorModel).GetElementIdAt(position);
      }

      public override string Name
      {
         get { return "ElementID"; }
      }

      public override FieldDataType FieldDataType
      {
         get { return FieldDataType.Integer; }
      }
   }
}
