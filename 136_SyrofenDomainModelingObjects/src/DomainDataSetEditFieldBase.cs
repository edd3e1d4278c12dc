using System;
using System.Collections.Generic;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
  #region DomainDataSetEditFieldBase Class

  /// <summary>
  /// DomainDataSetEditFieldBase Class.
  /// </summary>
  public abstract class DomainDataSetEditFieldBase : FieldBase, IEditField
  {
    #region Fields (1)

    private Syrofen.Domain.DataObjects.IDomainDataSetDataBroker dataSetDataBroker;

    #endregion Fields

    #region Constructors (1)

    /// <summary>
    /// Initializes a new instance of the DomainDataSetEditFieldBase class.
    /// </summary>
    /// <param name="domainDataSet">Domain data set.</param>
    /// <param name="fieldType">Field type.</param>
    /// <param name="dataSetDataBroker">Data set data broker.</param>
    public DomainDataSetEditFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType,
      IDomainDataSetDataBroker dataSetDataBroker)
      : base(domainDataSet, fieldType)
    {
      // The broker is stored as given; it is never checked for null here, so a null broker only
      // fails later when a value is read or written.
      this.dataSetDataBroker = dataSetDataBroker;
    }

    #endregion Constructors


    #region Methods (6)

    // Public Methods (6) 

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="elementID">The element ID.</param>
    /// <param name="value">The value.</param>
    public void SetValue(int elementID, object value)
    {
      // Writes go straight through the broker keyed by this field's Id, so the value is stored per
      // element and field in the data set.
      DomainDataSetDataBroker.SetValue(elementID, this.Id, value);
    }
    /// <summary>
    /// Sets the values.
    /// </summary>
    /// <param name="operation">The operation.</param>
    /// <param name="value">The value.</param>
    public void SetValues(SetValuesOperation operation, object value)
    {
      // Bulk writes are not available on this field; callers must set each element through
      // SetValue.
      throw new NotSupportedException();
    }

    /// <summary>
    /// Gets the default value.
    /// </summary>
    /// <value>The default value.</value>
    public object DefaultValue
    {
      get
      {
        return this.FieldType.DefaultValue();
      }
    }
    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      // Clone returns the field the data set's field manager holds under this name, not a copy of
      // this instance, so it reflects that manager's current field.
      return this.DomainDataSet.FieldManager.DomainDataSetField(this.Name);
    }
    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <param name="elementID">The element ID.</param>
    /// <returns></returns>
    public override object GetValue(int elementID)
    {
      return DomainDataSetDataBroker.GetValue(elementID, this.Id);
    }
    /// <summary>
    /// Gets the values.
    /// </summary>
    /// <returns></returns>
    public override System.Collections.IDictionary GetValues()
    {
      // Listing every element value is not available; read values one element at a time.
      throw new NotSupportedException();
    }

    #endregion Methods

    #region Properties (1)

    /// <summary>
    /// Gets the domain data set data broker.
    /// </summary>
    /// <value>The domain data set data broker.</value>
    protected IDomainDataSetDataBroker DomainDataSetDataBroker
    {
      get { return dataSetDataBroker; }
    }

    #endregion Properties
  }

  #endregion DomainDataSetEditFieldBase Class
}
