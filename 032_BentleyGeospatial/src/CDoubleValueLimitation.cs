using Bentley.Ogc;

namespace Bentley.Geospatial
{
    /// <summary>
    /// This concrete implementation of IOgcDoubleValueLimitation provides the
    /// ability to constrain double (floating point) values in terms of a 
    /// minimum value and a maximum value.
    /// 
    /// You may set the minimum and maximum values for a value limitation, 
    /// leave the limit open at one end or both ends, or provide the same
    /// value for the minimum value and maximum value (thereby specifying 
    /// one specific value - the only one that will be valid).
    ///
    /// Once defined these limitations can may be used to validate specific 
    /// values by calling the ValidateValue or ValidateStringValue methods.
    /// </summary>
    /// <seealso cref="IOgcValueLimitation">
    /// <seealso cref="IOgcStringValueLimitation">
    /// <seealso cref="IOgcDoubleValueLimitation">
    /// <seealso cref="IOgcScaleValueLimitation">
	public class CDoubleValueLimitation : IOgcDoubleValueLimitation
	{ 
        /// <summary>
		/// This constructor initializes the value limitation as a maximum, 
		/// minimum range value limitation from the two specified values
		/// </summary>
		/// <param name="minimumValue">
		/// The minimum value.
		/// </param>
		/// <param name="maximumValue">
		/// The maximum value.
		/// </param>
		public CDoubleValueLimitation(
			double minimumValue, 
			double maximumValue)
		{
            // The minimum is not checked against the maximum; if the minimum is larger,
            // ValidateValue rejects every value.
            m_minimumValueSet   = true;
            m_maximumValueSet   = true;
            m_minimumValue      = minimumValue;
            m_maximumValue      = maximumValue;
		}

		/// <summary>
		/// This constructor performs a complete copy of the double limitation 
		/// passed as its first argument.
		/// </summary>
		/// <param name="doubleLimitationToCopy">
		/// The limitation to be copied.
		/// </param>
		public CDoubleValueLimitation(
		    CDoubleValueLimitation doubleLimitationToCopy)
		{
			// Each bound is copied only when the source defines it, so an open end stays open in
			// the copy.
			if (doubleLimitationToCopy.MinimumValueDefined)
			{
				// The setter copies the value and also raises the defined flag.
				this.MinimumValue = doubleLimitationToCopy.MinimumValue;
			}
			else
			{
				m_minimumValueSet = false;
				m_minimumValue    = 0.0;
			}

			if (doubleLimitationToCopy.MaximumValueDefined)
			{
				this.MaximumValue = doubleLimitationToCopy.MaximumValue;
			}
			else
			{
				m_maximumValueSet = false;
				m_maximumValue    = 0.0;
			}
		}        
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public CDoubleValueLimitation()
        {
            // With both bounds open, ValidateValue accepts every value.
            m_minimumValueSet   = false;
            m_maximumValueSet   = false;
            m_minimumValue      = 0.0;
            m_maximumValue      = 0.0;
        }
    
        /// <summary>
		/// This method examines the specified value to see if it is valid 
		/// with respect to the constraints specified with this instance of 
		/// DoubleValueLimitation.
		/// </summary>
		/// <param name="value">
		/// The value to be validated 
		/// </param>
		/// <returns>
		/// <c>true</c> if the value is valid with respect to the constraints
		/// of this DoubleValueLimitation, and <c>false</c> otherwise.
		/// </returns>
		public virtual bool ValidateValue(
			double value)
		{
			// Starts true so that a limitation with no bounds accepts any value.
			bool valid = true;
			if ( this.m_minimumValueSet )
			{
				if ( this.m_maximumValueSet )
				{
					// Both bounds are inclusive: the range 1.0 to 5.0 accepts 1.0 and 5.0 but
					// rejects 5.0001. NaN fails every comparison, so it is rejected once any bound
					// is set.
					valid = ( value >= this.m_minimumValue  && 
						value <= this.m_maximumValue );
				}
				else
				{
					valid = ( value >= this.m_minimumValue );
				}
			}
			else 
			{
				if ( this.m_maximumValueSet )
				{
					valid =  ( value <= this.m_maximumValue );
				}
			}

			return ( valid );
		}

		public virtual double MinimumValue
		{
			get 
			{
				return m_minimumValue;
			}
			set
			{
				// Assigning any value closes this end of the range; the setter has no way to
				// reopen it.
				m_minimumValue      = value;
				m_minimumValueSet   = true;
			}       
		}

		public virtual double MaximumValue
		{
			get 
			{
				return m_maximumValue;
			}
			set
			{
				m_maximumValue      = value;
				m_maximumValueSet   = true;
			}       
		}

		/// <summary>
		/// This method determines if the minimum value has been defined for 
		/// the range limitation and thus should be considered a constraint on 
		/// a valid value.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the minimum value has been defined, 
		/// <c>false</c> otherwise.
		/// </returns>
		public virtual bool DefinesMinimumValue()
        {
            return MinimumValueDefined;
        }

		public virtual bool MinimumValueDefined
		{
			get
			{
				return m_minimumValueSet;
			}        
		}   

		/// <summary>
		/// Formats the stored value even when no minimum is defined, giving the placeholder 0.0, so
		/// check MinimumValueDefined first.
		/// </summary>
		public virtual string MinimumStringValue
		{
			get 
			{
				return NumericUtilities.FormatDouble(
					m_minimumValue);
			}
		}

		/// <summary>
		/// This method determines if the maximum value has been defined for 
		/// the range limitation and thus should be considered a constraint on 
		/// a valid value.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the maximum value has been defined, 
		/// <c>false</c> otherwise.
		/// </returns>
		public virtual bool DefinesMaximumValue()
        {
            return MaximumValueDefined;
        }

		public virtual bool MaximumValueDefined
		{
			get
			{
				return m_maximumValueSet;
			}        
		}   

		/// <summary>
		/// Like MinimumStringValue, this formats 0.0 when no maximum is defined.
		/// </summary>
		public virtual string MaximumStringValue
		{
			get 
			{
				return NumericUtilities.FormatDouble(
					m_maximumValue);
			}
		}

		/// <summary>
		/// This method examines the specified stringValue to see if it is valid
		/// with respect to the constraints specified with this instance of 
		/// DoubleValueLimitation.
		/// </summary>
		/// <param name="stringValue">
		/// The string value to be validated.
		/// </param>
		/// <returns>
		/// <c>true</c> if the string value is valid with respect to the 
		/// constraints of this DoubleValueLimitation, and <c>false</c> 
		/// otherwise.
		/// </returns>
		public virtual bool ValidateStringValue(
			string stringValue)
		{
			// The text is parsed by NumericUtilities and its result is checked as a number, so the
			// range rules in ValidateValue apply to text as well. Text that is not a number, or is
			// out of the double range, is reported as not valid.
			double dblValue;
			try
			{
				dblValue = NumericUtilities.ParseDouble(stringValue);
			}
			catch (System.FormatException)
			{
				return false;
			}
			catch (System.OverflowException)
			{
				return false;
			}
			return this.ValidateValue(dblValue);
		}    

        /// <summary>
        /// Clone.
        /// </summary>
        /// <returns>The clone.</returns>
        public virtual object Clone()
        {
            return new CDoubleValueLimitation(this);
        }
    
        /// <summary>
        /// Member field.
        /// </summary> 
		private double m_minimumValue;

        /// <summary>
        /// Member field.
        /// </summary> 
		private double m_maximumValue;

        /// <summary>
        /// Member field.
        /// </summary> 
		private bool   m_minimumValueSet;

        /// <summary>
        /// Member field.
        /// </summary> 
		private bool   m_maximumValueSet;
	}   
}
