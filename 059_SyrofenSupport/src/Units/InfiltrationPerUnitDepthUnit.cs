/*
 * A Unit whose conversions go through an InfiltrationPerUnitDepthConverter. KExp is a pass-through
 * to that converter's exponent, so changing it on the unit changes how the depth factor is
 * applied.
 */
using System.Xml.Serialization;

namespace Syrofen.Support.Units
{
	public class InfiltrationPerUnitDepthUnit : Unit
	{
		public InfiltrationPerUnitDepthUnit(string name, Dimension dimension, UnitSystem aunitsystem, InfiltrationPerUnitDepthConverter converter, int enumVal) : 
            base(name, dimension, aunitsystem, converter, enumVal){}

		public InfiltrationPerUnitDepthUnit(string name, Dimension dimension, UnitSystem aunitsystem, InfiltrationPerUnitDepthConverter converter, int enumVal, string bentleyName) : 
            base(name, dimension, aunitsystem, converter, enumVal, bentleyName){}

		#region Public Properties
		public double KExp
		{
			get {return InfiltrationPerUnitDepthConverter.KExp;}
			set {InfiltrationPerUnitDepthConverter.KExp = value;}
		}
		#endregion

		#region Private Properties
		/// <summary>
		/// The cast relies on both constructors accepting only an
		/// InfiltrationPerUnitDepthConverter, which the base Unit exposes as UnitConverter.
		/// </summary>
		private InfiltrationPerUnitDepthConverter InfiltrationPerUnitDepthConverter
		{
			get{return (InfiltrationPerUnitDepthConverter)UnitConverter;}
		}
		#endregion
	}
}
