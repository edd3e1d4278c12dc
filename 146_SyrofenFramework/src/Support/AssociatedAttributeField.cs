/*
 * Adapts a plain data field to the unitized-field contract by pairing it with an existing unitized
 * field. Reads and writes of values go to the wrapped data field, which is cast to IUnitizedField,
 * IEditField or ISelectableField as each call needs. Label, category, notes, data type, storage
 * unit, field type and unique values come from the paired field instead. The working unit index is
 * copied from the paired field once, at construction, and can then be changed on its own. The
 * setters for storage unit, category, label and notes throw NotImplementedException.
 */
#region

using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A class that wraps IField.  Each instance of IField is realized as
    /// an IUnitizedField instance.  To be used in combination with
    /// AssociatedAttributeGroup.
    /// </summary>
    public class AssociatedAttributeField : IUnitizedField
    {
        #region data members

        /// <summary>
        /// Paired field that supplies the metadata and unique values; it is assigned only in the
        /// constructor.
        /// </summary>
        private IUnitizedField m_AssociatedModelingField;

        /// <summary>
        /// Every value read and write goes to this field; the protected DataField setter can
        /// replace it.
        /// </summary>
        private IField m_dataField;

        /// <summary>
        /// Seeded from the paired field; the WorkingUnitIndex setter assigns only this field and
        /// does not write back to the paired one.
        /// </summary>
        private UnitConversionManager.UnitIndex m_WorkingUnitIndex;


        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:AssociatedAttributeField"/> class.
        /// </summary>
        /// <param name="dataField">The field to wrap.</param>
        /// <param name="associatedField">The base unitized field.</param>
        public AssociatedAttributeField(IField dataField, IUnitizedField associatedField)
        {
            m_dataField = dataField;
            m_AssociatedModelingField = associatedField;
            // associatedField must not be null, because its WorkingUnitIndex is read here.
            m_WorkingUnitIndex = associatedField.WorkingUnitIndex;
        }

        #endregion

        #region properties

        public virtual double GetDoubleValue(int id)
        {
            // Works only when the wrapped field also implements IUnitizedField; otherwise the cast
            // throws InvalidCastException.
            return ((IUnitizedField)DataField).GetDoubleValue(id);
        }

        public virtual object GetValue(int id)
        {
            return DataField.GetValue(id);
        }

        public virtual System.Collections.IDictionary GetValues()
        {
            return DataField.GetValues();
        }

        public virtual System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            return DataField.GetValues(ids);
        }

        /// <summary>
        /// Writes require the wrapped field to implement IEditField, and so does DefaultValue.
        /// </summary>
        public virtual void SetValue(int id, object val)
        {
            ((IEditField)DataField).SetValue(id, val);
        }

        public virtual void SetValues(SetValuesOperation operation, object value)
        {
            ((IEditField)DataField).SetValues(operation, value);
        }

        /// <summary>
        /// Unlike the other two setters, this overload needs ISelectableField rather than
        /// IEditField.
        /// </summary>
        public virtual void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContext)
        {
            ((ISelectableField)DataField).SetValues(operation, value, filterContext);
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return this.m_WorkingUnitIndex; }
            set { this.m_WorkingUnitIndex = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return this.m_AssociatedModelingField.StorageUnitIndex; ;
            }
            set
            {
                throw new System.NotImplementedException("StorageUnitIndex set not implemented for AssociatedAttributeField");
            }
        }

        public FieldDataType FieldDataType
        {
            get { return m_AssociatedModelingField.FieldDataType; }
        }


        public virtual string Category
        {
            get
            {
                return m_AssociatedModelingField.Category;
            }
            set
            {
                throw new System.NotImplementedException("Category set not implemented for AssociatedAttributeField");
            }
        }

        public int Id
        {
            // Builds a zero-or-negative id from the hash of Name. A name that hashes to 12345
            // gives -12345, and so does one that hashes to -12345, so two names can share an Id.
            get { return -System.Math.Abs(this.Name.GetHashCode()); }
        }

        public virtual string Label
        {
            get
            {
                return this.AssociatedField.Label;
            }
            set
            {
                throw new System.NotImplementedException("Label set not implemented for AssociatedAttributeField");
            }
        }

        public virtual string Name
        {
            get
            {
                // Name comes from the wrapped data field rather than the paired field, so Id
                // follows the data field as well.
                return this.DataField.Name;
            }
        }

        public virtual string Notes
        {
            get
            {
                return m_AssociatedModelingField.Notes;
            }
            set
            {
                throw new System.NotImplementedException("Notes set not implemented for AssociatedAttributeField");
            }
        }

        public object DefaultValue
        {
            get { return ((IEditField)DataField).DefaultValue; }
        }

        #region private properties

        /// <summary>
        /// Gets the field to wrap.
        /// </summary>
        /// <value>The field to wrap.</value>
        protected IField DataField
        {
            get { return this.m_dataField; }
            set { this.m_dataField = value; }
        }

        /// <summary>
        /// Gets the base unitized field.
        /// </summary>
        /// <value>The base unitized field.</value>
        private IUnitizedField AssociatedField
        {
            get { return this.m_AssociatedModelingField; }
        }
        #endregion

        #endregion
        #region methods

        /// <summary>
        /// Gets the unique values for this field, if any.
        /// </summary>
        public System.Array GetUniqueValues()
        {
            // Unique values are taken from the paired field, cast to IDomainField, and not from
            // the wrapped data field.
            return ((IDomainField)this.m_AssociatedModelingField).GetUniqueValues();
        }

        /// <summary>
        /// The type of this field
        /// </summary>
        public IFieldType FieldType
        {
            get { return ((IDomainField)m_AssociatedModelingField).FieldType; }
        }

        #endregion
    }
}
