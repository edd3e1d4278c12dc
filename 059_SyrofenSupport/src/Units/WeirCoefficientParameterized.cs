/*
 * A Unit that converts weir coefficients through a WeirCoefficientParameterizedUnitConverter. KExp
 * reads and writes that converter's exponent, so setting it on the unit changes the scaling for
 * every later conversion.
 */
namespace Syrofen.Support.Units
{
	public class WeirCoefficientParameterized : Unit
	{
		public WeirCoefficientParameterized(string name, 
			Dimension dimension, UnitSystem aunitsystem, WeirCoefficientParameterizedUnitConverter converter, int enumVal) : 
			base(name, dimension, aunitsystem, converter, enumVal)
		{
		}

		public WeirCoefficientParameterized(string name, 
            Dimension dimension, UnitSystem aunitsystem, WeirCoefficientParameterizedUnitConverter converter, int enumVal, string bentleyName) : 
            base(name, dimension, aunitsystem, converter, enumVal, bentleyName) {}

		#region Public Properties
		public double KExp
		{
			get {return WeirConverter.KExp; }
			set { WeirConverter.KExp = value; }
		}
		#endregion

		#region Private Properties
		/// <summary>
		/// The cast is valid because both constructors take only a
		/// WeirCoefficientParameterizedUnitConverter as the converter.
		/// </summary>
		private WeirCoefficientParameterizedUnitConverter WeirConverter
		{
			get{return (WeirCoefficientParameterizedUnitConverter)UnitConverter;}
		}
		#endregion
	}
}
