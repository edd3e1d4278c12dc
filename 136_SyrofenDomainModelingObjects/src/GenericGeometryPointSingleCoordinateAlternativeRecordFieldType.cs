/*
 * Describes a read-only, real-valued coordinate field whose schema metadata is fixed: getters
 * return constants (Real data type, the "coordinate" formatter, a geometry category, read-only,
 * default 0.0, no unit), and almost every setter throws. The only state is the name, alternative
 * type and data broker handed to the constructor. The name yields the Id through its hash code and
 * the Label through a text lookup, and the broker supplies the supported element type IDs. After
 * construction no call order matters, because no member changes state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Library;
using Bentley.ECObjects.Schema;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
  /// <summary>
  /// Nothing in this type can be changed after construction, so one instance can be shared by every
  /// element type the broker reports.
  /// </summary>
  internal sealed class GenericGeometryPointSingleCoordinateAlternativeRecordFieldType : IDomainElementFieldType
  {
    /// <summary>
    /// Arguments are stored without checks; a null name fails later in Id, and a null broker fails
    /// later in SupportedDomainElementTypeIDs.
    /// </summary>
    public GenericGeometryPointSingleCoordinateAlternativeRecordFieldType(string name, IAlternativeType alternativeType, IDomainElementTypeDataBroker domainElementTypeDataBroker)
    {
      this.name = name;

      this.alternativeType = alternativeType;

      this.domainElementTypeDataBroker = domainElementTypeDataBroker;
    }

    #region IElementFieldType implementation

    #region ISchemaFieldType

    #region IEnumeratedTypeSchemaFieldType implementation

    /// <summary>
    /// The field has no enumerated members, so this is false for any value.
    /// </summary>
    public bool EnumeratedTypeMemberExists(int value)
    {
      return false;
    }

    public IEnumeratedTypeMember[] GetEnumeratedTypeMembers()
    {
      return new IEnumeratedTypeMember[0]; //Avoid null.
    }

    /// <summary>
    /// Members cannot be defined, because the member list is fixed as empty.
    /// </summary>
    public IEnumeratedTypeMember[] SetEnumeratedTypeMembers(string[] names, int[] values)
    {
      throw new NotSupportedException();
    }

    public bool IsEnumeratedMemberField
    {
      get
      {
        return false;
      }
    }

    public IEnumeratedTypeMember ParentEnumeratedTypeMember
    {
      get
      {
        return null;
      }
    }

    public bool IsSharedEnumeratedMemberField
    {
      get
      {
        return false;
      }
    }

    public IEnumeratedTypeMember[] GetSharedEnumeratedMembers()
    {
      return new IEnumeratedTypeMember[0]; //Avoid null.
    }

    #endregion //IEnumeratedTypeSchemaFieldType implementation

    #region INumericalSchemaFieldType implementation

    public void SetNumericalRange(double minValue, double maxValue)
    {
      throw new NotSupportedException();
    }

    public void GetNumericalRange(out double minValue, out double maxValue)
    {
      throw new NotSupportedException();
    }

    public string NumericFormatterName
    {
      get
      {
        // The formatter name is a constant; the setter rejects any change instead of silently
        // ignoring it.
        return "coordinate";
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    #endregion //INumericalSchemaFieldType implementation

    #region ITextSchemaFieldType implementation

    public void TextLength(int length)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// This explicit interface member reports a text length of 0, since the field's data type is
    /// Real, not text.
    /// </summary>
    int IFieldType.TextLength()
    {
      return 0;
    }

    #endregion //ITextSchemaFieldType implementation

    #region ICollectionSchemaFieldType implementation

    public bool CollectionFieldTypeExists(string name)
    {
      return false;
    }

    /// <summary>
    /// Throws NotSupportedException.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public IFieldType AddCollectionFieldType(string name, FieldDataType type)
    {
      throw new NotSupportedException();
    }

    public IFieldType CollectionFieldType(string name)
    {
      throw new NotSupportedException();
    }

    IFieldType IFieldType.CollectionFieldType(int fieldTypeId)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// A new empty collection is returned on every call, so callers can iterate without a null
    /// check.
    /// </summary>
    public FieldTypeCollection CollectionFieldTypes()
    {
      return new FieldTypeCollection();
    }

    public bool IsCollectionMemberField
    {
      get { return false; }
    }

    public IFieldType ParentCollectionFieldType
    {
      get { return null; }
    }

    #endregion //ICollectionSchemaFieldType implementation

    #region IReferenceSchemaFieldType implementation

    public ReferenceCardinality GetReferenceCardinality()
    {
      // The cardinality is a constant, but the referenced element type can be neither read nor
      // set; both of those calls throw.
      return ReferenceCardinality.OneToOne;
    }

    public void SetReferenceElementType(IElementType elementType)
    {
      throw new NotSupportedException();
    }

    public IElementType GetReferenceElementType()
    {
      throw new NotSupportedException();
    }

    public void SetReferenceCardinality(ReferenceCardinality cardinality)
    {
      throw new NotSupportedException();
    }

    #endregion //IReferenceSchemaFieldType implementation

    #region ISchemaFieldType implementation

    #region Object

    /// <summary>
    /// Sets this field's DefaultValue.
    /// Throws NotSupportedException.
    /// </summary>
    /// <param name="value"></param>
    public void DefaultValue(object value)
    {
      throw new NotSupportedException();
    }

    object IFieldType.DefaultValue()
    {
      // The default is a boxed double 0.0, which matches the Real data type reported by
      // FieldDataType().
      return 0.0;
    }

    /// <summary>
    /// Sets this field's StorageUnit.
    /// Throws NotSupportedException.
    /// </summary>
    /// <param name="unit"></param>
    public void StorageUnit(UnitConversionManager.UnitIndex unit)
    {
      throw new NotSupportedException();
    }

    UnitConversionManager.UnitIndex IFieldType.StorageUnit()
    {
      //Returning Unkown since default value should always be a double.
      return UnitConversionManager.UnitIndex.None;
    }

    /// <summary>
    /// Sets this field's Type.
    /// Throws NotSupportedException.
    /// </summary>
    /// <param name="type"></param>
    public void Type(Type type)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// The CLR type cannot be queried; only the FieldDataType() getter describes the value type.
    /// </summary>
    Type IFieldType.Type()
    {
      throw new NotSupportedException();
    }

    public void FieldDataType(FieldDataType type)
    {
      throw new NotSupportedException();
    }

    public FieldDataType FieldDataType()
    {
      // The enum is fully qualified because the method named FieldDataType hides the type name
      // inside this class.
      return Syrofen.Support.Support.FieldDataType.Real;
    }

    #region Name and Label

    public string Category
    {
      get
      {
        // The category is a fixed key and is not a display text.
        return "domainGeometryFieldsCategory";
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    #endregion // Name and Label

    #endregion Object

    /// <summary>
    /// Every instance reports order index 0, and it cannot be reassigned.
    /// </summary>
    public int OrderIndex
    {
      get { return 0; }
      set { throw new NotSupportedException(); }
    }

    public bool IsSerializedAsBinary
    {
      get { return false; }
      set { throw new NotSupportedException(); }
    }

    public void SetIsReadOnly(bool value)
    {
      throw new NotSupportedException();
    }

    public bool IsReadOnly
    {
      // This is always true, and SetIsReadOnly throws, so the flag can never change.
      get { return true; }
    }

    public IList<string> GetFilteringByProduct()
    {
      // This returns null, not an empty list, so callers must check for null before iterating.
      return null;
    }

    public void SetFilteringByProduct(IList<string> products)
    {
      // Unlike most setters here, this one throws InvalidOperationException instead of
      // NotSupportedException.
      throw new InvalidOperationException();
    }

    public Guid GetUniqueId()
    {
      // Guid.Empty marks the absence of a unique id, and SetUniqueId cannot assign one.
      return Guid.Empty;
    }

    public void SetUniqueId(System.Guid uuid)
    {
      throw new NotSupportedException();
    }

    #endregion //#region ISchemaFieldType implementation

    #endregion //#region ISchemaFieldType implementation

    /// <summary>
    /// All three outputs are null, meaning no action is associated with this field.
    /// </summary>
    public void GetAssociatedAction(out string factoryClassName, out string methodName, out IDictionary<string, string> parameters)
    {
      factoryClassName = null;
      methodName = null;
      parameters = null;
    }

    public void SetAssociatedAction(string factoryClassName, string methodName, IDictionary<string, string> parameters)
    {
      throw new NotSupportedException();
    }
    #endregion //#region IElementFieldType implementation

    #region IGenericAlternativeRecordFieldType implementation
    public IAlternativeType AlternativeType
    {
      get
      {
        return alternativeType;
      }
    }
    #endregion //#region IGenericAlternativeRecordFieldType implementation


    #region IDomainElementFieldType Members

    public HmIDCollection SupportedDomainElementTypeIDs()
    {
      // The broker is asked on every call, so the result reflects the broker's current element
      // type IDs.
      return domainElementTypeDataBroker.DomainElementTypeIDs();
    }

    public string TableName(int domainElementTypeID)
    {
      // An empty string is returned for any element type ID, so no table name is given for this
      // field.
      return String.Empty;
    }
    #endregion

    #region IIdedObject Members

    public int Id
    {
      // The Id is the hash code of Name, so equal names give equal Ids and distinct names can
      // collide.
      get { return Name.GetHashCode(); }
    }

    #endregion

    #region ILabeledObject Members

    public string Notes
    {
      get { return String.Empty; }
      // Notes are always empty, and setting them throws ApplicationException.
      set { throw new ApplicationException(); }
    }

    private string name;
    public string Name
    {
      get { return name; }
    }

    public bool IsStandardType
    {
      get { return true; }
    }

    public string Label
    {
      // The text is looked up on every read; for example, Name "HMIGeometryXCoordinate" reads the
      // key "hdm.HMIGeometryXCoordinate".
      get { return TextManager.Current["hdm." + Name]; }
      set { throw new ApplicationException(); }
    }

    #endregion

    #region Private Members
    /// <summary>
    /// The broker is used only by SupportedDomainElementTypeIDs.
    /// </summary>
    private Syrofen.Domain.DataObjects.IDomainElementTypeDataBroker domainElementTypeDataBroker;
    private IAlternativeType alternativeType; 
    #endregion
  }
}
