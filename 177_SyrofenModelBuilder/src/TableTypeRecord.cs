/*
 * Describes a kind of table by an element type number, a table data type and an optional data set,
 * and leaves the display label to subclasses. DomainTableTypeRecord fixes the data type to
 * DomainElement, passes a null data set, and builds its label by treating the stored number as a
 * DomainElementType.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.ModelBuilder.Domain;


namespace Syrofen.ModelBuilder
{
  public abstract class TableTypeRecordBase
  {
    protected int m_ElementType;  // type of element, shars value with IDomainElement.ElementType = SiteElementType or HeadloadElementType
    protected TableDataType m_TableDataType;    // element data type:  hm table, attachments, validation, notes, etc.
    /// <summary>
    /// May be null, as DomainTableTypeRecord shows, so code reading it must allow for that.
    /// </summary>
    protected IDomainDataSet m_DataSet;

    public TableTypeRecordBase(int elementType, TableDataType dataType, IDomainDataSet dataSet)
    {
      m_ElementType = elementType;
      m_TableDataType = dataType;
      m_DataSet = dataSet;
    }

    public abstract string Label
    {
      get;
    }

    public int ElementType
    {
      get
      {
        return m_ElementType;
      }
    }

    public TableDataType TableDataType
    {
      get
      {
        return m_TableDataType;
      }
    }
  }

 
  //----------------------------- DomainTableTypeRecord -----------------------------------------
  public class DomainTableTypeRecord : TableTypeRecordBase
  {
    /// <summary>
    /// The number must be a valid DomainElementType value, since Label casts it to that enum.
    /// </summary>
    public DomainTableTypeRecord(int domainElementType)
      : base(domainElementType, TableDataType.DomainElement, null)
    { }

    public override string Label
    {
      get
      {
        // The stored number is cast to DomainElementType and handed to the library, which supplies
        // the displayed name.
        return HmModelBuilderDomainLibrary.GetDomainTypeName((DomainElementType)m_ElementType);
      }
    }
  }

}
