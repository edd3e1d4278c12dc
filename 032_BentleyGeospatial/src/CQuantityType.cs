using System.Collections;
using Bentley.Ogc;

namespace Bentley.Geospatial
{
    /// <summary>
    ///  Concrete Implementation of abstract interface type IOgcQuantityType
    ///  Defines attributes of a quantity type. 
    ///  
    ///  This includes a unit type and a value type and a value limitation
    ///  that collectively describe the nature of the quantity. 
    /// </summary>
    /// <seealso cref="IOgcQuantityType">
    /// <seealso cref="IOgcValueLimitation">
    /// <seealso cref="CQuantity">
    public partial class CQuantityType : CDescribedObject, IOgcQuantityType
	{        
		/// <summary>
		/// Constructor for Quantity class.  
		/// Defines all attributes of a Quantity object.
		/// </summary>
		/// <param name="paramType">
		/// A pointer to the parameter type for this quantity. 
		/// </param>
		public CQuantityType(
			CQuantityType paramType) 
			: base(paramType)
		{ 
			// The copy shares the source's value limitation object instead of cloning it, so
			// changes made through either object's limitation show in both.
			m_UnitType  = paramType.m_UnitType;
			m_valueType = paramType.m_valueType;
			m_valueLimitation  = paramType.m_valueLimitation;
		}

        /// <summary>
        /// Constructor.
        /// </summary>
        public CQuantityType()
        {
			// OGC_UNIT_Invalid marks the unit as not yet known; CompleteWithQuantityType fills it
			// only while it still holds this value.
			m_UnitType  = IOgcUnit.OgcUnitType.OGC_UNIT_Invalid ;
			m_valueType = IOgcPropertyType.PropertyValueType.PVT_BoundedDouble; 
			m_valueLimitation  = null;
        }

        /// <summary>
        /// Gets the value type for this parameter type.
        /// </summary>
		public virtual IOgcPropertyType.PropertyValueType ValueType
		{
			get { return GetValueType(); }
			set { SetValueType( value ); }
		}

		/// <summary>
		/// Gets the PropertyValueType that describes the value associated with 
		/// a quantity of this type.
		/// </summary>
		/// <returns>
		/// The PropertyValueType describing the kind of value associated with a
		/// quantity of this type.
		/// </returns>
		public virtual IOgcPropertyType.PropertyValueType GetValueType()
		{
			return m_valueType;
		}

		///<summary>
		/// Sets the PropertyValueType that describes the value associated with 
		/// a quantity of this type.
		///</summary>
		///<param name="valueType">
		/// The new Property value type for Quantity.
		/// </param>
		///<returns>
		/// <c>true</c> if succeeded.
		/// <c>false</c> otherwise.
		/// </returns>
		public virtual bool SetValueType( IOgcPropertyType.PropertyValueType valueType )
		{
				// Every value type is accepted and the call always returns true;
				// AdviseContentModified is still raised so the change is reported.
				m_valueType = valueType;
                this.AdviseContentModified();
				return true;
		}

        /// <summary>
        /// Gets and sets the value limitation for the parameter type.
        /// </summary>
		public virtual IOgcValueLimitation ValueLimitation
		{
			get { return GetValueLimitation(); }
			set { SetValueLimitation( value ); }
		}
		
		/// <summary>
		/// Gets the value limitation that provides limits on the values,
		/// which are valid for values specified in the column.
		/// </summary> 
		/// <returns>
		/// The value constraint.
		/// </returns>
		public virtual IOgcValueLimitation GetValueLimitation()
		{
			return m_valueLimitation;
		}

		///<summary>
		/// Sets the value limitation that provides limits on the values,
		/// which are valid for values specified in the column.
		///</summary> 
		///<param name="valueLimitation">
		/// The value constraint.
		/// </param>
		///<returns>
		/// <c>true</c> if succeeded.
		/// <c>false</c> otherwise.
		/// </returns>
		public virtual bool SetValueLimitation( IOgcValueLimitation valueLimitation )
		{
				// A null limitation is accepted and means no limit; CQuantity.SetValue then
				// accepts every value.
				m_valueLimitation = valueLimitation;
                this.AdviseContentModified();
				return true;
		}
	
		/// <summary>
        /// Gets and sets the Normalized UnitType of Quantity object.
        /// </summary>
		public virtual IOgcUnit.OgcUnitType UnitType
		{
			get { return GetUnitType(); }
			set { SetUnitType( value ); }
		}

		/// <summary>
		/// Gets the normalized unit type for this quantity object.
		/// </summary>
		/// <returns>
		/// The unit type for this quantity object.
		/// </returns>
		public virtual IOgcUnit.OgcUnitType GetUnitType()
		{
			return m_UnitType;
		}

		/// <summary>
		/// Sets the normalized unit type for this quantity object.
		/// </summary>
		/// <param name="unitType">
		/// The unit type for this quantity object.
        /// </param>
		/// <returns>
		/// <c>true</c> if succeeded.
		/// <c>false</c> otherwise.
		/// </returns>
		public virtual bool SetUnitType( IOgcUnit.OgcUnitType unitType )
		{
				// The unit type is not checked against existing values, so quantities set earlier
				// under the old unit are not checked again.
				m_UnitType = unitType;
                this.AdviseContentModified();
				return true;
		}

		/// <summary>
		/// Method to determine if parameter type is complete. Default implementation
		/// returns true.
		/// </summary>
        public override bool IsComplete(ArrayList pio_pErrors)
        {
            // The errors list is ignored and may be null; the overload without arguments relies on
            // this.
            return true;
        }

        /// <summary>
        /// Method to determine if parameter type is complete.
        /// </summary>
        /// <returns><c>true</c> by default.</returns>
        public override bool IsComplete()
        {
            return this.IsComplete(null);
        }

        /// <summary>
        /// Clone.
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            return new CQuantityType(this);
        }
		
        /// <summary>
		/// Method to validate the objects member variable invariants.
		/// </summary>
		protected void ValidateInvariants()
		{
		}

        /// <summary>
        /// Method to set the contents of the quantity type to the widest possible
        /// set of options consistent with the contents of the input
        /// quantity and the existing contents of the target quantity type.
        /// 
        /// The supplied input quantity must be a superset of the early contents and 
        /// must not have any conflicts with the unit type of the target,
        /// or the call will fail.
        /// 
        /// CAVEAT - This method tries to get the widest possible interpretation of the quantity
        /// consistent with the unit type. This may be quite different from what you expect.
        /// For instance if the input unit type is "Feet^2", the routine will leave that unit type
        /// intact and not get the synonymous "Square(Feet)". If you are wanting a particular unit type,
        /// you are better off trying setting the target's unit type explictly if possible and using 
        /// IsCompatibleWithUnitType to check for compatibility afterwards.
        /// 
        /// If pi_copyOptionals is true, the input defintion optional data will be copied to this definition,
        /// regardless of whether or not this data is currently included in the complete data definition.
        /// 
        /// The method returns true if everything worked as expected, and false if not.
        /// </summary>
        /// <param name="pi_rpParameterType">
        /// The input parameter type.
        /// </param>
        /// <param name="pi_CopyOptionals">
        /// Indicator whether the optionals should be copied.
        /// </param>
        /// <returns>
        /// The information.
        /// </returns>
        protected bool CompleteWithQuantityType(IOgcQuantityType pi_rpParameterType, bool pi_CopyOptionals, ArrayList pio_pErrors)
        {
            // A unit type that is already set is kept, never overwritten by the input; only an
            // invalid one takes the input's unit.
            if (IOgcUnit.OgcUnitType.OGC_UNIT_Invalid == m_UnitType)
            {
                m_UnitType = pi_rpParameterType.GetUnitType();
            }
            
            // The result of CompleteWithData is returned, so a failure it reports is passed on
            // to the caller.
            return this.CompleteWithData(pi_rpParameterType, pi_CopyOptionals, pio_pErrors);
        }

        /// <summary>
        /// The complete with quantity type.
        /// </summary>
        /// <param name="pi_rpParameterType">
        /// The input parameter type.
        /// </param>
        /// <param name="pi_CopyOptionals">
        /// Indicator for copy optionals.
        /// </param>
        /// <returns>
        /// A value indicating whether the complete with quantity type succeeded.
        /// </returns>
        protected bool CompleteWithQuantityType(IOgcQuantityType pi_rpParameterType, bool pi_CopyOptionals)
        {
            return this.CompleteWithQuantityType(pi_rpParameterType, pi_CopyOptionals, null);
        }

        /// <summary>
        /// The complete with quantity type.
        /// </summary>
        /// <param name="pi_rpParameterType">
        /// The input parameter type.
        /// </param>
        /// <returns>
        /// A value indicating whether the complete with quantity type succeeded.
        /// </returns>
        protected bool CompleteWithQuantityType(IOgcQuantityType pi_rpParameterType)
        {
            return this.CompleteWithQuantityType(pi_rpParameterType, false, null);
        }

        /// <summary>
        /// Method to determine if the parameterType is compatible with a supplied parameterType.
        /// A parameterType is compatible with another parameterType if the unit type
        /// of this quantity is compatible with the specified unit type.
        /// </summary>
        /// <param name="pi_rParameterType">
        /// the other param type
        /// </param>
        /// <returns>
        /// The parameter type.
        /// </returns>
        protected bool IsCompatibleWithQuantityType(IOgcQuantityType pi_rParameterType)
        {
            return this.IsCompatibleWithQuantityType(pi_rParameterType, null);
        }

        /// <summary>
        /// Method to determine if the parameterType is equivalent to a supplied parameterType.
        /// 
        /// A parameterType is equivalent to another parameterType if the unit type
        /// of this quantity is equal to the specified unit type.
        /// </summary>
        /// <param name="pi_rParameterType">
        /// The parameter type.
        /// </param>
        /// <returns>
        /// A value indicating whether the parameter type is equivalent.
        /// </returns>
        protected bool IsEquivalentToQuantityType(IOgcQuantityType pi_rParameterType, ArrayList pio_pErrors)
        {
            // The unit types are compared first; when they differ, IsEquivalentToData is never
            // called and the errors list is not filled.
            return (this.m_UnitType == pi_rParameterType.GetUnitType()) && (this.IsEquivalentToData(pi_rParameterType, pio_pErrors));
        }

        /// <summary>
        /// Member field.
        /// </summary> 
        private IOgcPropertyType.PropertyValueType     m_valueType;

        /// <summary>
        /// Member field.
        /// </summary> 
        private IOgcValueLimitation                    m_valueLimitation;

        /// <summary>
        /// Member field.
        /// </summary> 
        private IOgcUnit.OgcUnitType                   m_UnitType;
    }    
}
