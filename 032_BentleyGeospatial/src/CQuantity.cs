using Bentley.Ogc;
using OgcUnitType = Bentley.Ogc.IOgcUnit.OgcUnitType;

namespace Bentley.Geospatial
{
	/// <summary>
	/// Concrete Implementation of abstract interface type IOgcQuantity.
	/// Defines attributes of a quantity that may be used to specify values in an 
	/// CollectionMap, or CollectionTheme.
	/// 
	/// A quantity may be constrained by a quantity type for the parameter, and
	/// it may appear in the value of a layer or a theme.
	/// </summary> 
	/// <seealso cref="IOgcQuantity">
	/// <seealso cref="IOgcValueLimitation">
	/// <seealso cref="IOgcValueCollection">
	/// <seealso cref="IOgcParameterizedValueCollection">
	/// <seealso cref="IOgcParameterCollection">
	/// <seealso cref="IOgcQuantityCollection">
	/// <seealso cref="CQuantityType">
	/// <seealso cref="CQuantityCollection">
	public partial class CQuantity : IOgcQuantity
	{
		/// <summary>
		/// This constructor produces a complete copy of the supplied quantity
		/// object.  Note that the underlying IOgcUnit object is copied by 
		/// pointer, not as a new object.
		/// </summary>
		/// <param name="parameter">
		/// The quantity to be copied.
		/// </param>
		public CQuantity( CQuantity parameter )
		{
			// The unit and the property type are shared with the source, not copied, so the copy
			// sees changes made to them.
			m_pUnit        = parameter.m_pUnit;
			m_Value        = parameter.m_Value;
			m_StringValue  = parameter.m_StringValue;
			m_Name         = parameter.m_Name;
			// The cached text is copied together with its up-to-date flag, so the copy agrees with
			// the source's value.
			m_StringUpToDate = parameter.m_StringUpToDate;
			m_propertyType = parameter.m_propertyType;
		}

        /// <summary>
        /// Gets and sets name of this quantity object.
        /// </summary>
        public virtual string Name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        /// <summary>
        /// Gets the name of the Quantity object.
        /// Name is a string and represents a ten character name that can 
        /// be used to identify this quantity object.
        /// </summary> 
        /// <returns>
        /// The name of the quantity object.
        /// </returns>
        public virtual string GetName()
        {
            return m_Name;
        }

        ///<summary>
		/// Sets the name of the quantity object.
		/// The name is a string and represents a ten character name that can 
		/// be used to identify this quantity object.
		///</summary> 
		///<param name="name">The unit type for this quantity object.</param>
		///<returns><c>true</c> if succeeded,<c>false</c> otherwise.</returns>
        public virtual bool SetName(string name)
        {
            // A null name throws here, so the name is never set to null through this method.
            m_Name = (string)name.Clone();
            return true;
        }

        /// <summary>
        /// Gets and sets the parameter type of the column object.
        /// </summary>
        public virtual IOgcPropertyType PropertyType
        {
            get { return GetPropertyType(); }
            set { SetPropertyType(value); }
        }
        
        /// <summary>
        /// Gets the propertyType in the column object.
        /// </summary> 
        /// <returns>
        /// The parameter type for this column object.
        /// </returns>
		public virtual IOgcPropertyType GetPropertyType()
        {
			return m_propertyType;
        }
        
        /// <summary>
        /// Sets the propertyType in the column object.
        /// </summary>
        /// <param name="propertyType">
        /// The value type for this column object.
        /// </param>
        /// <returns>
        /// A value indicating whether the Property type was sucessfully set.
        /// </returns>
        public virtual bool SetPropertyType(IOgcPropertyType propertyType)
        {
			m_propertyType = propertyType;
			return true;
        }

		/// <summary>
        /// Gets and sets StringValue of the quantity.
        /// </summary>
        public virtual string StringValue
		{
			get { return GetStringValue(); }
			set { SetStringValue( value ); }
		}

		/// <summary>
		/// Gets the string representation of a value object.
		/// </summary> 
		/// <returns>
		/// A pointer to the string representation of the quantity
		/// object's double value.
		/// 
		/// The returned string is the value converted into the letter 
		/// case (upper, lower or mixed) implied by the normalized unit type.
		/// </returns>
		public virtual string GetStringValue()
        {
			// The text is rebuilt only after SetValue has changed the value; reads in between
			// return the cached string.
			if (!m_StringUpToDate)
			{
				// Both branches format the same way, so the unit has no effect on the text shown.
				if ( null != m_pUnit)
				{
					m_StringValue = NumericUtilities.FormatDouble(m_Value);
				}
				else
				{
					m_StringValue = NumericUtilities.FormatDouble(m_Value);
				}
				m_StringUpToDate = true;
			}
			return m_StringValue;
        }

		/// <summary>
		/// Gets and sets the Quantity type of the quantity.
		/// This the more specialized version of getPropertyType.
		/// </summary>
        /// <remarks>
        /// The quantity type is used to store parameter and value constraints, as well as unit type constraints.
        /// </remarks>
        public virtual IOgcQuantityType QuantityType
		{
			get { return GetQuantityType(); }
			set { SetQuantityType( value ); }
		}

		/// <summary>
		/// Gets the parameter type of a quantity.
		/// </summary>
		/// <returns>
		/// The parameter type of the quantity.
		/// </returns>
		public virtual IOgcQuantityType GetQuantityType()
		{
			// This cast throws if the property type was set to an object that is not an
			// IOgcQuantityType; null passes through.
			return (IOgcQuantityType) m_propertyType;
		}

		/// <summary>
		/// Sets the parameter type of a quantity.
		/// </summary>
		/// <param name="quantityType">
		/// The parameter type for this quantity.
		/// </param>
		/// <returns>
		/// <c>True</c> if success, <c>False</c> otherwise.
		/// </returns>
		public virtual bool SetQuantityType(IOgcQuantityType quantityType)
		{
			return this.SetPropertyType(quantityType);
		}
	
		/// <summary>
		/// Gets and sets the value of the quantity.
		/// </summary>
        public virtual double Value
		{
			get { return GetValue(); }
			set { SetValue( value ); }
		}

		/// <summary> 
		/// Gets the value of a quantity.
		/// </summary> 
		/// <returns>
		/// The value of the quantity.
		/// </returns>
		public virtual double GetValue()
		{
			return m_Value;
		}

        /// <summary> 
		/// Sets the value of a quantity.
		/// 
		/// The quantity must be non-null to set the value of the quantity. 
		/// 
		/// If the quantity type associated with the column has a quantity 
		/// constraint, the supplied value must be within that constraint.
		/// </summary> 
		/// <param name="pi_Value">
		/// The value to set.
		/// </param>
		/// <returns>
		/// <c>True</c> if value was successfully set,<c>False</c>otherwise.
		/// </returns>
		public virtual bool SetValue( double pi_Value )
		{
			bool set;
			// A quantity with no quantity type, or a type with no limitation, accepts every value.
			if ( null != this.GetQuantityType() )
			{
                if (this.GetQuantityType().GetValueLimitation() != null)
                {
                    double value = (double)pi_Value;

                    IOgcUnit.OgcUnitType unitT = this.GetQuantityType().GetUnitType();

                    // For linear and area units, the limit is checked against the value converted
                    // to the master base; the stored value stays in the quantity's own unit. With
                    // a ratio of 0.3048 and a value of 10, the check sees 3.048 while 10 is
                    // stored.
                    if ((unitT == OgcUnitType.Linear
                            || unitT == OgcUnitType.OGC_UNIT_Area)
                        && this.GetUnit() != null)
                    {
                        value = (double)this.GetUnit().GetRatioToMasterBase() * pi_Value;
                    }

                    IOgcValueLimitation valLimit 
                        = this.GetQuantityType().
                        GetValueLimitation();
                    IOgcDoubleValueLimitation doubleValLimit 
                        = valLimit as IOgcDoubleValueLimitation;
                    // A numeric limitation checks the number directly; any other kind of
                    // limitation checks the formatted text instead.
                    if (null != doubleValLimit)
                    {
                        set = doubleValLimit.ValidateValue(value);
                    }
                    else
                    {
                        set = valLimit.ValidateStringValue(NumericUtilities.FormatDouble(value));
                    }
                }
                else
                {
                    set = true;
                }
			}
			else
			{
				set = true;
			}

			// A rejected value leaves both the stored value and the cached text as they were.
			if ( set )
			{
				m_Value = pi_Value;
				// Marks the cached text stale so the next GetStringValue formats the new value.
				m_StringUpToDate = false;
			}

			return set;
		}

		/// <summary>
		/// Gets and sets the UnitOfMeasurement for the quantity.
		/// </summary> 
		/// <remarks>
        /// A unit is a kind of text field used to specify units for a parameter or typed value.
        /// </remarks>
		public virtual IOgcUnit Unit
		{
			get { return GetUnit(); }
			set { SetUnit(value); }
		}
		
		/// <summary>
		/// Gets the unit type applicable to the quantity.
		/// </summary> 
		/// <returns>
		/// The unit type of the quantity.
		/// </returns> 
		public virtual IOgcUnit GetUnit()
		{
			return m_pUnit;
		}
    
		/// <summary>
		/// Sets the unit type applicable to the quantity.
		/// </summary> 
		/// <param name="pi_rpUnit">
		/// The unit type to apply to this quantity.
		/// </param>
		/// <returns>
		/// <c>True</c> if unit was sucessfully set,<c>False</c> otherwise.
		/// </returns>
		public virtual bool SetUnit(IOgcUnit pi_rpUnit)
		{
			m_pUnit = pi_rpUnit;
			return true;
		}
		
        /// <summary>
        /// Clone.
        /// </summary>
        /// <returns>The clone.</returns>
        public virtual object Clone()
        {
            return new CQuantity(this);
        }
		
		/// <summary>
		/// Validates member variable sanity.
		/// </summary>
		protected void ValidateInvariants()
		{
		}

        /// <summary>
        /// Whether it is up to date string value.
        /// </summary>
		protected bool               m_StringUpToDate;

        /// <summary>
        /// Member field.
        /// </summary> 
		private double             m_Value;

        /// <summary>
        /// Member field.
        /// </summary> 
		private IOgcUnit           m_pUnit;

        /// <summary>
        /// Member field.
        /// </summary> 
		private string             m_StringValue;

        /// <summary>
        /// Member field.
        /// </summary> 
		private string             m_Name;

        /// <summary>
        /// Member field.
        /// </summary> 
		private IOgcPropertyType   m_propertyType;
	}
}
