namespace Syrofen.Support.Units
{
	using System;
	using System.Globalization;

	/// <summary>
	/// Shows values of one kind (elevation, flow, ...) in a display unit with a numeric format
	/// (a .NET standard format code such as "f", "e", "g" or "n" and a number of decimal digits),
	/// and reads them back. Each formatter also knows the display unit that it takes for the SI
	/// and for the US customary unit system.
	/// </summary>
	public class NumericFormatter
	{
		#region Constructors

		public NumericFormatter()
		{
		}

		public NumericFormatter(int aintId, string asName, Unit aunit, string asFormatCode, int aintDecimalDigits)
			: this(aintId, asName, aunit, asFormatCode, aintDecimalDigits, null, null, true, string.Empty)
		{
		}

		public NumericFormatter(int aintId, string asName, Unit aunit, string asFormatCode, int aintDecimalDigits,
			bool aboolIsStandardFormatter, string asLabel)
			: this(aintId, asName, aunit, asFormatCode, aintDecimalDigits, null, null, aboolIsStandardFormatter, asLabel)
		{
		}

		public NumericFormatter(int aintId, string asName, Unit aunit, string asFormatCode, int aintDecimalDigits,
			Unit aunitDisplayDefaultSi, Unit aunitDisplayDefaultUs)
			: this(aintId, asName, aunit, asFormatCode, aintDecimalDigits, aunitDisplayDefaultSi, aunitDisplayDefaultUs, true, string.Empty)
		{
		}

		/// <summary>
		/// Starts in the US customary display unit.
		/// </summary>
		public NumericFormatter(int aintId, string asName, string asFormatCode, int aintDecimalDigits,
			Unit aunitDisplayDefaultSi, Unit aunitDisplayDefaultUs, bool aboolIsStandardFormatter, string asLabel)
			: this(aintId, asName, aunitDisplayDefaultUs, asFormatCode, aintDecimalDigits, aunitDisplayDefaultSi, aunitDisplayDefaultUs,
				aboolIsStandardFormatter, asLabel)
		{
		}

		public NumericFormatter(int aintId, string asName, Unit aunit, string asFormatCode, int aintDecimalDigits,
			Unit aunitDisplayDefaultSi, Unit aunitDisplayDefaultUs, bool aboolIsStandardFormatter, string asLabel)
		{
			m_id = aintId;
			m_name = asName;
			m_displayUnit = aunit;
			m_formatCode = asFormatCode;
			m_decimalDigits = aintDecimalDigits;
			m_displayUnitDefaultSi = aunitDisplayDefaultSi;
			m_displayUnitDefaultUs = aunitDisplayDefaultUs;
			m_isStandardFormatter = aboolIsStandardFormatter;
			m_label = asLabel;
		}

		#endregion

		#region Events

		public event EventHandler DisplayUnitChanged;

		#endregion

		#region Public Properties

		public int NumericFormatterId
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>
		/// The label given, or else the text of LabelKey (the formatter's name).
		/// </summary>
		public string Label
		{
			get { return string.IsNullOrEmpty(m_label) && m_name != null ? Syrofen.Support.Support.TextManager.Current[LabelKey] : m_label; }
			set { m_label = value; }
		}

		public string LabelKey
		{
			get { return m_name; }
		}

		public string ShortLabel
		{
			get { return Label; }
		}

		public bool IsStandardFormatter
		{
			get { return m_isStandardFormatter; }
			set { m_isStandardFormatter = value; }
		}

		public Unit DisplayUnit
		{
			get { return m_displayUnit; }
			set
			{
				if (m_displayUnit == value)
				{
					return;
				}
				m_displayUnit = value;
				if (DisplayUnitChanged != null)
				{
					DisplayUnitChanged(this, EventArgs.Empty);
				}
			}
		}

		public string DisplayUnitLabel
		{
			get { return DisplayUnit.Label; }
		}

		public Unit DisplayUnitDefaultSi
		{
			get { return m_displayUnitDefaultSi; }
		}

		public Unit DisplayUnitDefaultUs
		{
			get { return m_displayUnitDefaultUs; }
		}

		public Dimension Dimension
		{
			get { return DisplayUnit.Dimension; }
		}

		public virtual string FormatCode
		{
			get { return m_formatCode; }
			set { m_formatCode = value; }
		}

		public int DecimalDigits
		{
			get { return m_decimalDigits; }
			set { m_decimalDigits = value; }
		}

		/// <summary>
		/// Station formatters show this many digits after the "+"; plain numbers have none.
		/// </summary>
		public virtual int Places
		{
			get { return 0; }
			set { }
		}

		/// <summary>
		/// The DateTimeFormats value of a date/time formatter; plain numbers have none.
		/// </summary>
		public virtual int DateTimeFormatForBinding
		{
			get { return 0; }
			set { }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The value, measured in aunit, as text in the display unit.
		/// </summary>
		public virtual string StringFromDoubleUnit(double adouble, Unit aunit)
		{
			return DoubleFromDoubleUnit(adouble, aunit).ToString(FormatCode + DecimalDigits.ToString(CultureInfo.InvariantCulture),
				NumberFormatInfoLibrary.Current.CurrentNumberFormatInfo);
		}

		/// <summary>
		/// Text in the display unit, read back as a value measured in aunit.
		/// </summary>
		public virtual double DoubleUnitFromString(Unit aunit, string astring)
		{
			double value = double.Parse(astring, NumberStyles.Float | NumberStyles.AllowThousands,
				NumberFormatInfoLibrary.Current.CurrentNumberFormatInfo);
			return DoubleUnitFromDouble(aunit, value);
		}

		/// <summary>
		/// The value, measured in aunit, in the display unit.
		/// </summary>
		public double DoubleFromDoubleUnit(double adouble, Unit aunit)
		{
			return DisplayUnit.ConvertFrom(adouble, aunit);
		}

		/// <summary>
		/// A value in the display unit, measured in aunit.
		/// </summary>
		public double DoubleUnitFromDouble(Unit aunit, double adouble)
		{
			return aunit.ConvertFrom(adouble, DisplayUnit);
		}

		/// <summary>
		/// Takes over all settings of the other formatter.
		/// </summary>
		public virtual void InitializeFrom(NumericFormatter anf)
		{
			m_id = anf.m_id;
			m_name = anf.m_name;
			m_label = anf.m_label;
			m_isStandardFormatter = anf.m_isStandardFormatter;
			m_formatCode = anf.m_formatCode;
			m_decimalDigits = anf.m_decimalDigits;
			InitializeDefaultsFrom(anf);
			DisplayUnit = anf.m_displayUnit;
		}

		/// <summary>
		/// Takes over only the other formatter's SI and US customary display units, leaving what
		/// the user has chosen.
		/// </summary>
		public void InitializeDefaultsFrom(NumericFormatter anf)
		{
			m_displayUnitDefaultSi = anf.m_displayUnitDefaultSi;
			m_displayUnitDefaultUs = anf.m_displayUnitDefaultUs;
		}

		/// <summary>
		/// Shows values in the display unit that this formatter takes for the given unit system.
		/// </summary>
		public void ResetDefault(UnitSystem aunitsystem)
		{
			Unit unitDefault = null;
			if (aunitsystem == UnitSystem.Si)
			{
				unitDefault = m_displayUnitDefaultSi;
			}
			else if (aunitsystem == UnitSystem.UsCustomary)
			{
				unitDefault = m_displayUnitDefaultUs;
			}

			if (unitDefault != null)
			{
				DisplayUnit = unitDefault;
			}
		}

		public override string ToString()
		{
			return Name;
		}

		#endregion

		#region Instance Data

		private int m_id;
		private string m_name;
		private string m_label;
		private bool m_isStandardFormatter = true;
		private Unit m_displayUnit;
		private Unit m_displayUnitDefaultSi;
		private Unit m_displayUnitDefaultUs;
		private string m_formatCode;
		private int m_decimalDigits;

		#endregion
	}
}
