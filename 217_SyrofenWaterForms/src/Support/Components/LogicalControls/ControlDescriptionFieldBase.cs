using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    /// <summary>
    /// Description field used for Idaho Operational Control fields.
    /// </summary>
    public abstract class ControlDescriptionFieldBase : IEditField
    {
        /// <summary>
        /// Wrapped field that stores and returns the description text; every IField member below
        /// forwards to it.
        /// </summary>
        private IEditField m_fieldDescription;
        /// <summary>
        /// Wrapped boolean field; GetValue casts its result to bool, so it must return a boolean
        /// for every id passed in.
        /// </summary>
        private IEditField m_fieldDefineDescription;
        public abstract object DefaultValue { get; }
        protected int m_intTempId = -1;

        #region Constructors
        /// <summary>
        /// Neither argument is null-checked, so a null field fails only when a member first
        /// forwards to it.
        /// </summary>
        public ControlDescriptionFieldBase(IEditField afieldDescription, IEditField afieldDefineDescription)
        {
            m_fieldDescription = afieldDescription;
            m_fieldDefineDescription = afieldDefineDescription;
        }
        #endregion
        /// <summary>
        /// Records an id without touching either wrapped field; GetValue overwrites it whenever it
        /// returns DefaultValue.
        /// </summary>
        public void SetTempId(int id)
        {
            m_intTempId = id;
        }
        public void ResetTempId()
        {
            m_intTempId = -1;
        }
        #region IField Members
        /// <summary>
        /// Sets the values.
        /// </summary>
        /// <param name="operation">Type of <see cref="SetValuesOperation"/> to perform.</param>
        /// <param name="value">Value to pass to the delegated method.</param>
        public void SetValues(SetValuesOperation operation, object value)
        {
            DescriptionField.SetValues(operation, value);
        }
        public void SetValue(int id, object value)
        {
            // Ids below 1 are ignored here, matching GetValue, which never reads the description
            // field for them.
            if (id < 1) { return; }
            DescriptionField.SetValue(id, value);
        }
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="id">The id.</param>
        public virtual object GetValue(int id)
        {
            // Tested first so the define flag is never read for ids of 0 or below.
            if (id < 1)
            {
                m_intTempId = id;
                return this.DefaultValue;
            }
            // An unboxing cast: a null or non-bool result from the define field throws here.
            if (!(bool)this.DefineDescriptionField.GetValue(id))
            {
                m_intTempId = id;
                return this.DefaultValue;
            }
            object value = DescriptionField.GetValue(id);
            
            return value;
        }
		public IDictionary GetValues(HmIDCollection ids)
		{
			return DescriptionField.GetValues(ids);
		}
        /// <summary>
        /// Gets the values.
        /// </summary>
		public IDictionary GetValues()
		{
			return DescriptionField.GetValues();
		}
        /// <summary>
        /// Gets the Id of the description field.
        /// </summary>
        public int Id
        {
            get
            {
                return DescriptionField.Id;
            }
        }
        /// <summary>
        /// Read/write page-level notes.
        /// </summary>
        public string Notes
        {
            get
            {
                return DescriptionField.Notes;
            }
            set
            {
                DescriptionField.Notes = value;
            }
        }
        /// <summary>
        /// Gets the name of the field.
        /// </summary>
        public string Name
        {
            get { return DescriptionField.Name; }
        }
        /// <summary>
        /// gets the field data type of the field.
        /// </summary>
        public FieldDataType FieldDataType
        {
            get { return DescriptionField.FieldDataType; }
        }

        /// <summary>
        /// gets or sets the text to display as the label of the field.
        /// </summary>
        public string Label
        {
            get { return DescriptionField.Label; }
            set { DescriptionField.Label = value; }
        }

        /// <summary>
        /// Gets or sets the category for the field to be presented in.
        /// </summary>
        public string Category
        {
            get { return DescriptionField.Category; }
            set { DescriptionField.Category = value; }
        }
        /// <summary>
        /// Gets the IEditField delegated method instance.
        /// </summary>
        protected IEditField DescriptionField
        {
            get
            {
                return m_fieldDescription;
            }
        }

        /// <summary>
        /// Gets the IEditField delegated method instance.
        /// </summary>
        protected IEditField DefineDescriptionField
        {
            get
            {
                return m_fieldDefineDescription;
            }
        }
        #endregion
    }
}
