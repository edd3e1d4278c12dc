using Bentley.Ogc;

namespace Bentley.Geospatial
{
	/// <summary>
	/// Concrete Implementation of abstract interface type IOgcProperty.
	/// Property is a generic object that may be used to specify any 
	/// strongly typed value in a theme. 
	/// </summary>
	/// <seealso cref="IOgcProperty">
	/// <seealso cref="IOgcQuantity">
	/// <seealso cref="CQuantity">
	/// <seealso cref="IOgcValueLimitation">
	/// <seealso cref="IOgcValueCollection">
	/// <seealso cref="IOgcParameterizedValueCollection">
	/// <seealso cref="IOgcQuantityCollection">
	public class CProperty : IOgcProperty
	{
		public CProperty()
		{
		}

		/// <summary>
		/// This constructor produces a complete copy of the supplied property
		/// object.
		/// </summary>
		/// <param name="parameter">
		/// The property to be copied.
		/// </param>
		public CProperty( CProperty parameter )
		{
			// The property type is shared with the source, not copied.
			m_StringValue	= parameter.m_StringValue;
			m_Name			= parameter.m_Name;
			m_StringUpToDate = parameter.m_StringUpToDate;
			m_propertyType  = parameter.m_propertyType;
		}

		/// <summary>
		/// Gets and sets the name describing the value.
		/// </summary>
        public virtual string Name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

		/// <summary>
		/// Gets the name describing the value.
		/// </summary> 
		/// <returns>
		/// The name describing the value.
		/// </returns>
		public virtual string GetName()
		{
			return m_Name;
		}

		///<summary>
		/// Sets the name describing the value.
		///</summary>
		///<param name="name">The string name.</param>
		/// <returns>
		/// <c>True</c> if name was sucessfully set,
		/// <c>False</c> otherwise.
		/// </returns>
		public virtual bool SetName(
			string name
			)
		{
			// A null name throws here, so the name is never set to null through this method.
			m_Name = (string) name.Clone();
			return true;
		}

        /// <summary>
        /// Gets and sets the object that defines the allowed
        /// type and value limitations for a value.
        /// </summary>
        public virtual IOgcPropertyType PropertyType
        {
            get { return GetPropertyType(); }
            set { SetPropertyType(value); }
        }

		/// <summary>
		/// Gets the object that defines the allowed type and value limitations 
		/// for a value.
		/// </summary> 
		/// <returns>
		/// The object that defines the allowed type and value limitations for a value.
		/// </returns>
		public virtual IOgcPropertyType GetPropertyType()
		{
			return m_propertyType;
		}

		/// <summary>
		/// Sets the object that defines the allowed type and value limitations 
		/// for a value.
		/// </summary>
		/// <param name="propertyType">
		/// The new property type.
		/// </param>
		/// <returns>
		/// The information.
		/// </returns>
        public virtual bool SetPropertyType(IOgcPropertyType propertyType)
		{
			// The property type is stored without checking the current string value against its
			// limitation.
			m_propertyType = propertyType;
			return true;
		}

        /// <summary>
        /// Gets and sets the string representation of property value.
        /// </summary>
		public virtual string StringValue
		{
			get { return GetStringValue(); }
			set { SetStringValue(value); }
		}

		/// <summary>
		/// Gets the string representation of property value.
		/// </summary> 
		/// <returns>
		/// The string representation of property value.
		/// </returns>
		public virtual string GetStringValue()
		{
			return m_StringValue;
		}

		/// <summary>
		/// Sets the string representation of property value.
		/// </summary> 
		/// <param name="stringValue">
		/// The new string value
		/// </param>
		/// <returns>
		/// <c>True</c> if value was sucessfully set,
		/// <c>False</c> otherwise.
		/// </returns>
        public virtual bool SetStringValue(string stringValue)
		{
			// A null string throws here. The value is stored without being checked against the
			// property type's limitation.
			m_StringValue = (string)stringValue.Clone();
			m_StringUpToDate = true;
			return true;
		}

        /// <summary>
        /// Clone.
        /// </summary>
        /// <returns>The clone.</returns>
        public virtual object Clone()
        {
            return new CProperty(this);
        }

		/// <summary>
		/// Validates member variable sanity.
		/// </summary>
		protected void ValidateInvariants()
		{
		}

        /// <summary>
        /// It is to track whether the string value is up to date.
        /// </summary>
		protected bool   m_StringUpToDate;

        /// <summary>
        /// Member field.
        /// </summary> 
		private string m_StringValue;

        /// <summary>
        /// Member field.
        /// </summary> 
		private string m_Name;

        /// <summary>
        /// Member field.
        /// </summary> 
        private IOgcPropertyType m_propertyType;
	}
}
