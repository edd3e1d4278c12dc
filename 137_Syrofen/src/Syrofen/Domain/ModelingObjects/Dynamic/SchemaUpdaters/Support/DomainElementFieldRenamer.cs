/*
 * Renames a field type in the dataset type schema: Update finds the field of the given alternative
 * type by its old name and sets the new name through the updatable element-type interface.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
  public class DomainElementFieldRenamer
  {
    private AlternativeType _AltType;
    private string _OldName;
    private string _NewName;

    public DomainElementFieldRenamer(string oldName,
      string newName,
      AlternativeType altType)
    {
      _OldName = oldName;
      _NewName = newName;
      _AltType = altType;
    }

    public void Update(IDomainDataSetType datasetType)
    {
      Syrofen.Domain.IAlternativeType alternativeType = datasetType.AlternativeType((int)_AltType);
      Syrofen.Domain.IDomainElementFieldType fieldType = alternativeType.FieldType(_OldName);
      ((Syrofen.Domain.IElementTypeUpdatable)fieldType).SetName(_NewName);
    }

  }
}
