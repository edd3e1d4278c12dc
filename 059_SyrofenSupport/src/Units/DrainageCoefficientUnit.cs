/*
 * A Unit whose conversions go through a DrainageCoefficientUnitConverter. KExp reads and writes
 * that converter's exponent, so setting it on the unit changes how every later conversion through
 * this unit is scaled.
 */
using System.Xml.Serialization;

namespace Syrofen.Support.Units
{
	public class DrainageCoefficientUnit : Unit
	{
		public DrainageCoefficientUnit(string name, Dimension dimension, UnitSystem aunitsystem, DrainageCoefficientUnitConverter converter, int enumVal) : 
            base(name, dimension, aunitsystem, converter, enumVal){}

		public DrainageCoefficientUnit(string name, Dimension dimension, UnitSystem aunitsystem, DrainageCoefficientUnitConverter converter, int enumVal, string bentleyName) : 
            base(name, dimension, aunitsystem, converter, enumVal, bentleyName){}

		#region Public Properties
		public double KExp
		{
			get {return DrainageUnitConverter.KExp;}
			set {DrainageUnitConverter.KExp = value;}
		}
		#endregion

		#region Private Properties
		/// <summary>
		/// The cast works because both constructors accept only a DrainageCoefficientUnitConverter,
		/// which is handed to the base Unit and read back through UnitConverter.
		/// </summary>
		private DrainageCoefficientUnitConverter DrainageUnitConverter
		{
			get{return (DrainageCoefficientUnitConverter)UnitConverter;}
		}
		#endregion
	}
}
