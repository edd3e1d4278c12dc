using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
	/// <summary>
    /// ControlsCollectionField
	/// </summary>
	public class ControlsCollectionField : IEditField, ICollectionField
	{
        #region Constructors 
        /// <summary>
        /// Placeholder collection field: reads give an empty list manager and writes are discarded.
        /// </summary>
        public ControlsCollectionField()
        {}
        #endregion

        #region Methods
        /// <summary>
		/// Gets the values.
		/// </summary>
		public IDictionary GetValues()
		{
			throw new NotSupportedException("GetValues() on an ICollectionField is not supported.");
		}

		/// <summary>
		/// Always throws through GetValues(), whatever ids are passed.
		/// </summary>
		public IDictionary GetValues(HmIDCollection ids)
		{
			return GetValues();
		}

		/// <summary>
		/// A new empty manager is built on every call, whatever the id.
		/// </summary>
		public object GetValue(int id)
		{
			return GetEmptyCollectionFieldListManager();
		}

		/// <summary>
		/// Writes are dropped, so later reads still return an empty collection.
		/// </summary>
		public void SetValue(int id, object value)
		{}

        public void SetValues(SetValuesOperation operation, object value)
        { }

		public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
		{
			return new ControlsCollectionFieldListManager();
		}
        #endregion
        #region Properties
        /// <summary>
        /// Gets the name of this Idaho Item  field.
        /// </summary>
        public string Name
		{
			get
			{return "ControlsCollection";}
		}

        /// <summary>
        /// Gets the field data type of this Idaho Item field.
        /// </summary>
        public FieldDataType FieldDataType
		{
			get
			{return FieldDataType.Collection;}
		}

        /// <summary>
        /// The label of this Idaho Item field to show in the UI dialogs.
        /// </summary>
        public string Label
		{
			get
			{return TextManager.Current[this.Name];}
            set
            {  }
		}

        /// <summary>
        /// The category of this Idaho Item field for use in grouping fields in the UI. 
        /// </summary>
        public string Category
		{
            get
            { return TextManager.Current["OperationalControlsCategory"]; }
            set
            { }
		}
		
		/// <summary>
		/// Gets the Field Id.
		/// </summary>
		public int Id
		{
			get
			{return 0;}
		}

        /// <summary>
        /// The notes for this Idaho Item  field describing its purpose, meaning, or limitations.
        /// </summary>
        public string Notes
		{
			get
			{return TextManager.Current["def_" + this.Name];}
            // Notes are read from the "def_" + Name text key; the setter discards its value.
            set
            {  }
		}

        /// <summary>
        /// Gets the default value for this Idaho Item field.
        /// </summary>
        public object DefaultValue
        {
            // A new instance on every read, never shared between callers.
            get { return new ControlsCollectionFieldListManager(); }
        }
        #endregion
	}
}
