/*
 * Returns, for a position in the inherited field type list, the display unit label of a field
 * whose data type is Real, and an empty string for any other type.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.EditorModel
{
  public class FieldUnitFieldDefinition : FieldLabelFieldDefinition
  {

    #region Constructor
    public FieldUnitFieldDefinition(IElementEditorModel editorModel, IAttributeDefinition field, FieldTypeCollection fieldTypeList)
      : base(editorModel, field, fieldTypeList)
    {
    }
    #endregion


    public override object GetValueAt(int aposition)
    {
      //Determine if Field Data Type is Numeric
      IFieldType fieldType = this.FieldTypeList[aposition];

      // Only Real fields carry a unit here, so every other data type falls through to the empty
      // string.
      if ((fieldType.FieldDataType() == FieldDataType.Real))
      {
        // The field type's numeric formatter name picks the presentation entry, and that entry's
        // display unit supplies the label.
        return NumericPresentationManager[fieldType.NumericFormatterName].DisplayUnit.Label;
      }
      return string.Empty;

    }

  }
}
