using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
  /// <summary>
  /// For a given collection manager, resets a given field's value to a collection
  /// field's value.
  /// </summary>
  public class CollectionFieldFieldMap
  {
    private IEditField _Field;
    private string _SourceFieldLabel;
    private string _FieldLabel;
    
    public CollectionFieldFieldMap(string sourceFieldLabel, string fieldLabel)
    {
      _SourceFieldLabel = sourceFieldLabel;
      _FieldLabel = fieldLabel;
    }

    /// <summary>
    /// The source manager parameter is not read; rows carry source values by column label.
    /// </summary>
    public void InitializeFields(ICollectionFieldListManager sourceManager,
      ICollectionFieldListManager manager)
    {
      // Must be called before SetValueForIndex, which writes through this field.
      _Field = (IEditField)manager.Field(_FieldLabel);
    }

    public void SetValueForIndex(int index, System.Data.DataRow row)
    {
      // The row must contain a column named after the source label.
      _Field.SetValue(index, row[_SourceFieldLabel]);
    }

  }
}
