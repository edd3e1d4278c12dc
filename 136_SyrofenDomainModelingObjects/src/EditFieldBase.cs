using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects {
  /// <summary>Abstract FieldBase derived object.</summary>
  public abstract class EditFieldBase : FieldBase, IEditField {
    /// <summary>DefaultValue.</summary>
    public virtual object DefaultValue {
      // Computed on each read rather than cached; subclasses may override this property to give a
      // field its own default.
      get {
        // The default comes from the field type, so fields of the same type share it unless a
        // subclass overrides it.
        return FieldType.DefaultValue();
      }
    }

    #region Public Methods

    /// <summary>Set single value using key field.</summary>
    /// <param name="elementID">elementID.</param>
    /// <param name="value">value.</param>
    public abstract void SetValue(int elementID, object value);

    /// <summary>Set values using operation.</summary>
    /// <param name="operation">operation.</param>
    /// <param name="value">value.</param>
    public abstract void SetValues(SetValuesOperation operation, object value);

    #endregion

    #region Public Constructors

    /// <summary>Constructor. Creates new EditFieldBase.</summary>
    /// <param name="domainDataSet">domainDataSet.</param>
    /// <param name="fieldType">fieldType.</param>
    public EditFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType)
      : base(domainDataSet, fieldType) {
    }

    #endregion
  }
}
