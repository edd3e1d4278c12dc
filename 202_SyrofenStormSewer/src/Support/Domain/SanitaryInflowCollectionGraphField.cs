using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Support.Domain
{
  /// <summary>
  /// Represents a field used to display hydraulic graphs to a user.
  /// </summary>
  public class SanitaryInflowCollectionGraphField : IUnitizedField, IAttributeDefinition
  {
    #region Fields

    private Hashtable m_values;
    private UnitConversionManager.UnitIndex m_workingUnit;
    private UnitConversionManager.UnitIndex m_storageUnit;
    private string m_label;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructs a new <see cref="SanitaryInflowCollectionGraphField" />.
    /// </summary>
    /// <param name="values">The values.</param>
    /// <param name="workingUnit">The working unit.</param>
    /// <param name="storageUnit">The storage unit.</param>
    /// <param name="label">The label.</param>
    public SanitaryInflowCollectionGraphField(Hashtable values, UnitConversionManager.UnitIndex workingUnit, UnitConversionManager.UnitIndex storageUnit, string label)
    {
      // May be null, as with the three-argument constructor; reads then throw until AssignValues
      // supplies a table.
      m_values = values;
      m_workingUnit = workingUnit;
      m_storageUnit = storageUnit;
      m_label = label;


    }

    /// <summary>
    /// Constructs a new <see cref="SanitaryInflowCollectionGraphField" />.
    /// </summary>
    /// <param name="workingUnit">The working unit.</param>
    /// <param name="storageUnit">The storage unit.</param>
    /// <param name="label">The label.</param>
    public SanitaryInflowCollectionGraphField(UnitConversionManager.UnitIndex workingUnit, UnitConversionManager.UnitIndex storageUnit, string label) : this(null, workingUnit, storageUnit, label)
    {
    }

    #endregion
    #region Methods

    /// <summary>
    /// Assigns the given values to the field.
    /// </summary>
    /// <param name="values">The values.</param>
    public void AssignValues(Hashtable values)
    {
      // Replaces the whole table by reference with no copy, so later changes the caller makes to
      // it are seen here.
      m_values = values;
    } 

    #endregion

    #region IUnitizedField Members

    /// <summary>
    /// Gets the working unit.
    /// </summary>
    /// <value>The working unit.</value>
    public UnitConversionManager.UnitIndex WorkingUnitIndex
    {
      get { return m_workingUnit; }
      // The setter ignores the value, so the working unit is fixed at construction.
      set { /* Do nothing. */ }
    }

    /// <summary>
    /// Gets the index of the storage unit.
    /// </summary>
    /// <value>The index of the storage unit.</value>
    public UnitConversionManager.UnitIndex StorageUnitIndex
    {
      get { return m_storageUnit; }
    }

    /// <summary>
    /// Unboxing throws if the id is missing, because the Hashtable returns null, or if the stored
    /// value is not a double.
    /// </summary>
    public double GetDoubleValue(int id)
    {
      return (double)m_values[id];
    }

    /// <summary>
    /// A coheive way to return data.  General GetValue to underlying data method.  
    /// </summary>
    /// <param name="id">id of desired data.</param>
    /// <returns>Object typeof data type (double, int, etc..).</returns>
    public object GetValue(int id)
    {
      // Returns null for an id that is not in the table.
      return m_values[id];
    }

    #endregion

    #region IField Members

    public int Id
    {
      get { return 0; }
    }

    public string Notes
    {
      get { return null; }
      set { /* Do nothing. */ }
    }

    IDictionary IField.GetValues()
    {
      return m_values;
    }

    #endregion


    /// <summary>
    /// Filtering by ids is not supported; this always returns null.
    /// </summary>
    public IDictionary GetValues(Syrofen.Support.Support.HmIDCollection ids)
    {
      return null;
    }


    public string Name
    {
      get { return null; }
    }

    public FieldDataType FieldDataType
    {
      get { return FieldDataType.Real; }
    }

    public string Label
    {
      get { return m_label; }
      set { /*Do nothing*/ }
    }

    public string Category
    {
      get { return null; }
      set { /*Do nothing*/ }
    }

    //IAttributeDefinition Members
    public Unit StorageUnit
    {
      get { return UnitConversionManager.Current.UnitAt(m_storageUnit); }
    }
    public string TypeCategory
    {
      get { return this.Category; }
    }
    public object DefaultValue
    {
      // Boxed int zero, not a double, even though FieldDataType reports Double.
      get { return 0; }
    }
    public IChoiceValidater Validater
    {
      get { return null; }
    }


    public Type Type
    {
      get { return typeof(Delegate); }
    }

  }
}
