/*
 * Adapts one query parameter to the editable-field and attribute-definition interfaces so it can
 * be shown and edited like any other field. Label, Name, Type, TypeCategory, DefaultValue and the
 * value are read from the wrapped parameter on every access. The field data type is worked out
 * once, in the constructor, from the parameter's value type. Writes go straight into the
 * parameter. Category is the only state the field keeps for itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Support
{
	public class QueryParameterField : IEditField, IAttributeDefinition
	{
		#region Fields
        private String m_category = String.Empty;
		/// <summary>
		/// Every delegating member reads this parameter. A null parameter fails at once in the
		/// constructor, because the data type lookup dereferences it.
		/// </summary>
		private IQueryParameter m_parameter;
		/// <summary>
		/// Fixed at construction. A later change to the parameter's ValueType does not update it.
		/// </summary>
		private FieldDataType m_fieldDataType;
		#endregion Fields

		#region Constructor(s)
		public QueryParameterField(IQueryParameter parameter)
		{
			m_parameter = parameter;
			// Must run after m_parameter is assigned, since the lookup reads
			// QueryParameter.ValueType.
			InitializeFieldDataType();
		}
		#endregion Constructor(s)

		#region Properties

		public virtual String Category
		{
			get
			{
				return m_category;
			}
			set
			{
				m_category = value;
			}
		}

		public virtual FieldDataType FieldDataType
		{
			get
			{
				return m_fieldDataType;
			}
		}

		public virtual int Id
		{
			get 
            {
                return 0;
            }
        }

		public virtual String Label
		{
			get 
            {
                return QueryParameter.Label;
            }
			set 
            {
                // you can't set the Label
            }
		}

		public virtual String Name
		{
			get 
            {
                return QueryParameter.Name;
            }
        }

        public virtual String Notes 
        {
            get 
            {
                if ( QueryParameter.DescriptionKey != null ) {
                    // Notes are localized text looked up by the parameter's description key. With
                    // no key, Notes is an empty string, not null.
                    return TextManager.Current[ QueryParameter.DescriptionKey ]; 
                } else {
                    return string.Empty;
                }
            }
            set { /* No-Op - Notes not available on QueryParameterField type */ }
        }

		public virtual Unit StorageUnit
		{
			get
			{
				return Unit.None;
			}
		}

		public virtual Type Type
		{
			get 
            {
                return QueryParameter.ValueType;
            }
			}

			public virtual String TypeCategory
			{
				get 
                {
                    return QueryParameter.TypeCategory;
                }
            }

			public virtual IChoiceValidater Validater
			{
				get
				{
					return ChoiceValidaterFactory.Current.None();
                }
            }

			public virtual Object DefaultValue {
				get { return QueryParameter.DefaultValue; }
            }

		public virtual IQueryParameter QueryParameter
		{
			get 
            {
                return m_parameter;
            }
        }
        #endregion Properties

        #region Methods

        #region IField Members
		/// <summary>
		/// The id is ignored. Every id yields the parameter's single current value.
		/// </summary>
		public virtual Object GetValue(int id)
		{
			return QueryParameter.Value;
        }

		public virtual IDictionary GetValues(HmIDCollection ids)
		{
			return null;
		}

		public virtual IDictionary GetValues()
		{
			return null;
        }

        #endregion

		#region IEditField Members
		/// <summary>
		/// The id is ignored. Every call overwrites the one value held by the parameter.
		/// </summary>
		public virtual void SetValue(int id, Object value)
		{
			QueryParameter.Value = value;
		}

		public virtual void SetValues(SetValuesOperation operation, Object value)
		{
		}
		#endregion IEditField Members

		/// <summary>
		/// Maps the value type by exact type equality, and the first match wins. For example, bool
		/// gives Enumerated and string gives Text. Any type not listed, such as decimal, becomes
		/// ObjectReference.
		/// </summary>
		private void InitializeFieldDataType()
		{
			if ( QueryParameter.ValueType == typeof(double) ) {
				m_fieldDataType = FieldDataType.Real;
				return;
			}

			if ( QueryParameter.ValueType == typeof(int) ) {
				m_fieldDataType = FieldDataType.Integer;
				return;
			}

			if ( QueryParameter.ValueType == typeof(bool) ) {
				m_fieldDataType = FieldDataType.Enumerated;
				return;
			}

			if ( QueryParameter.ValueType == typeof(String) ) {
				m_fieldDataType = FieldDataType.Text;
				return;
			}

			if ( QueryParameter.ValueType == typeof(DateTime) ) {
				m_fieldDataType = FieldDataType.DateTime;
				return;
			}

            if ( QueryParameter.ValueType == typeof(Enum) ) {
                m_fieldDataType = FieldDataType.Enumerated;
                return;
            }

			m_fieldDataType = FieldDataType.ObjectReference;
		}
		#endregion Methods
	}
}
