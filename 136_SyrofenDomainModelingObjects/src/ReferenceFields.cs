/*
 * Wraps an IField so that references use 0 for "none": an int 0 written through the wrapper is
 * stored as DBNull, and null, DBNull or NaN read through GetValue come back as 0. The domain,
 * support and collection variants add the interfaces of their kind of field by forwarding each
 * member to the wrapped field. The domain and support variants return null, an empty string or 0
 * when the wrapped field lacks an interface. The wrapped field is fixed at construction.
 */
using System;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;


namespace Syrofen.Domain.ModelingObjects
{
	#region ReferenceField

	public class ReferenceField : IEditField, ISelectableField
	{
		#region Public Methods

		public ReferenceField(IField afield)
		{
			m_field = afield;
		}
		public ReferenceField(IEditField field)
		{
			m_field = field;
		}
		/// <summary>
		/// Does nothing when the wrapped field is not editable. Only a boxed int 0 is mapped to
		/// DBNull; zeros of other types are passed through as they are.
		/// </summary>
		public virtual void SetValues(SetValuesOperation operation, object value)
		{
			if(!(Field is IEditField))
				return;

			if(value is int && ((int)value) == 0)
				value = DBNull.Value;

			((IEditField)Field).SetValues(operation, value);
		}

		public virtual void SetValue(int id, object value)
		{
			if(!(Field is IEditField))
				return;

			if(value is int && ((int)value) == 0)
                ((IEditField)Field).SetValue(id, DBNull.Value);
			else
				((IEditField)Field).SetValue(id, value);
		}

		/// <summary>
		/// For example, a stored DBNull or double.NaN is returned as 0, and a stored 7 as 7.
		/// </summary>
		public virtual object GetValue(int id)
		{
			object value = Field.GetValue(id);

            if (value == null || value == DBNull.Value)
                return 0;
            if (value is double && double.IsNaN((double)value))
                return 0;

            return value;
		}

		/// <summary>
		/// Returns the wrapped field's dictionary as it is; the null-to-0 mapping of GetValue is
		/// not applied here.
		/// </summary>
		public virtual System.Collections.IDictionary GetValues(Syrofen.Support.Support.HmIDCollection ids)
		{
			return Field.GetValues(ids);
		}

		public virtual System.Collections.IDictionary GetValues()
		{
			return Field.GetValues();
		}

		#endregion


		#region IEditField Members

		/// <summary>
		/// Applies the same 0-to-DBNull mapping, but casts the wrapped field to ISelectableField
		/// with no type check.
		/// </summary>
		public void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
		{
			if(value is int && (int)value == 0)
				value = DBNull.Value;

			((ISelectableField)Field).SetValues(operation, value, filterContextCollection);
		}
		/// <summary>
		/// 0 matches what GetValue returns for an empty reference.
		/// </summary>
		public object DefaultValue
		{
			get
			{
				return 0;
			}
		}

		#endregion


		#region IField Members

		#region Properties

		public int  Id
		{
			get
			{
				return Field.Id;
			}
		}

		public string Notes
		{
			get
			{
				return Field.Notes;
			}
			set
			{
				Field.Notes = value;
			}
		}


		public string Name
		{
			get
			{
				return Field.Name;
			}
		}

		public FieldDataType FieldDataType
		{
			get
			{
				return Field.FieldDataType;
			}
		}

		public string Label
		{
			get
			{
				return Field.Label;
			}
			set
			{
				Field.Label = value;
			}
		}

		public string Category
		{
			get
			{
				return Field.Category;
			}
			set
			{
				Field.Category = value;
			}
		}

		#endregion

		#endregion


		
		
		/// <summary>
		/// Set once by the constructor; every forwarding member reads the wrapped field through
		/// this property.
		/// </summary>
		protected IField Field
		{
			get
			{
				return m_field;
			}
		}
		private IField m_field;
	}

	#endregion


	#region DomainReferenceField
	/// <summary>
	/// The constructor rejects any field that is not an IDomainElementField. The members below
	/// forward to the wrapped field, each with a fallback for an interface it might not implement.
	/// </summary>
	public class DomainReferenceField : ReferenceField, IDomainField, IAlternativeField, IReferenceField
	{
		public DomainReferenceField(IEditField field)
			: base(field)
		{
			if (!(field is IDomainElementField))
				throw new InvalidOperationException("Field must be IDomainElementField");
		}

		#region IDomainField Members

		public Array GetUniqueValues()
		{
			return (this.Field as IDomainField).GetUniqueValues();
		}

		public IFieldType FieldType
		{
			get
			{
				if(this.Field is IDomainField)
					return (this.Field as IDomainField).FieldType;
				else
					return null;
			}
		}

        public IModelingElementManager ReferencedElementManager
        {
            get
            {
                if(this.Field is IReferenceField)
                    return (this.Field as IReferenceField).ReferencedElementManager;
                else
                    return null;
            }
        }
		#endregion

		#region IDomainElementField Members

		public IAlternativeType AlternativeType
		{
			get
			{
				if(this.Field is IDomainElementField)
					return (this.Field as IDomainElementField).AlternativeType;
				else
					return null;
			}
		}

		public IDomainElementType DomainElementType
		{
			get
			{
				if(this.Field is IDomainElementField)
					return (this.Field as IDomainElementField).DomainElementType;
				else
					return null;
			}
		}

		public IAlternativeRecord AlternativeRecord()
		{
			if(this.Field is IDomainElementField)
				return (this.Field as IDomainElementField).AlternativeRecord();
			else
				return null;
		}

		public IDomainElementType OwnerDomainElementType
		{
			get
			{
				if(this.Field is IDomainElementField)
					return (this.Field as IDomainElementField).OwnerDomainElementType;
				else
					return null;
			}
		}
		#endregion

		#region IDataField Members

		public string TableName
		{
			get
			{
				if(this.Field is IDomainElementField)
					return (this.Field as IDomainElementField).TableName;
				else
					return string.Empty;
			}
		}
		#endregion

		#region IAlternativeField Members

		/// <summary>
		/// The getter reports 0 and the setter does nothing when the wrapped field is not
		/// alternative-aware.
		/// </summary>
		public int ActiveAlternativeID
		{
			get
			{
				if (this.Field is IAlternativeField)
					return ((IAlternativeField)Field).ActiveAlternativeID;
				else
					return 0;
			}
			set
			{
				if (this.Field is IAlternativeField)
					((IAlternativeField)Field).ActiveAlternativeID = value;
			}
		}

		#endregion

	}
	#endregion


	#region SupportReferenceField
	/// <summary>
	/// Accepts only fields that implement ISupportElementField; SupportElementType relies on this
	/// by casting without a check.
	/// </summary>
	public class SupportReferenceField : ReferenceField, IDomainField, ISupportElementField, IReferenceField
	{
		public SupportReferenceField(IEditField field)
			: base(field)
		{
            if (!(Field is ISupportElementField))
                throw new InvalidOperationException("Field must be ISupportElementField");
		}

		#region IDomainField Members

		public Array GetUniqueValues()
		{
			return (this.Field as IDomainField).GetUniqueValues();
		}

		public IFieldType FieldType
		{
			get
			{
				if(this.Field is IDomainField)
					return (this.Field as IDomainField).FieldType;
				else
					return null;
			}
		}

        public IModelingElementManager ReferencedElementManager
        {
            get
            {
                if(this.Field is IReferenceField)
                    return (this.Field as IReferenceField).ReferencedElementManager;
                else
                    return null;
            }
        }
		#endregion


		#region ISupportElementField Members

		public ISupportElementType SupportElementType
		{
            get { return ((ISupportElementField)Field).SupportElementType; }
		}
		#endregion
	}
	#endregion


	#region CollectionReferenceField

	/// <summary>
	/// Forwards the IDomainField and IReferenceField members with direct casts and no fallback
	/// values, unlike the domain and support variants.
	/// </summary>
	public class CollectionReferenceField : ReferenceField, IDomainField, IReferenceField
	{
		#region IDomainField Members
		public CollectionReferenceField(IField field) : base(field as IEditField) { }
		public Array GetUniqueValues()
		{
			return (this.Field as IDomainField).GetUniqueValues();
		}

		public IFieldType FieldType
		{
			get
			{
				return (this.Field as IDomainField).FieldType;
			}
		}

		public IModelingElementManager ReferencedElementManager
		{
			get
			{
				return (this.Field as IReferenceField).ReferencedElementManager;
			}
		}
		#endregion
	}
	#endregion
}
