/*
 * Presents a top elevation that can follow the ground elevation: a boolean set-top-to-ground field
 * decides, per ID, whether reads and writes use the ground elevation instead of the stored top
 * elevation. Per-ID reads (GetValue, GetDoubleValue) and SetValue consult the flag. Bulk reads,
 * bulk writes and all metadata delegate straight to the top-elevation field. The three wrapped
 * fields are supplied by the caller and never replaced.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.Domain
{
  public class TransitionTopElevationField : IField, IEditField, IUnitizedField, ISelectableField, IAlternativeField, IDomainElementField, IDataField, IDomainField
  {
    private IField m_fieldSetTopToGround;
    private IField m_fieldTopElevation;
    private IField m_fieldGroundElevation;

    public TransitionTopElevationField(IField setTopToGroundElevationField, IField TopElevationField, IField groundElevationField)
    {
      m_fieldSetTopToGround = setTopToGroundElevationField;
      m_fieldTopElevation = TopElevationField;
      m_fieldGroundElevation = groundElevationField;
    }

    #region IField Members

    /// <summary>
    /// The flag is unboxed to bool, so the set-to-ground field must return a non-null bool for
    /// every ID read here.
    /// </summary>
    public object GetValue(int id)
    {
      if ((bool)SetTopToGroundElevation.GetValue(id))
      {
        return GroundElevation.GetValue(id);
      }

      return TopElevation.GetValue(id);
    }

    public System.Collections.IDictionary GetValues(HmIDCollection ids)
    {
      return TopElevation.GetValues(ids);
    }

    /// <summary>
    /// Bulk reads return the stored top elevations as-is, without the per-ID ground substitution
    /// that GetValue applies.
    /// </summary>
    public System.Collections.IDictionary GetValues()
    {
      return TopElevation.GetValues();
    }

    #endregion

    #region IEditField Members


    /// <summary>
    /// Bulk writes go to the top-elevation field without consulting the flag.
    /// </summary>
    public void SetValues(SetValuesOperation operation, object value)
    {
      ((IEditField)TopElevation).SetValues(operation, value);
    }
    /// <summary>
    /// When the flag is set, the given value is not stored; the current ground elevation is copied
    /// into the top-elevation field instead. Example: flag true, ground 102.5, value 100 stores
    /// 102.5.
    /// </summary>
    public void SetValue(int id, object value)
    {
      if(!(bool) SetTopToGroundElevation.GetValue(id))
      {
        ((IEditField)TopElevation).SetValue(id, value);
        return;
      }
      ((IEditField)TopElevation).SetValue(id, GroundElevation.GetValue(id));
    }

    #endregion

    /// <summary>
    /// Mirrors GetValue but through IUnitizedField, so both elevation fields must implement it.
    /// </summary>
    public double GetDoubleValue(int id)
    {
      if ((bool)SetTopToGroundElevation.GetValue(id))
      {
        return ((IUnitizedField)GroundElevation).GetDoubleValue(id);
      }
      
      return ((IUnitizedField)TopElevation).GetDoubleValue(id);
    }

    #region ISelectableField Members
    public void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
    {
      ((Syrofen.Support.Support.ISelectableField)TopElevation).SetValues(operation, value, filterContextCollection);
    }

    #endregion

    #region IAlternativeField Members

    /// <summary>
    /// Falls back to the IDomainElementField cast when the top field is not an IAlternativeField.
    /// </summary>
    public IAlternativeRecord AlternativeRecord()
    {
      if (TopElevation is IAlternativeField)
        return ((IAlternativeField)TopElevation).AlternativeRecord();
      return ((IDomainElementField)TopElevation).AlternativeRecord();
    }

    public System.Array GetUniqueValues()
    {
      return ((IDomainField)TopElevation).GetUniqueValues();
    }

    #endregion

    #region IField Members


    public int Id
    {
      get { return TopElevation.Id; }
    }

    public string Notes
    {
      get { return TopElevation.Notes; }
      set { TopElevation.Notes = value; }
    }

    public string Name
    {
      get { return TopElevation.Name; }
    }

    public FieldDataType FieldDataType
    {
      get { return TopElevation.FieldDataType; }
    }

    public string Label
    {
      get { return TopElevation.Label; }
      set { TopElevation.Label = value; }
    }

    public string Category
    {
      get { return TopElevation.Category; }
      set { TopElevation.Category = value; }
    }

    public object DefaultValue
    {
      get { return ((IEditField)TopElevation).DefaultValue; }
    }

    #endregion

    #region IUnitizedField Members

    public UnitConversionManager.UnitIndex WorkingUnitIndex
    {
      get { return ((IUnitizedField)TopElevation).WorkingUnitIndex; }
      set { ((IUnitizedField)TopElevation).WorkingUnitIndex = value; }
    }

    public UnitConversionManager.UnitIndex StorageUnitIndex
    {
      get { return ((IUnitizedField)TopElevation).StorageUnitIndex; }
    }

    #endregion

    #region IAlternativeField Members

    /// <summary>
    /// Reads 0 and ignores assignments when the top-elevation field is not an IAlternativeField.
    /// </summary>
    public int ActiveAlternativeID
    {

      get
      {
        if (TopElevation is IAlternativeField)
          return ((IAlternativeField)TopElevation).ActiveAlternativeID;
        return 0;
      }
      set
      {
        if (TopElevation is IAlternativeField)
          ((IAlternativeField)TopElevation).ActiveAlternativeID = value;
      }
    }

    public IAlternativeType AlternativeType
    {
      get
      {
        if (TopElevation is IAlternativeField)
          return ((IAlternativeField)TopElevation).AlternativeType;
        return null;
      }
    }

    public IDomainElementType OwnerDomainElementType
    {
      get
      {
        if (TopElevation is IAlternativeField)
          return ((IAlternativeField)TopElevation).OwnerDomainElementType;
        return null;
      }
    }

    #endregion

    #region IDomainElementField Members

    /// <summary>
    /// Only a top field that is an IAlternativeField supplies a domain element type; any other
    /// yields null.
    /// </summary>
    public IDomainElementType DomainElementType
    {
      get
      {
        if (TopElevation is IAlternativeField)
          return ((IAlternativeField)TopElevation).DomainElementType;
        return null;
      }
    }

    #endregion

    #region IDataField Members

    /// <summary>
    /// Gives an empty string when the top field is not an IDataField.
    /// </summary>
    public string TableName
    {
      get
      {
       if (TopElevation is IDataField)
          return ((IDataField)TopElevation).TableName;
        return string.Empty;
      }
    }

    #endregion

    public IFieldType FieldType
    {
      get { return ((IDomainField)TopElevation).FieldType; }
    }

    #region Data Retrieval

    /// <summary>
    /// Wrapped fields: the flag, the stored top elevation that all writes and metadata use, and the
    /// ground elevation read when the flag is set.
    /// </summary>
    private IField SetTopToGroundElevation { get { return m_fieldSetTopToGround; } }
    private IField TopElevation { get { return m_fieldTopElevation; } }
    private IField GroundElevation { get { return m_fieldGroundElevation; } }

    #endregion
  }
}
