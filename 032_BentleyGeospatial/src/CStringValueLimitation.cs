using System;
using Bentley.Ogc;

namespace Bentley.Geospatial
{

    /// <summary>
    /// This class encapsulates the value limitation concepts concerning string 
    /// values. Please see IOgcStringValueLimitation for details.
    /// </summary>
    /// <seealso cref="IOgcValueLimitation">
    /// <seealso cref="IOgcStringValueLimitation">
    /// <seealso cref="IOgcDoubleValueLimitation">
    /// <seealso cref="IOgcScaleValueLimitation">
	public class CStringValueLimitation : IOgcStringValueLimitation
	{       

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="lengthLimit">
		/// The length limit is used to constrain the maximum length of a 
		/// string. Strings with lengths that exceed this value are invalid.
		/// </param>
		/// <param name="characterSet">
		/// The character set is a string of characters. Any character in the 
		/// string being validated must be one of the characters in the 
		/// character set.
		/// </param>
		public CStringValueLimitation(
			uint			lengthLimit, 
			string	characterSet)
		{
			// A length limit of zero is a real limit here: only the empty string passes it.
			m_lengthLimit		= lengthLimit;
			m_lengthLimitSet	= true;
			// Whatever is passed is kept as the set; a null set still marks the set as defined.
			m_characterSet		= characterSet;
			m_characterSetSet	= true;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="characterSet">
		/// The character set is a string of characters. Any character in the 
		/// string being validated must be one of the characters in the 
		/// character set.
		/// </param>
		public CStringValueLimitation(
			string	characterSet)
		{
			// Zero is only a placeholder; m_lengthLimitSet false means strings of any length pass.
			m_lengthLimit		= 0;
			m_lengthLimitSet	= false;
			m_characterSet		= characterSet;
			m_characterSetSet	= true;
		}
	
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="lengthLimit">
		/// The length limit is used to constrain the maximum length of a 
		/// string. Strings with lengths that exceed this value are invalid.
		/// </param>
		public CStringValueLimitation(
			uint lengthLimit)
		{
			m_lengthLimit		= lengthLimit;
			m_lengthLimitSet	= true;
			// With no set defined, every character is accepted and CharacterSet returns null.
			m_characterSet		= null;
			m_characterSetSet	= false;
		}

		/// <summary>
		/// This constructor takes a CStringValueLimitation object and makes 
		/// a complete copy of it.
		/// <param name="stringLimitationToCopy">
		/// The string limitation to copy.
		/// </param>
		/// </summary>
		public CStringValueLimitation(
			CStringValueLimitation stringLimitationToCopy)
		{
			// Each part is copied only when the source defines it, so an undefined part stays
			// undefined in the copy instead of becoming a zero or null limit.
			if (stringLimitationToCopy.CharacterSetDefined)
			{
				// Going through the setter also raises m_characterSetSet, which keeps the flag in
				// step with the copied value.
				this.CharacterSet = stringLimitationToCopy.CharacterSet;
			}
			else
			{
				m_characterSet    = null;
				m_characterSetSet = false;
			}

			if (stringLimitationToCopy.MaximumLengthDefined)
			{
				// The setter marks the length limit as defined along with copying the value.
				this.MaximumLength = stringLimitationToCopy.MaximumLength;
			}
			else
			{
				m_lengthLimit    = 0;
				m_lengthLimitSet = false;
			}
		}
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public CStringValueLimitation()
        {
            // With neither limit defined, ValidateStringValue accepts every string.
            m_lengthLimit        = 0;
            m_lengthLimitSet     = false;
            m_characterSet       = null;
            m_characterSetSet    = false;
        }

		/// <summary>
		/// This method determines if a maximum length has been defined for this
		/// string limitation.
		/// 
		/// If the maximum length has been defined
		/// then the MaximumLength property may be used to obtain that maximum
		/// length. 
		/// 
		/// If the maximum length has not been defined 
		/// then the MaximumLength property will return zero and if used to set
		/// the maximum length will set it for all subsequent operations on the 
		/// value limitation.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the maximum length has been defined.
		/// <c>false</c> if the maximum length has not been defined.
		/// </returns>
		public virtual bool DefinesMaximumLength()
        {
            return MaximumLengthDefined;
        }
		
        public virtual bool MaximumLengthDefined
        {
            get
            {
                return m_lengthLimitSet;
            }

        }

		/// <summary>
		/// Reads zero when no limit is defined, so check MaximumLengthDefined before treating the
		/// value as a limit.
		/// </summary>
		public virtual uint MaximumLength
		{
			get 
			{
				return m_lengthLimit;
			}        

			set
			{
				// Assigning any value, zero included, turns the limit on; the setter has no way to
				// clear it again.
				m_lengthLimitSet    = true;
				m_lengthLimit       = value; 
			}
		}

		/// <summary>
		/// This method determines if a character set has been defined for this
		/// string limitation.
		/// 
		/// If the characterset has been defined
		/// then the CharacterSet property may be used to obtain that characterset. 
		/// 
		/// If the characterset has not been defined 
		/// then the CharacterSet property will return null and if used to set
		/// the characterset it will set it for all subsequent operations on the 
		/// value limitation.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the characterset has been defined.
		/// <c>false</c> if the characterset has not been defined.
		/// </returns>
		public virtual bool DefinesCharacterSet()
        {
            return CharacterSetDefined;
        }
		
        public virtual bool CharacterSetDefined
        {
            get
            {
                return m_characterSetSet;
            }

        }

		public virtual string CharacterSet
		{
			get 
			{
				return m_characterSet;
			}        

			set 
			{
				// Assigning any value, null included, turns the character check on; there is no
				// way to turn it off again.
				m_characterSetSet   = true;
				m_characterSet      = value; 
			}
		}

		/// <summary>
		/// This method examines a string being considered as valid string value
		/// for a column, property or quantity value to determine whether it is 
		/// valid with respect to the string limitations specified by this 
		/// StringLimitation value limitation.
		/// </summary>
		/// <param name="stringValue">
		/// The string to test.
		/// </param>
		/// <returns>
		/// <c>true</c> if the string does not violate the string limitations 
		/// specified by this StringValueLimitation object.
		/// <c>false</c> if the string violates the string limitations specified
		/// by this StringValueLimitation object.
		/// </returns>
		public virtual bool ValidateStringValue(
			string stringValue)
		{        
			// Starts true so that a limitation with no parts defined accepts any string.
			bool          valid = true;
			if ( m_lengthLimitSet )
			{
				// The length is compared as a count of UTF-16 chars, so with a limit of 3, "abc"
				// passes and "abcd" fails.
				valid = ((uint)stringValue.Length <= m_lengthLimit);
			}

			// The length check runs first and a failure skips the scan of each character.
			if ( valid  &&  m_characterSetSet )
			{
				int i = 0;
				// Stops at the first character that is not found; an empty string passes any
				// character set.
				while ( i < stringValue.Length  &&  valid )
				{                                 
					// Membership is an ordinal search of the set string, so the check is case
					// sensitive and repeated characters in the set do no harm. With set
					// "0123456789", "12a" fails at 'a'.
					valid = (m_characterSet.IndexOf(
						stringValue[i]) >= 0);                
					++i;
				}
			}
 
			return (valid);
		}

        /// <summary>
        /// Clone.
        /// </summary>
        /// <returns>The clone.</returns>
        public virtual object Clone()
        {
            // Both parts of a limitation are strings or value types, so the copy constructor gives
            // a fully separate limitation.
            return new CStringValueLimitation(this);
        }
        
        /// <summary>
        /// Member field.
        /// </summary> 
		private uint			m_lengthLimit;

        /// <summary>
        /// Member field.
        /// </summary> 
		private bool			m_lengthLimitSet;

        /// <summary>
        /// Member field.
        /// </summary> 
		private string  m_characterSet;

		/// <summary>
		/// Member field.
		/// </summary> 
		private bool    m_characterSetSet;


    }   
}
