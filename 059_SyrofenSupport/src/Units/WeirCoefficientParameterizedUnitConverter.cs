/*
 * Scales weir coefficient values by the feet-to-meters factor raised to 3 - KExp. This happens
 * only when the converter was built for the Si unit system; any other system passes values through
 * unchanged. ToBaseUnit divides by the same multiplier that FromBaseUnit applies, so the two
 * conversions undo each other.
 */
using System;
using System.Xml.Serialization;

namespace Syrofen.Support.Units
{
	public class WeirCoefficientParameterizedUnitConverter : IUnitConverter
	{
		public WeirCoefficientParameterizedUnitConverter(UnitConversionManager.UnitSystemIndex unitSystem)
		{
			_UnitSystemIndex = unitSystem;
		}

		#region IUnitConverter Members

		public double FromBaseUnit(double adouble)
		{
			double cubedrootofmeters;
			// The unit system is fixed at construction, so this branch is decided once per
			// converter instance.
			if (_UnitSystemIndex == UnitConversionManager.UnitSystemIndex.Si)
			{
				cubedrootofmeters=(double) Unit.Feet.ConversionFactor(Unit.Meters);
				// With the default KExp of 2.5, AdjustedKexp is 0.5, so the value is multiplied by
				// the square root of the feet-to-meters factor.
				return adouble * Math.Pow(cubedrootofmeters,AdjustedKexp);
			}
			return adouble;
		}

		public double ToBaseUnit(double adouble)
		{
			double cubedrootofmeters;
			if (_UnitSystemIndex == UnitConversionManager.UnitSystemIndex.Si)
			{
				cubedrootofmeters=(double) Unit.Feet.ConversionFactor(Unit.Meters);
				return adouble / Math.Pow(cubedrootofmeters,AdjustedKexp);
			}
			return adouble;
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// Some systems use a 2.5 value for K!=3/2
		/// </summary>
		public double KExp
		{
			get {return _KExp;}
			set {_KExp = value;}
		}

		/// <summary>
		/// The internal calculation in earlier core releases was assuming 3/2.  
		/// This version assumes 2.5.  For perspective 3-2.5
		/// </summary>
		private double AdjustedKexp
		{
			// Example values: KExp 1.5 gives an exponent of 1.5, and KExp 3 gives 0, which means
			// no scaling even in Si.
			get	{return 3.0 - KExp;}
		}
		#endregion

		#region Private Members
		private UnitConversionManager.UnitSystemIndex _UnitSystemIndex;
		private double _KExp = 2.5;
		#endregion
	}
}
