using Syrofen.Domain;
using Syrofen.StormSewer;
using Syrofen.Support.Support;
using System;
using System.Collections;

namespace Syrofen.StormSewerProduct.Support.Results.Scenarios
{
    /// <summary>
    ///  InletID field reference object for catchbasins.
    /// </summary>
	public class CatchbasinInletIDField : IField, IReferenceField
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CatchbasinInletIDField"/> class.
		/// </summary>
		/// <param name="domainDataSet">The instance of <see cref="IDomainDataSet" /> that has this field.</param>
		public CatchbasinInletIDField( IDomainDataSet domainDataSet) 
		{
			m_domainDataSet = domainDataSet;
		}

		#region ISelectableField implementation
		/// <summary>
		/// Gets the value of the field for the specified id.
		/// </summary>
		/// <param name="id">The ID of the applicable element.</param>
		/// <returns>
		/// An object representing the specified field valued for the specified ID
		/// </returns>
		public object GetValue( int id)
		{
			// The catch basin's own inlet type decides whether its inlet id means anything.
			InletTypeEnum inletType = (InletTypeEnum) InletTypeField.GetValue( id);
			if( inletType != InletTypeEnum.HEC22CatalogInletType)
			{
				// Non catch basin inlet types report 0 rather than a stored id, so 0 stands for no
				// inlet.
				return 0;
			}

			return InletIDField.GetValue( id);
		}

		/// <summary>
		/// Gets the values of the field for the specified IDs.
		/// </summary>
		/// <param name="ids">An HmIDCollection of IDs representing the applicable elements.</param>
		/// <returns>
		/// A Hashtable containing key value pairs for each ID and its corresponding field value.
		/// </returns>
		public IDictionary GetValues( HmIDCollection ids)
		{
			// Unlike GetValue, the bulk reads return the raw stored inlet ids without the catch
			// basin filter, so they can disagree with GetValue for other inlet types.
			return InletIDField.GetValues( ids);
		}

		/// <summary>
		/// Gets the values for the field for all possible IDs.
		/// </summary>
		/// <returns>
		/// A Hashtable of field values keyed by their respective IDs
		/// </returns>
		public IDictionary GetValues()
		{
			return InletIDField.GetValues();
		}
		#endregion

		#region IEditField implementation
		/// <summary>
		/// Sets the value of the field for the specified
		/// operation and filter context.
		/// </summary>
		/// <param name="operation">The operation to perform.</param>
		/// <param name="value">The new value to set.</param>
		/// <param name="filterContextCollection">The filter context collection that will control which element IDs are set. Element IDs not indicated by the filter context collection will not have their fields value set.</param>
		public void SetValues( SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
		{
            ((ISelectableField)InletIDField).SetValues(operation, value, filterContextCollection);
		}

		/// <summary>
		/// Sets the value of the field based on the specified
		/// operation for all valid element IDs.
		/// </summary>
		/// <param name="operation">The operation to perform.</param>
		/// <param name="value">The new value to set.</param>
		public void SetValues( SetValuesOperation operation, object value)
		{
            ((IEditField)InletIDField).SetValues(operation, value);
		}

		/// <summary>
		/// Sets the value of the field for the specified ID to the specified value.
		/// </summary>
		/// <param name="id">The ID of the applicable element.</param>
		/// <param name="value">The new value to set.</param>	
		public void SetValue(int id, object value)
        {
            ((IEditField)InletIDField).SetValue(id, value);
        }

		#endregion

		#region IReferenceField implementation
		/// <summary>
		/// Gets an array of the unique (i.e. not duplicated) values in the data
		/// field table
		/// </summary>
		/// <returns>
		/// An array of the unique values in the data field table
		/// </returns>
		public Array GetUniqueValues()
		{
            return ((IDomainField)InletIDField).GetUniqueValues();
		}
		#endregion

		#region IDomainField implementation

		/// <summary>
		/// Gets the unique ID associated with the field.
		/// </summary>		
        public int Id
		{
			get { return InletIDField.Id; }
		}
	
		/// <summary>
		/// Gets or sets any notes associated with the field
		/// </summary>
        public string Notes
		{
			get { return InletIDField.Notes; }
			set { InletIDField.Notes = value; }
		}
					
		/// <summary>
		/// Gets the name of the field
		/// </summary>
        public string Name
		{
            get { return InletIDField.Name; }
		}
				
		#endregion

		#region IField overrides
		/// <summary>
		/// Gets the field data type associated with the field.
		/// </summary>
		/// <value>
		/// The field data type.
		/// </value>
        public FieldDataType FieldDataType
		{
            get { return InletIDField.FieldDataType; }
		}

        /// <summary>
        /// Gets or sets the label
        /// </summary>
        public string Label
        {
            // The label comes from its own text entry instead of the wrapped field, and assigning
            // a label is ignored.
            get { return TextManager.Current["CatchbasinIDField"]; }
            set { }
        }
		
		/// <summary>
		/// Gets or sets the category
		/// </summary>
        public string Category
        {
            get { return InletIDField.Category; }
            set { InletIDField.Category = value; }
        }

        /// <summary>
		/// Gets the IModelingElementManager class of the referenced element
		/// </summary>
		/// <value>
		/// The ModelingElementManager for the referenced element
		/// </value>
        public IModelingElementManager ReferencedElementManager
		{
            // Every member apart from GetValue and Label passes straight through to the catch
            // basin inlet id field.
            get { return ((IReferenceField)InletIDField).ReferencedElementManager; }
		}

		/// <summary>
		/// Default value of element field.
		/// </summary>
		public object DefaultValue
		{
            get { return ((IEditField)InletIDField).DefaultValue; }
		}
		#endregion

		#region IDomainElementField implementation
		/// <summary>
		/// Gets the field objet as an object implementing the IFieldType interface
		/// </summary>
        public IFieldType FieldType
		{
            get { return ((IDomainField)InletIDField).FieldType; }
		}
		
		/// <summary>
		/// Gets the Alternative as an object implenting the IAlternativeType interface
		/// </summary>
        public IAlternativeType AlternativeType
		{
            get { return ((IDomainElementField)InletIDField).AlternativeType; }
		}
		
		/// <summary>
		/// Gets the element type to which the field belongs
		/// </summary>
        public IDomainElementType OwnerDomainElementType
		{
            get { return ((IDomainElementField)InletIDField).OwnerDomainElementType; }
		}
		
		/// <summary>
		/// Gets the element type that the field values refer
		/// </summary>
		public IDomainElementType DomainElementType
		{
            get { return ((IDomainElementField)InletIDField).DomainElementType; }
		}

		/// <summary>
		/// Gets or sets alternative record associated with element field's value.
		/// </summary>		
		/// <returns>
		/// IAlternativeRecord associated with element field
		/// </returns>
		public IAlternativeRecord AlternativeRecord()
		{
            return ((IDomainElementField)InletIDField).AlternativeRecord();
		}
		#endregion

		#region IDataField implementation
		/// <summary>
		/// Gets the name of the table that contains the field values.
		/// </summary>
        public string TableName
		{
            get { return ((IDataField)InletIDField).TableName; }
        }
		#endregion

		#region Private properties
		private IDomainDataSet DomainDataSet
		{
			get{ return m_domainDataSet; }
		}
		
		private IField InletTypeField
		{
			get
			{
				// The field is looked up on first use and cached, so the data set's field manager
				// must be ready by the first read.
				if( m_fieldInletType == null)
				{
					m_fieldInletType = DomainDataSet.FieldManager.DomainElementField( "InletType", "Physical", "CatchBasin");
				}
				return m_fieldInletType;
			}
		}
		
		private IField InletIDField
		{
			get 
			{
				if( m_fieldInletID == null)
				{
                    m_fieldInletID = DomainDataSet.FieldManager.DomainElementField("CatalogInletType_InletID", "Physical", "CatchBasin");
				}
				return m_fieldInletID;
			}
		}

		#endregion
		
		#region Member variables and objects
		private IDomainDataSet m_domainDataSet;
		private IField m_fieldInletType;
		private IField m_fieldInletID;
		#endregion

	}
}
