using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;

namespace Syrofen.StormSewerProduct.Support.Results.Scenarios
{
    /// <summary>
    /// Composite results field for determining area.
    /// </summary>
	public class CompositeAreaField : IField, IUnitizedField
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CompositeAreaField"/> class.
		/// </summary>
		/// <param name="domainDataSet">The domain data set.</param>
		public CompositeAreaField( IDomainDataSet domainDataSet) 
		{
			m_domainDataSet = domainDataSet;

            // All three catchment fields are looked up once here, so the data set must already
            // hold them when this field is built.
            m_fieldArea = DomainDataSet.FieldManager.DomainElementField("Hydrologic_Area", "Hydrologic", "Catchment");
            m_fieldScaledArea = DomainDataSet.FieldManager.DomainElementField("HMIGeometryScaledArea", "HmiDataSetGeometry", "Catchment");
            m_fieldUseScaledArea = DomainDataSet.FieldManager.DomainElementField("Hydrologic_UseScaledArea", "Hydrologic", "Catchment");
			((IUnitizedField) ScaledAreaField).WorkingUnitIndex = ((IUnitizedField) AreaField).WorkingUnitIndex;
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
			// Each catchment's use-scaled-area flag picks between the geometry-scaled area and the
			// entered hydrologic area.
			if( (bool) UseScaledAreaField.GetValue( id))
			{
				return ScaledAreaField.GetValue( id);
			}

			return AreaField.GetValue( id);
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
			// Bulk reads always return the entered area and ignore the scaled-area flag, so they
			// can differ from GetValue.
			return AreaField.GetValues( ids);
		}

		/// <summary>
		/// Gets the values for the field for all possible IDs.
		/// </summary>
		/// <returns>
		/// A Hashtable of field values keyed by their respective IDs
		/// </returns>
		public IDictionary GetValues()
		{
			return AreaField.GetValues();
		}

		#endregion

		#region IUnitizedField implementation
		/// <summary>
		/// Gets the value of the field for the specified id in <see cref="StorageUnitIndex"/> units.
		/// </summary>
		/// <param name="id">The ID of the corresponding element.</param>
		/// <returns>
		/// A <see cref="double"/> containing the unit converted field value for the specified ID
		/// </returns>
		public double GetDoubleValue( int id)
		{
			// Uses the same choice as GetValue so that the numeric and object reads agree.
			if( (bool) UseScaledAreaField.GetValue( id))
			{
				return ((IUnitizedField) ScaledAreaField).GetDoubleValue( id);
			}

			return ((IUnitizedField) AreaField).GetDoubleValue( id);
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
		public System.Array GetUniqueValues()
		{
			return ((IDomainField) AreaField).GetUniqueValues();
		}
		#endregion

		#region IDomainElementField implementation
		/// <summary>
		/// Gets or sets alternative record associated with element field's value.
		/// </summary>		
		/// <returns>
		/// IAlternativeRecord associated with element field
		/// </returns>
		public IAlternativeRecord AlternativeRecord()
		{
			return ((IDomainElementField) AreaField).AlternativeRecord();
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

		}

		/// <summary>
		/// Sets the value of the field based on the specified
		/// operation for all valid element IDs.
		/// </summary>
		/// <param name="operation">The operation to perform.</param>
		/// <param name="value">The new value to set.</param>
		public void SetValues( SetValuesOperation operation, object value)
		{
		}

		/// <summary>
		/// Sets the value of the field for the specified ID to the specified value.
		/// </summary>
		/// <param name="id">The ID of the applicable element.</param>
		/// <param name="value">The new value to set.</param>	
		public void SetValue(int id, object value)
		{
		}
		#endregion

		#region IDomainField implementation

		/// <summary>
		/// Gets the unique ID associated with the field.
		/// </summary>		
        public int Id
		{
			get { return AreaField.Id; }
		}
	
		/// <summary>
		/// Gets or sets any notes associated with the field
		/// </summary>
        public string Notes
		{
			get { return AreaField.Notes; }
			set { AreaField.Notes = value; }
		}
					
		/// <summary>
		/// Gets the name of the field
		/// </summary>
        public string Name
		{
            get { return AreaField.Name; }
		}
				
		#endregion

		#region IField implementation
		/// <summary>
		/// Gets the field data type associated with the field.
		/// </summary>
		/// <value>
		/// The field data type.
		/// </value>
        public FieldDataType FieldDataType
		{
            get { return AreaField.FieldDataType; }
		}

		/// <summary>
		/// Gets or sets the label
		/// </summary>
        public string Label
		{
            get { return AreaField.Label; }
            set { AreaField.Label = value; }
		}
		
		/// <summary>
		/// Gets or sets the category
		/// </summary>
        public string Category
		{
            get { return AreaField.Category; }
            set { AreaField.Category = value; }
		}

		/// <summary>
		/// Gets the working unit index. 
		/// </summary>
		/// <value>The working unit index.</value>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
            get { return ((IUnitizedField)AreaField).WorkingUnitIndex; }
			// Only the entered area's working unit is changed here; the scaled area keeps the unit
			// copied to it in the constructor.
			set { ((IUnitizedField)AreaField).WorkingUnitIndex = value; }
		}
       
		/// <summary>
		/// Gets the storage unit index. Require to get the existing unit). 
		/// </summary>
		/// <value>The storage unit index.</value>
        public UnitConversionManager.UnitIndex StorageUnitIndex
		{
            get { return ((IUnitizedField)AreaField).StorageUnitIndex; }
		}
		#endregion

		#region IDomainElementField implementation
		/// <summary>
		/// Gets the field objet as an object implementing the IFieldType interface
		/// </summary>
        public IFieldType FieldType
		{
            get { return ((IDomainField)AreaField).FieldType; }
		}
		
		/// <summary>
		/// Gets the Alternative as an object implenting the IAlternativeType interface
		/// </summary>
        public IAlternativeType AlternativeType
		{
            get { return ((IDomainElementField)AreaField).AlternativeType; }
		}
		
		/// <summary>
		/// Gets the element type to which the field belongs
		/// </summary>
        public IDomainElementType OwnerDomainElementType
		{
            get { return ((IDomainElementField)AreaField).OwnerDomainElementType; }
		}
		
		/// <summary>
		/// Gets the element type that the field values refer
		/// </summary>
		public IDomainElementType DomainElementType
		{
            get { return ((IDomainElementField)AreaField).DomainElementType; }
		}
		#endregion

		#region IDataField implementation
		/// <summary>
		/// Gets the name of the table that contains the field values.
		/// </summary>
        public string TableName
		{
            get { return ((IDataField)AreaField).TableName; }
		}
		#endregion
		
		#region IEditField additional methods
		/// <summary>
		/// Default value of element field.
		/// </summary>
		public object DefaultValue
		{
            get { return ((IEditField)AreaField).DefaultValue; }
		}

		#endregion

		#region Private properties
		private IDomainDataSet DomainDataSet
		{
			get{ return m_domainDataSet; }
		}

		private IField AreaField
		{
			get{ return m_fieldArea; }
		}

		private IField ScaledAreaField
		{
			get{ return m_fieldScaledArea; }
		}
		
		private IField UseScaledAreaField
		{
			get{ return m_fieldUseScaledArea; }
		}
		#endregion
		
		#region Member variables and objects
		private IDomainDataSet m_domainDataSet;
		private IField m_fieldArea;
		private IField m_fieldScaledArea;
		private IField m_fieldUseScaledArea;
		#endregion
	}
}
