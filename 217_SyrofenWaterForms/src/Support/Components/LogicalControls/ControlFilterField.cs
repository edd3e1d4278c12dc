using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    /// <summary>
    /// Control Filter Field used for Logical Case Manager
    /// </summary>
    public class ControlFilterField : IEditField
    {
        #region Member Variables
        private  string m_stringName;
        private  int m_defaultValue;
        private  int m_intValue;
        #endregion

        #region Constructors
        /// <summary>
        /// SetValue runs in the constructor so the filter starts at the default value rather than
        /// 0.
        /// </summary>
        public ControlFilterField(string name, int defaultValue)
        {
            m_stringName = name;
            m_defaultValue= defaultValue;

            SetValue(0, DefaultValue);
        }
        #endregion

        #region IField Members
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="id">The id.</param>
        public object GetValue(int id)
        {
            // The id is ignored; the field holds one value shared by every id.
            return m_intValue;
        }
		/// <summary>
		/// Gets the values.
		/// </summary>
		/// <param name="ids">The ids.</param>
		public IDictionary GetValues(HmIDCollection ids)
		{
			throw new NotSupportedException("GetValues on this Field is not supported.");
		}

        /// <summary>
        /// Gets the values.
        /// </summary>
		public IDictionary GetValues()
		{
			throw new NotSupportedException("GetValues on this Field is not supported.");
		}
        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new NotSupportedException("SetValues on this field is not supported.");
        }
        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        public void SetValue(int id, object value)
        {
            if (!(value is int))
            {
                throw new NotSupportedException("The value must be of type Int32");
            }
            // Replaces the single stored value for all ids.
            m_intValue = (int)value;
        }

        /// <summary>
        /// GetValue for field with Id = 0.
        /// </summary>
        public int Id
        {
			get
			{
                // Always 0, whatever the name or value.
                return 0;
			}
        }

        /// <summary>
        /// Read/write page-level notes.
        /// </summary>
        public string Notes
        {
            get
            {
                return "";
            }
            set
            {
                //Do nothing.
            }
        }

        /// <summary>
        /// Gets the name of the field.
        /// </summary>
        public string Name
        {
            get
            {
                return m_stringName;
            }
        }

        /// <summary>
        /// gets the field data type of the field.
        /// </summary>
        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Integer;
            }
        }

        /// <summary>
        /// gets or sets the text to display as the label of the field.
        /// </summary>
        public string Label
        {
            get
            {
                // The name doubles as the text lookup key, so renaming the field changes the label
                // shown.
                return TextManager.Current[this.Name];
            }
            set
            {
                //Do Nothing.
            }
        }

        /// <summary>
        /// Gets or sets the category for the field to be presented in.
        /// </summary>
        public string Category
        {
            get
            {
                return "";
            }
            set
            {
                //Do nothing.
            }
        }

        public object DefaultValue
        {
            get
            {
                return m_defaultValue;
            }
        }
        #endregion
    }
}
