using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;

namespace Syrofen.StormSewerProduct.Support.Results.Scenarios
{
    /// <summary>
    /// Composite runoff coefficient field for catchments.
    /// </summary>
	public class CompositeCField : IField, IUnitizedField
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CompositeCField"/> class.
		/// </summary>
		/// <param name="domainDataSet">The domain data set.</param>
		/// <param name="compositeAreaField">The composite area field.</param>
		public CompositeCField( IDomainDataSet domainDataSet, IUnitizedField compositeAreaField) 
		{
			CompositeAreaField = compositeAreaField;

			AreaDefinitionTypeField = domainDataSet.FieldManager.DomainElementField( "AreaDefinitionType", "Hydrologic", "Catchment") ;
			// The cast with 'as' gives null if the field is not unitized, and later reads would
			// then fail.
			RationalMethodCField = domainDataSet.FieldManager.DomainElementField( "RationalMethodType_RationalCCoefficient", "Hydrologic", "Catchment")as IUnitizedField;
			SubareaCollectionField = domainDataSet.FieldManager.DomainElementField( "SubareaCollection", "Hydrologic", "Catchment");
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
			// A rational-method catchment uses its single C coefficient directly; every other area
			// definition is treated as subareas.
			if(( AreaDefinitionTypeEnum) AreaDefinitionTypeField.GetValue( id) == AreaDefinitionTypeEnum.Basic)
			{
				return RationalMethodCField.GetDoubleValue( id);
			}
			
			//Subareas method
			return GetCompositeC( id);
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
			// Bulk reads of the composite C are not computed and always come back empty.
			return new Hashtable();
		}

		/// <summary>
		/// Gets the values for the field for all possible IDs.
		/// </summary>
		/// <returns>
		/// A Hashtable of field values keyed by their respective IDs
		/// </returns>
		public IDictionary GetValues()
		{
			return new Hashtable();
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
			// Both branches of GetValue return a boxed double, so this unboxing cast holds.
			return (double) GetValue( id);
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
			// No unique values are offered for a computed field.
			return new double[0];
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
			// Metadata and alternative details are borrowed from the rational-method C field,
			// which the derived value stands in for.
			return ((IDomainElementField) RationalMethodCField).AlternativeRecord();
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
			get { return RationalMethodCField.Id; }
		}
	
		/// <summary>
		/// Gets or sets any notes associated with the field
		/// </summary>
        public string Notes
		{
			get { return RationalMethodCField.Notes; }
			set { RationalMethodCField.Notes = value; }
		}
					
		/// <summary>
		/// Gets the name of the field
		/// </summary>
        public string Name
		{
            get { return RationalMethodCField.Name; }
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
            get { return RationalMethodCField.FieldDataType; }
		}

		/// <summary>
		/// Gets or sets the label
		/// </summary>
        public string Label
		{
            get { return RationalMethodCField.Label; }
            set { RationalMethodCField.Label = value; }
		}
		
		/// <summary>
		/// Gets or sets the category
		/// </summary>
        public string Category
		{
            get { return RationalMethodCField.Category; }
            set { RationalMethodCField.Category = value; }
		}

		/// <summary>
		/// Gets the working unit index. 
		/// </summary>
		/// <value>The working unit index.</value>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get 
			{
				return RationalMethodCField.WorkingUnitIndex;
			}
			set 
			{ 
				RationalMethodCField.WorkingUnitIndex = value;
			}
		}
       
		/// <summary>
		/// Gets the storage unit index. Require to get the existing unit). 
		/// </summary>
		/// <value>The storage unit index.</value>
        public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get 
			{
				return RationalMethodCField.StorageUnitIndex;
			}
		}
		#endregion

		#region IDomainElementField implementation
		/// <summary>
		/// Gets the field objet as an object implementing the IFieldType interface
		/// </summary>
        public IFieldType FieldType
		{
            get { return ((IDomainField)RationalMethodCField).FieldType; }
		}
		
		/// <summary>
		/// Gets the Alternative as an object implenting the IAlternativeType interface
		/// </summary>
        public IAlternativeType AlternativeType
		{
            get { return ((IDomainElementField)RationalMethodCField).AlternativeType; }
		}
		
		/// <summary>
		/// Gets the element type to which the field belongs
		/// </summary>
        public IDomainElementType OwnerDomainElementType
		{
            get { return ((IDomainElementField)RationalMethodCField).OwnerDomainElementType; }
		}
		
		/// <summary>
		/// Gets the element type that the field values refer
		/// </summary>
		public IDomainElementType DomainElementType
		{
            get { return ((IDomainElementField)RationalMethodCField).DomainElementType; }
		}
		#endregion

		#region IDataField implementation
		/// <summary>
		/// Gets the name of the table that contains the field values.
		/// </summary>
        public string TableName
		{
            get { return ((IDataField)RationalMethodCField).TableName; }
        }
		#endregion
		
		#region IEditField additional methods
		/// <summary>
		/// Default value of element field.
		/// </summary>
		public object DefaultValue
		{
            get { return ((IEditField)RationalMethodCField).DefaultValue; }
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Weights each subarea's C by its share of the catchment's composite area and lets the
		/// solver's collection produce the combined C.
		/// </summary>
		private double GetCompositeC( int id)
		{
			double retVal = 0.0d;

			// Get the subarea collection of this catchment
			ICollectionFieldListManager subareaCollManager = (ICollectionFieldListManager)SubareaCollectionField.GetValue( id);

			//Get the percent of total area field
			IUnitizedField percentOfTotalAreaField = subareaCollManager.Field( "SubareaCollection_PercentOfTotalArea") as IUnitizedField;
			
			//Get the RunoffCoefficient field
			IUnitizedField runoffCoefficientField = subareaCollManager.Field( "SubareaCollection_RunoffCoefficient") as IUnitizedField;

			//Create a new CAreaDataList to help calculate this Catchments composite C
			Syrofen.Calculations.HHSolver.Domain.ICAreaDataCollection cAreaDataList = new Syrofen.Calculations.HHSolver.Domain.Common.Hydrology.CAreaDataCollection( subareaCollManager.Count);
			// A catchment with no subareas adds nothing to the collection, and the result is
			// whatever Compute gives for an empty set.
			for( int i = 0; i < subareaCollManager.Count; i++)
			{
				// The percent field is multiplied as it is read, so it has to come back in a unit
				// where the share works as a fraction. For example, 0.4 of a 10 area unit
				// catchment gives 4.
				double subArea = percentOfTotalAreaField.GetDoubleValue( i) * CompositeAreaField.GetDoubleValue( id);
				double subC = runoffCoefficientField.GetDoubleValue( i);
				cAreaDataList.Add( subC, subArea);
			}
			
			// Compute has to run before CompositeC is read.
			cAreaDataList.Compute();

			retVal = cAreaDataList.CompositeC;
			return retVal;
		}
		#endregion
		#region Private properties
		private IField AreaDefinitionTypeField{ get; set; }
		private IUnitizedField RationalMethodCField{ get; set; }
		private IField SubareaCollectionField{ get; set; }
		private IUnitizedField CompositeAreaField{ get; set; }
		#endregion
	}
}
