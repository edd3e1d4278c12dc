using Syrofen.Domain;
using Syrofen.StormSewer;
using Syrofen.Support.Support;
using System;
using System.Collections;

namespace Syrofen.StormSewerProduct.Support.Results.Scenarios
{
    /// <summary>
    ///  hmiInletInletTypeField
    /// </summary>
	public class InletInletTypeField : IField, IEnumeratedField
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InletInletTypeField"/> class.
		/// </summary>
		/// <param name="domainDataSet">The instance of <see cref="IDomainDataSet" /> that has this field.</param>
		public InletInletTypeField( IDomainDataSet domainDataSet) 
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
			// Only catch basins get an inlet type here; everything else returns -1, which matches
			// the not-applicable member's value.
			InletTypeEnum inletType = (InletTypeEnum) CatchbasinInletTypeField.GetValue( id);
			if(  inletType != InletTypeEnum.HEC22CatalogInletType)
			{
				return -1;
			}

			object value = InletIDField.GetValue( id);
			// A missing or non-integer inlet id also gives -1.
			if( value != null &&  value is int)
			{
				// The stored id points to a support inlet record, and its inlet type is read
				// there.
				return InletTypeField.GetValue( (int) value);
			}
			return -1;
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
			// Bulk reads are not supported for this derived value and always come back empty.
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

		#region IEnumeratedField implementation
		/// <summary>
		/// Returns the IFieldEnumerativeMember objects for this IField.
		/// </summary>
		/// <returns>
		/// Collection of enumerated field members.
		/// </returns>
		public IEnumeratedMember[] GetEnumeratedMembers()
		{
			IEnumeratedMember[] retVal = ((IEnumeratedField) InletTypeField).GetEnumeratedMembers();

			// Insert 'N/A' member at the beginning of the field collection
			System.Collections.ArrayList fieldArray = new System.Collections.ArrayList(retVal);
			// The not-applicable member goes first so the -1 returned by GetValue maps to a listed
			// member.
			fieldArray.Insert(0, new NAEnumeratedMember(InletTypeField));

			return (IEnumeratedMember[])fieldArray.ToArray(typeof(IEnumeratedMember));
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
			// This field is read only; any write throws.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Sets the value of the field based on the specified
		/// operation for all valid element IDs.
		/// </summary>
		/// <param name="operation">The operation to perform.</param>
		/// <param name="value">The new value to set.</param>
		public void SetValues( SetValuesOperation operation, object value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Sets the value of the field for the specified ID to the specified value.
		/// </summary>
		/// <param name="id">The ID of the applicable element.</param>
		/// <param name="value">The new value to set.</param>	
		public void SetValue(int id, object value)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region IDomainField implementation

		/// <summary>
		/// Gets the unique ID associated with the field.
		/// </summary>		
        public int Id
		{
			get { return InletTypeField.Id; }
		}
	
		/// <summary>
		/// Gets or sets any notes associated with the field
		/// </summary>
        public string Notes
		{
			get { return InletTypeField.Notes; }
			set { InletTypeField.Notes = value; }
		}
					
		/// <summary>
		/// Gets the name of the field
		/// </summary>
        public string Name
		{
            get { return InletTypeField.Name; }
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
            // This data type lets the -1 not-applicable value sit alongside the real inlet types.
            get { return FieldDataType.Enumerated; }
		}

		/// <summary>
		/// Gets or sets the label
		/// </summary>
        public string Label
		{
			get 
			{
				return TextManager.Current[ "InletInletTypeField", InletTypeField.Label]; 
			}
			set { }
		}
		
		/// <summary>
		/// Gets or sets the category
		/// </summary>
        public string Category
		{
            get { return InletTypeField.Category; }
            set { InletTypeField.Category = value; }
		}
		#endregion

		#region IEditField additional methods
		/// <summary>
		/// Default value of element field.
		/// </summary>
		public object DefaultValue
		{
            get { return ((IEditField)InletTypeField).DefaultValue; }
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
				if( m_fieldInletType == null)
				{
					// Inlet types are read from the inlet support element, not from the catch
					// basin.
					m_fieldInletType = DomainDataSet.FieldManager.SupportElementField( "InletType", "Inlet");
				}
				return m_fieldInletType;
			}
		}
		
		private IField CatchbasinInletTypeField
		{
			get
			{
				if( m_fieldCatchbasinInletType == null)
				{
                    m_fieldCatchbasinInletType = DomainDataSet.FieldManager.DomainElementField("InletType", "Physical", "CatchBasin");
                }
				return m_fieldCatchbasinInletType;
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
		private IField m_fieldCatchbasinInletType;
		private IField m_fieldInletID;
		#endregion

	}
}
