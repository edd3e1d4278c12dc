/*
 * Presents a whole collection field list manager as one field of collection type. Reading any id
 * returns that same manager, while bulk reads and all writes throw NotSupportedException. The
 * field's name, label and category all come from the wrapped manager's name.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Support.StormEvents
{
	public class GenericIDFCollectionField : IField, IEditField, ICollectionField
	{
		private string m_stringName;
		private ICollectionFieldListManager m_cfm;
		
		public GenericIDFCollectionField(ICollectionFieldListManager cfm)
		{
			// The manager must also implement INamable, or this cast throws InvalidCastException.
			m_stringName = ((INamable)cfm).Name;
			m_cfm = cfm;
		}

		#region IField Members

		public object GetValue(int id)
		{
			// The id is ignored, so every row shares the one wrapped manager.
			return m_cfm;
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			throw new NotSupportedException("GetValues is not supported.");
		}

		public IDictionary GetValues()
		{
			throw new NotSupportedException("GetValues is not supported.");
		}

        /// <summary>
        /// This method provides an empty collection field list manager.
        /// </summary>
        public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
        {
            // A new empty manager is made on each call, so each read of DefaultValue yields a
            // separate instance.
            return new NullIDFCollectionFieldListManager();
        }
		#endregion

		#region IEditField Members

		public void SetValues(SetValuesOperation operation, object value)
		{
			throw new NotSupportedException("SetValues not supported.");
		}

		public void SetValue(int id, object value)
		{
			throw new NotSupportedException("SetValues not supported.");
		}

		#endregion

		#region IScalarField Members

		public int Id
		{
			get { return 0; }
		}

		public string Notes
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		public string Name
		{
			get { return m_stringName; }
		}

		public FieldDataType FieldDataType
		{
			get { return FieldDataType.Collection; }
		}

		public string Label
		{
			get { return TextManager.Current[Name]; }
			set { }
		}

		public string Category
		{
			// The category text key is the name with "_category" appended, so a field named X
			// looks up X_category.
			get { return TextManager.Current[Name + "_category"]; }
			set { }
		}

		public object DefaultValue
		{
			get { return this.GetEmptyCollectionFieldListManager(); }
		}

		#endregion

    }
}
