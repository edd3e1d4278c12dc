namespace Syrofen.Support.Units
{
	/// <summary>
	/// Joins the unit that values are stored in to the formatter that shows them, so that a
	/// field can turn stored values into view values and text and back.
	/// </summary>
	public class NumericConversionHandler
	{
		public NumericConversionHandler(Unit aunitStorage, NumericFormatter anumericformatter)
		{
			m_storageUnit = aunitStorage;
			m_formatter = anumericformatter;
		}

		public Unit StorageUnit
		{
			get { return m_storageUnit; }
		}

		public NumericFormatter Formatter
		{
			get { return m_formatter; }
		}

		public string ViewStringFromStorageDouble(double adouble)
		{
			return Formatter.StringFromDoubleUnit(adouble, StorageUnit);
		}

		public double ViewDoubleFromStorageDouble(double adouble)
		{
			return Formatter.DoubleFromDoubleUnit(adouble, StorageUnit);
		}

		public double StorageDoubleFromViewString(string astring)
		{
			return Formatter.DoubleUnitFromString(StorageUnit, astring);
		}

		public double StorageDoubleFromViewDouble(double adouble)
		{
			return Formatter.DoubleUnitFromDouble(StorageUnit, adouble);
		}

		/// <summary>
		/// How many view units make one storage unit.
		/// </summary>
		public double StorageToViewFactor()
		{
			return StorageUnit.ConversionFactor(Formatter.DisplayUnit);
		}

		private Unit m_storageUnit;
		private NumericFormatter m_formatter;
	}
}
