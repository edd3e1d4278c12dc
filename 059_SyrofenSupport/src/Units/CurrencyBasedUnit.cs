namespace Syrofen.Support.Units{
    /// <summary>
    /// Represents a currency based unit. E.g., Cost, Price Per Cubic Meter. 
    /// A currency based unit is a normal Unit except for it's parameters which are internally 
    /// supplied using the NumberFormatInfoLibrary.
    /// </summary>
    public class CurrencyBasedUnit : Unit{

        /// <summary>
        /// The constructors pass everything to Unit unchanged; only the display parameters differ.
        /// </summary>
        public CurrencyBasedUnit(string astringName, Dimension adimension, UnitSystem aunitsystem, double adouble, int aintEnumValue) : 
            base(astringName, adimension, aunitsystem, adouble, aintEnumValue) {}

        public CurrencyBasedUnit(string astringName, Dimension adimension, UnitSystem aunitsystem, double adouble, int aintEnumValue, string bentleyName) : 
            base(astringName, adimension, aunitsystem, adouble, aintEnumValue, bentleyName) {}

        public CurrencyBasedUnit(string astringName, Dimension adimension, UnitSystem aunitsystem, IUnitConverter aiunitconverter, int aintEnumValue) : 
            base(astringName, adimension, aunitsystem, aiunitconverter, aintEnumValue) {}

		public CurrencyBasedUnit(string astringName, Dimension adimension, UnitSystem aunitsystem, IUnitConverter aiunitconverter, int aintEnumValue, string bentleyName) : 
            base(astringName, adimension, aunitsystem, aiunitconverter, aintEnumValue, bentleyName) {}

		#region Overridden Properties

		/// <summary>
        /// Returns the system's current currency symbol
		/// </summary>
		protected override string[] Parameters
		{
			// Read each time from the current number format, so the symbol follows any change of
			// culture or format settings and is not fixed when the unit is built.
			get{return new string[]{NumberFormatInfoLibrary.Current.CurrentNumberFormatInfo.CurrencySymbol};}
		}
		#endregion
    }
}
