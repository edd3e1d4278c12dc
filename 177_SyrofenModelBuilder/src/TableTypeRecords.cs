using Syrofen.Domain;
using Syrofen.ModelBuilder.Domain;

namespace Syrofen.ModelBuilder
{
  /// <summary>
  /// A table whose rows fill a collection field of an element type, listed as "type: field".
  /// </summary>
  public class CollectionTableTypeRecord : TableTypeRecordBase
  {
    private readonly ICollectionField m_CollectionField;

    public CollectionTableTypeRecord(int elementType, ICollectionField collectionField, IDomainDataSet dataSet)
      : base(elementType, TableDataType.CollectionField, dataSet)
    {
      m_CollectionField = collectionField;
    }

    public ICollectionField CollectionField
    {
      get { return m_CollectionField; }
    }

    public override string Label
    {
      get { return HmModelBuilderDomainLibrary.GetDomainTypeName((DomainElementType)m_ElementType) + ": " + m_CollectionField.Label; }
    }
  }

  /// <summary>
  /// A table whose rows are support elements of one type.
  /// </summary>
  public class SupportElementTableTypeRecord : TableTypeRecordBase
  {
    public SupportElementTableTypeRecord(int supportElementType, IDomainDataSet dataSet)
      : base(supportElementType, TableDataType.SupportElement, dataSet)
    {
    }

    public override string Label
    {
      get { return HmModelBuilderDomainLibrary.GetSupportTypeName(m_DataSet, (SupportElementType)m_ElementType); }
    }
  }
}
