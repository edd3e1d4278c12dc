using Syrofen.Support.Support;
using System;
using System.Collections;

namespace Syrofen.StormSewerProduct.Support.Results.Scenarios
{
	/// <summary>
	/// Field for Subnetwork ID, defeats storage.
	/// </summary>
	public class SubnetworkIDField : IEditField
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SubnetworkIDField"/> class.
		/// </summary>
		/// <param name="name">The name of the field.</param>
		public SubnetworkIDField( string name)
		{
			m_stringName = name;
		}

		#region IEditField implementation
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
			// The id argument is ignored, so every element reads the most recently set value.
			return SubnetworkID;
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
			throw new NotSupportedException();
		}

		/// <summary>
		/// Gets the values for the field for all possible IDs.
		/// </summary>
		/// <returns>
		/// A Hashtable of field values keyed by their respective IDs
		/// </returns>
		public IDictionary GetValues()
		{
			throw new NotSupportedException();
		}
		#endregion

		/// <summary>
		/// Sets the value of the field based on the specified
		/// operation for all valid element IDs.
		/// </summary>
		/// <param name="operation">The operation to perform.</param>
		/// <param name="value">The new value to set.</param>
		public void SetValues( Syrofen.Support.Support.SetValuesOperation operation, object value)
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
			if( value == System.DBNull.Value)
			{
				// A database null is read as subnetwork 0, matching DefaultValue.
				SubnetworkID = 0;
				return;
			}
			// Any value other than a database null must be a boxed int, or the cast throws.
			SubnetworkID = (int) value;
		}
		#endregion

		#region IDomainField implementation

		/// <summary>
		/// Gets the unique ID associated with the field.
		/// </summary>		
        public int Id
		{
			get { return 0; }
		}
	
		/// <summary>
		/// Gets or sets any notes associated with the field
		/// </summary>
        public string Notes
		{
			get { return string.Empty; }
			set { }
		}
					
		/// <summary>
		/// Gets the name of the field
		/// </summary>
        public string Name
		{
			get { return m_stringName; }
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
            get { return FieldDataType.Integer; }
		}

		/// <summary>
		/// Gets or sets the label
		/// </summary>
        public string Label
		{
            // The label is looked up in the text resources by the field's own name.
            get { return TextManager.Current[ Name]; }
            set { }
		}
		
		/// <summary>
		/// Gets or sets the category
		/// </summary>
        public string Category
		{
            get { return string.Empty; }
            set { }
		}
		#endregion

		#region IEditField additional methods
		/// <summary>
		/// Default value of element field.
		/// </summary>
		public object DefaultValue
		{
            get { return 0; }
		}
		#endregion

		#region Private properties
		private int SubnetworkID
		{
			get{ return m_intSubnetworkID; }
			set{ m_intSubnetworkID = value; }
		}
		#endregion
		
		#region Member variables and objects
		private string m_stringName;
		private int m_intSubnetworkID;
		#endregion
	}
}
