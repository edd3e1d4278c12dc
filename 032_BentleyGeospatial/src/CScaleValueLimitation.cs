using Bentley.Ogc;


namespace Bentley.Geospatial
{
    /// <summary>
    /// This class is used to range value limitations for scales.
    /// For a map to be valid at a given scale it must be between the minimum 
    /// and maximum zoom scale. 
    /// </summary>
    /// <seealso cref="CMap">
	/// <seealso cref="IOgcValueLimitation">
	/// <seealso cref="IOgcStringValueLimitation">
	/// <seealso cref="IOgcDoubleValueLimitation">
	/// <seealso cref="IOgcScaleValueLimitation">
	/// <seealso cref="CDoubleValueLimitation">
	public class CScaleValueLimitation: CDoubleValueLimitation, IOgcScaleValueLimitation
	{
		
        /// <summary>
		/// This constructor initializes the value limitation with the range 
		/// specified by the two arguments.
		/// </summary>
		/// <param name="minimumValue">
		/// The minimum value for the range.
		/// </param>
		/// <param name="maximumValue">
		/// The maximum value for the range.
		/// </param>
		public CScaleValueLimitation(
			double minimumValue, 
			double maximumValue) 
			: base (
			minimumValue, 
			maximumValue) 
        {
			// A tolerance of zero means only a scale that is exactly equal to zero is rejected by
			// ValidateValue.
			m_scaleTolerance = 0.0;
		}

		/// <summary>
		/// This copy constructor creates a complete copy of the scale value 
		/// limitation passed as its argument.
		/// </summary>
		/// <param name="scaleValueLimitation">
		/// The scale value limitation to copy.
		/// </param>
		public CScaleValueLimitation(
			CScaleValueLimitation scaleValueLimitation) 
			: base(scaleValueLimitation) 
        {
			// The base copy constructor copies the range and its defined flags; only the tolerance
			// is copied here.
			m_scaleTolerance = scaleValueLimitation.GetScaleTolerance();
		}

        /// <summary>
        /// Constructor.
        /// </summary>
        public CScaleValueLimitation()
        {
			// The base default constructor leaves both ends of the range open, so only the check
			// against zero applies.
			m_scaleTolerance = 0.0;
        }

        /// <summary>
		/// This property sets the scale difference determined to be acceptable.
		/// When scale ranges are specified, the maps with scales that fall 
		/// outside those ranges are not considered acceptable for use with 
		/// the layer that has these scale ranges as minimum and maximum scale
		/// constraints.
		/// </summary>
        public virtual double ScaleTolerance
        {
            get { return GetScaleTolerance(); }
            set { SetScaleTolerance(value); }
        }

        /// <summary>
        /// Gets the allowable scale deviation.
        /// </summary>
        /// <returns>The allowable scale deviation.</returns>
        public virtual double GetScaleTolerance()
        {
            return m_scaleTolerance;
        }
        
        ///<summary>
        /// Sets the allowable scale deviation, default zero(0).
        ///</summary>
        ///<param name="scaleTolerance">scale deviation</param>
        ///<returns><c>true</c> if setting succeeds <c>false</c> otherwise.</returns>
		public virtual bool SetScaleTolerance( double scaleTolerance)
        {
			// A negative tolerance is refused and the previous tolerance is kept; callers have to
			// check the result.
			if ( scaleTolerance < 0.0 )
			{
				return false;
			}
			m_scaleTolerance = scaleTolerance;
			return true;
        }

		/// <summary>
		/// This method examines the specified value to see if it is valid with 
		/// respect to the constraints specified with this instance of 
		/// ScaleValueLimitation.
		/// </summary>
		/// <param name="value">
		/// The value to be validated.
		/// </param>
		/// <returns>
		/// <c>true</c> if the value is valid with respect to the constraints
		/// of this ScaleValueLimitation; 
		/// <c>false</c> otherwise.
		/// </returns>
		public override bool ValidateValue(
			double value)
		{
			// The range check runs first; the zero check below only runs when the value is within
			// the range.
			bool valid = base.ValidateValue(value); 
			if( valid )
			{
				// A scale within the tolerance of zero is rejected even when it is inside the
				// range. With tolerance 0.5, a scale of 0.3 fails and a scale of 0.6 passes if it
				// is in range.
				valid = !NumericUtilities.AreEqualWithinTolerance(
					value, 0.0, m_scaleTolerance );
			}
			return ( valid );
		}

        /// <summary>
        /// Clone.
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            return new CScaleValueLimitation(this);
        }
    
        /// <summary>
        /// Member field.
        /// </summary> 
        ///  This field keeps track of allowable deviation in scale.
        ///  Even if the map scale is not exactly the scale specified, a tolerance is
        ///  specified to accommodate for small differences in scale, which is perceived acceptable.
		private double    m_scaleTolerance;
	}    
}
