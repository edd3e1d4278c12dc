/*
 * Rim elevation field for outfalls, built over three other fields. A per-element boolean flag
 * decides whether the rim follows the ground elevation or the stored rim value. Single-element
 * reads and writes check that flag. Bulk reads, bulk writes and all metadata go straight to the
 * stored rim field, which the code calls InvertElevation. Optional interfaces such as
 * IAlternativeField and IDataField are honoured only when the rim field implements them; otherwise
 * the code returns 0, null or an empty string.
 */
namespace Syrofen.StormSewer.Support.Domain {
  using System;
  using System.Collections;
  using Syrofen.Domain;
  using Syrofen.Support.Support;

  /// <summary>
  /// Summary description for OutfallRimElevationField.
  /// </summary>
  public class OutfallRimElevationField : IEditField, IUnitizedField, ISelectableField, IAlternativeField, IDomainElementField, IDataField, IDomainField {
    /// <summary>
    /// The second argument becomes the InvertElevation property, and the third becomes
    /// GroundElevation.
    /// </summary>
    public OutfallRimElevationField(IField setRimToGroundElevationField, IField rimElevationField, IField groundElevationField) {
      m_fieldSetRimToGround = setRimToGroundElevationField;
      m_fieldRimElevation = rimElevationField;
      m_fieldGroundElevation = groundElevationField;
    }

    #region IField Members

    /// <summary>
    /// The flag field must return a boxed bool for this id. When the flag is true, the ground value
    /// is returned instead of the stored rim value.
    /// </summary>
    public object GetValue(int id) {
      if ((bool)SetRimToGroundElevation.GetValue(id)) {
        return GroundElevation.GetValue(id);
      }
      else {
        return InvertElevation.GetValue(id);
      }
    }

    /// <summary>
    /// Reads the stored rim values directly, so elements whose flag is set get their stored value
    /// here, not their ground elevation.
    /// </summary>
    public IDictionary GetValues(HmIDCollection ids) {
      return InvertElevation.GetValues(ids);
    }

    public IDictionary GetValues() {
      return InvertElevation.GetValues();
    }

    public void SetValues(SetValuesOperation operation, object value) {
      ((IEditField)InvertElevation).SetValues(operation, value);
    }

    /// <summary>
    /// When the flag is set, the given value is discarded and the current ground elevation is
    /// stored instead. This keeps the stored rim equal to the ground at the time of the write.
    /// </summary>
    public void SetValue(int id, object value) {
      if (!(bool)SetRimToGroundElevation.GetValue(id)) {
        ((IEditField)InvertElevation).SetValue(id, value);
      }
      else {
        ((IEditField)InvertElevation).SetValue(id, GroundElevation.GetValue(id));
      }
    }

    /// <summary>
    /// Follows the same flag rule as GetValue, but asks the chosen field for a double, so both
    /// fields must implement IUnitizedField.
    /// </summary>
    public double GetDoubleValue(int id) {
      if ((bool)SetRimToGroundElevation.GetValue(id)) {
        return ((IUnitizedField)GroundElevation).GetDoubleValue(id);
      }
      else {
        return ((IUnitizedField)InvertElevation).GetDoubleValue(id);
      }
    }

    /// <summary>
    /// A filtered bulk write that goes to the stored rim field without checking each element's
    /// flag.
    /// </summary>
    public void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection) {
      ((ISelectableField)InvertElevation).SetValues(operation, value, filterContextCollection);
    }

    public Syrofen.Domain.IAlternativeRecord AlternativeRecord() {
      if (InvertElevation is Syrofen.Domain.IAlternativeField) {
        return ((IDomainElementField)InvertElevation).AlternativeRecord();
      }
      else {
        return ((IDomainElementField)InvertElevation).AlternativeRecord();
      }

    }

    public Array GetUniqueValues() {
      return ((IDomainField)InvertElevation).GetUniqueValues();
    }

    /// <summary>
    /// Id, Name, labels and notes all belong to the stored rim field, so this wrapper looks like
    /// that field to lookups by id or name.
    /// </summary>
    public int Id {
      get { return InvertElevation.Id; }
    }

    public string Notes {
      get { return InvertElevation.Notes; }
      set { InvertElevation.Notes = value; }
    }

    public string Name {
      get { return InvertElevation.Name; }
    }

    public FieldDataType FieldDataType {
      get { return InvertElevation.FieldDataType; }
    }

    public string Label {
      get { return InvertElevation.Label; }
      set { InvertElevation.Label = value; }
    }

    public string Category {
      get { return InvertElevation.Category; }
      set { InvertElevation.Category = value; }
    }

    public object DefaultValue {
      get { return ((IEditField)InvertElevation).DefaultValue; }
    }

    public Syrofen.Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex {
      get {
        return ((IUnitizedField)InvertElevation).WorkingUnitIndex;
      }
      set {
        ((IUnitizedField)InvertElevation).WorkingUnitIndex = value;
      }
    }

    public Syrofen.Support.Units.UnitConversionManager.UnitIndex StorageUnitIndex {
      get {
        return ((IUnitizedField)InvertElevation).StorageUnitIndex;
      }
    }

    #endregion

    #region IAlternativeField Members

    /// <summary>
    /// Returns 0 when the rim field does not implement IAlternativeField, and in that case the
    /// setter does nothing.
    /// </summary>
    public int ActiveAlternativeID {
      get {
        if (InvertElevation is Syrofen.Domain.IAlternativeField) {
          return ((IAlternativeField)InvertElevation).ActiveAlternativeID;
        }
        else {
          return 0;
        }
      }

      set {
        if (InvertElevation is Syrofen.Domain.IAlternativeField) {
          ((IAlternativeField)InvertElevation).ActiveAlternativeID = value;
        }
      }
    }

    /// <summary>
    /// Both this property and the ones below cast to IDomainElementField only after the
    /// IAlternativeField check passes, so the rim field must implement both.
    /// </summary>
    public Syrofen.Domain.IAlternativeType AlternativeType {
      get {
        if (InvertElevation is Syrofen.Domain.IAlternativeField) {
          return ((IDomainElementField)InvertElevation).AlternativeType;
        }
        else {
          return null;
        }
      }
    }

    public IDomainElementType OwnerDomainElementType {
      get {
        if (InvertElevation is Syrofen.Domain.IAlternativeField) {
          return ((IDomainElementField)InvertElevation).OwnerDomainElementType;
        }
        else {
          return null;
        }
      }
    }
    #endregion

    #region IDomainElementField Members

    public IDomainElementType DomainElementType {
      get {
        if (InvertElevation is Syrofen.Domain.IAlternativeField) {
          return ((IDomainElementField)InvertElevation).DomainElementType;
        }
        else {
          return null;
        }
      }
    }

    #endregion

    #region IDataField Members

    /// <summary>
    /// Returns String.Empty when the rim field is not an IDataField.
    /// </summary>
    public string TableName {
      get {
        if (InvertElevation is Syrofen.Domain.IDataField) {
          return ((IDataField)InvertElevation).TableName;
        }
        else {
          return String.Empty;
        }
      }
    }

    #endregion

    #region IDomainField Members

    public IFieldType FieldType {
      get {
        return ((IDomainField)InvertElevation).FieldType;
      }
    }
    #endregion

    private IField m_fieldSetRimToGround;
    private IField m_fieldRimElevation;
    private IField m_fieldGroundElevation;

    IField SetRimToGroundElevation { get { return m_fieldSetRimToGround; } }
    /// <summary>
    /// Holds the rimElevationField constructor argument.
    /// </summary>
    IField InvertElevation { get { return m_fieldRimElevation; } }
    IField GroundElevation { get { return m_fieldGroundElevation; } }
  }
}
