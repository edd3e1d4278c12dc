/*
 * Models units of measure as objects that pair a name, a dimension, a unit system, a number kept
 * per dimension and a converter, and provides static lookups by table index, by name, by label and
 * by stored number. Every conversion passes through the dimension's base unit: the source unit's
 * converter maps the value into base units and the target unit's converter maps it out, so plain
 * factor units and units with their own converters mix freely. The index lookups and the long run
 * of named static properties read the table of UnitConversionManager.Current on every call. The
 * name and label searches instead walk a static list that is filled from that table on first use
 * and then kept. Labels are resolved through TextManager.Current on each read, so they follow the
 * text tables, while Name stays fixed and serves as the stored form. A current manager must
 * therefore exist before any lookup, and the manager that is current at the first name or label
 * search fixes what the cached list holds.
 */
namespace Syrofen.Support.Units
{
	using System;
	using System.Collections;
	using Syrofen.Support.Support;

	/// <summary>
	/// A unit of measurement. The instances live in the UnitConversionManager table, one for each
	/// UnitIndex member. A unit either multiplies a value in its dimension's base unit by a factor
	/// (feet: 3.280839895 per metre) or hands the value to a converter (temperature, slope,
	/// emitter coefficients). The name is both the text key of the label and the serialized form.
	/// </summary>
	public class Unit
	{
		#region Constructors

		/// <summary>
		/// Overload for plainly scaled units: the factor is wrapped in a private FactorConverter
		/// and the last text field is left as string.Empty. For example, a factor of 1000 makes
		/// FromBaseUnit(2.5) give 2500 and ToBaseUnit(2500) give 2.5.
		/// </summary>
		public Unit(string astringName, Dimension adimension, UnitSystem aunitsystem, double adouble, int aintEnumValue)
			: this(astringName, adimension, aunitsystem, new FactorConverter(adouble), aintEnumValue, string.Empty)
		{
		}

		/// <summary>
		/// Same as the overload above, except that it keeps the given last text argument, so a
		/// factor unit can carry a non-empty value in that field.
		/// </summary>
		public Unit(string astringName, Dimension adimension, UnitSystem aunitsystem, double adouble, int aintEnumValue, string bentleyName)
			: this(astringName, adimension, aunitsystem, new FactorConverter(adouble), aintEnumValue, bentleyName)
		{
		}

		/// <summary>
		/// Overload for units whose conversion is not a single multiplication. The caller's
		/// converter is stored as given and used in both directions, and the last text field is set
		/// to string.Empty.
		/// </summary>
		public Unit(string astringName, Dimension adimension, UnitSystem aunitsystem, IUnitConverter aiunitconverter, int aintEnumValue)
			: this(astringName, adimension, aunitsystem, aiunitconverter, aintEnumValue, string.Empty)
		{
		}

		/// <summary>
		/// Every overload ends here. The arguments are stored without any checks, so a null
		/// converter surfaces only as a NullReferenceException the first time ConvertFrom or
		/// ConversionFactor touches this unit.
		/// </summary>
		public Unit(string astringName, Dimension adimension, UnitSystem aunitsystem, IUnitConverter aiunitconverter, int aintEnumValue, string bentleyName)
		{
			// Because FromSerializedString matches stored text against this value, renaming a unit
			// stops files that hold the old name from finding it. The renamed unit also needs a
			// text entry under the new key, or Label will not find its text.
			m_name = astringName;
			// The dimension fixes which base unit the converter must map to and from. Every unit
			// of one dimension has to use the same base, or ConvertFrom between two of them gives
			// a wrong number.
			m_dimension = adimension;
			// Only stored and returned by the UnitSystem property; no method in this class reads
			// it.
			m_unitsystem = aunitsystem;
			// This single converter handles every conversion the unit takes part in: ToBaseUnit is
			// used when the unit is the source, and FromBaseUnit is used when it is the target.
			m_unitconverter = aiunitconverter;
			// This number is meaningful only together with the dimension, which is why
			// FromDimensionEnum takes both values.
			m_enumValue = aintEnumValue;
			// The overloads that omit this argument store string.Empty, not null, so the property
			// never returns null for units built through them.
			m_bentleyName = bentleyName;
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Returns the entry held by whichever UnitConversionManager is current at call time.
		/// Nothing is cached here, so after the current manager changes, later calls return its
		/// units.
		/// </summary>
		public static Unit FromIndex(UnitConversionManager.UnitIndex aunitindex)
		{
			return UnitConversionManager.Current.UnitAt(aunitindex);
		}

		/// <summary>
		/// The unit of the given dimension with the given EnumValue, the pair that binary storage
		/// files keep; null when the dimension has no such unit.
		/// </summary>
		public static Unit FromDimensionEnum(Dimension adimension, int aintEnumValue)
		{
			// The lookup is left wholly to the dimension, with no fallback to a name search or to
			// Unit.None. Whatever the dimension returns for an unknown number is passed back
			// unchanged.
			return adimension.UnitFromEnum(aintEnumValue);
		}

		/// <summary>
		/// The unit whose name (see ToSerializedString) is the given text, compared without case;
		/// null for an unknown unit, which UnitConversionManager.UnitIndexFor then gives as None.
		/// </summary>
		public static Unit FromSerializedString(string astring)
		{
			// A linear scan of the cached list in UnitIndex order, so with n units a lookup costs
			// up to n case-insensitive comparisons. If two units have names that differ only in
			// case, the scan returns the one that comes first in that order.
			foreach (Unit unit in AllUnits)
			{
				// OrdinalIgnoreCase compares character by character with invariant case folding
				// and does not depend on the thread's culture. Stored text that differs from a
				// unit's name only in letter case therefore finds the unit the same way on every
				// machine. A null astring matches no unit whose name is non-null.
				if (string.Equals(unit.Name, astring, StringComparison.OrdinalIgnoreCase))
				{
					return unit;
				}
			}
			// An unmatched name yields null here, not Unit.None, so callers must test for null
			// before using the result.
			return null;
		}

		/// <summary>
		/// The unit of the given dimension whose name is the given text, compared without case; null
		/// when the dimension has no such unit.
		/// </summary>
		public static Unit FromDimensionName(Dimension adimension, string astringName)
		{
			// The first search is by name alone, across all dimensions. If two dimensions hold
			// units whose names differ only in case, the scan stops at the first one in UnitIndex
			// order, and a request for the other dimension then gets null even though that
			// dimension has such a unit.
			Unit unit = FromSerializedString(astringName);
			// Dimensions are compared with ==, so a match needs the very same Dimension object
			// unless Dimension defines its own equality operator.
			return unit != null && unit.Dimension == adimension ? unit : null;
		}

		/// <summary>
		/// The unit of the given dimension whose label is the given text, compared without case; null
		/// when the dimension has no such unit (121's DgnDb data source reads its units by label).
		/// </summary>
		public static Unit FromLabel(Dimension adimension, string alabel)
		{
			// Unlike FromDimensionName, this method filters on the dimension during the scan. A
			// label shared by units of different dimensions therefore still resolves to a unit of
			// the requested dimension, namely the first one of that dimension in UnitIndex order.
			foreach (Unit unit in AllUnits)
			{
				// The dimension is tested first, so the label, which costs a TextManager lookup
				// and a Parameters call for each unit, is built only for units of the requested
				// dimension. Labels come from the current text tables, so a label captured under
				// one set of tables matches here only while those same tables are current.
				if (unit.Dimension == adimension && string.Equals(unit.Label, alabel, StringComparison.OrdinalIgnoreCase))
				{
					return unit;
				}
			}
			// No unit of the dimension carries the label, so the result is null, the same signal
			// the name lookups give, rather than Unit.None.
			return null;
		}

		/// <summary>
		/// Every unit of the table, in UnitIndex order.
		/// </summary>
		internal static IList AllUnits
		{
			// The list is built on the first read and then kept. m_allUnits is assigned only in
			// this getter, so units that a manager made current later would hold are never picked
			// up by the name and label lookups.
			get
			{
				if (m_allUnits == null)
				{
					// ArrayList.Contains uses Equals, and Unit does not override it here, so the
					// de-duplication below compares object identity.
					ArrayList units = new ArrayList();
					// Enum.GetValues returns the members sorted by their underlying values. That
					// gives the list its order, and the order decides which unit wins in the
					// first-match scans above.
					foreach (UnitConversionManager.UnitIndex unitindex in Enum.GetValues(typeof(UnitConversionManager.UnitIndex)))
					{
						// Each member is resolved through FromIndex, that is, through the manager
						// that is current at the moment of this first build.
						Unit unit = FromIndex(unitindex);
						// Several UnitIndex members can map to the same Unit object; this test
						// keeps that object once, at the position of its first member. Contains
						// walks the growing list, so the build costs about n²/2 comparisons, paid
						// only once: for 400 members that is about 80,000 identity checks.
						if (!units.Contains(unit))
						{
							units.Add(unit);
						}
					}
					// The field is set only after the list is complete, so a reader that finds it
					// non-null sees every unit.
					m_allUnits = units;
				}
				// Every caller receives the same ArrayList object. Callers must treat it as
				// read-only, because any change to it would alter all later name and label
				// lookups.
				return m_allUnits;
			}
		}

		#endregion

		#region Public Properties

		public string Name
		{
			// The same value as LabelKey and ToSerializedString. It is the text that
			// FromSerializedString and FromDimensionName match.
			get { return m_name; }
		}

		public string LabelKey
		{
			// The key passed to TextManager. Name and LabelKey read the same field, so a unit's
			// stored form and its text key can never differ.
			get { return m_name; }
		}

		/// <summary>
		/// The unit's text, its placeholders (the currency symbol of currency units) filled with
		/// Parameters.
		/// </summary>
		public string Label
		{
			// Resolved on every read with no caching, so a change of the current text tables shows
			// up at once. Each read costs one text lookup plus one Parameters call, which
			// FromLabel pays for every unit of the searched dimension.
			get { return TextManager.Current[LabelKey, Parameters]; }
		}

		public string ShortLabel
		{
			// No separate short text is kept, so ShortLabel and Label always return identical
			// strings.
			get { return Label; }
		}

		public Dimension Dimension
		{
			// Used as the filter by FromDimensionName and FromLabel. ConvertFrom does not consult
			// it.
			get { return m_dimension; }
		}

		public UnitSystem UnitSystem
		{
			get { return m_unitsystem; }
		}

		/// <summary>
		/// The unit's number within its dimension (the value of LengthUnit, FlowUnit, ...).
		/// </summary>
		public int EnumValue
		{
			get { return m_enumValue; }
		}

		public string BentleyName
		{
			// Holds string.Empty for units built through an overload that omits the last text
			// argument.
			get { return m_bentleyName; }
		}

		public UnitConversionManager.UnitIndex UnitIndex
		{
			// Not stored on the unit: each read asks the current manager's table, so the answer
			// follows whichever manager is current.
			get { return UnitConversionManager.Current.UnitIndexFor(this); }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The given value, measured in aunitFrom, expressed in this unit.
		/// </summary>
		public double ConvertFrom(double adouble, Unit aunitFrom)
		{
			// Works in two steps: the source unit's converter takes the value into the dimension's
			// base unit, then this unit's converter takes it out. With a source factor of 1 and
			// this unit's factor of 1000, the value 2.5 becomes 2.5 / 1 = 2.5 base units, then 2.5
			// × 1000 = 2500. Only the two converter methods are called, so units with their own
			// converters go through the same path. The units' dimensions are not compared here, so
			// callers must pass two units of one dimension for the result to mean anything. A null
			// aunitFrom throws NullReferenceException.
			return m_unitconverter.FromBaseUnit(aunitFrom.m_unitconverter.ToBaseUnit(adouble));
		}

		/// <summary>
		/// How many of aunitTo make one of this unit (feet to metres gives 0.3048).
		/// </summary>
		public double ConversionFactor(Unit aunitTo)
		{
			// Converts the value 1 from this unit into aunitTo. If this unit has factor 1000 and
			// the target has factor 100, then 1 / 1000 = 0.001 base units, and 0.001 × 100 = 0.1.
			// When a converter is not a pure multiple, the result for 1 does not scale to other
			// values, so multiplying by this factor gives the right answer only for factor units;
			// use ConvertFrom for the others.
			return aunitTo.ConvertFrom(1.0, this);
		}

		public string ToSerializedString()
		{
			// Returns Name rather than Label, so the stored text does not change with the text
			// tables or with Parameters, and FromSerializedString can read it back.
			return Name;
		}

		public override string ToString()
		{
			// Anything that shows a Unit through ToString, such as string formatting or a bound
			// list, shows the text-table entry rather than the stored name. ToString output should
			// therefore not be saved and later read back with FromSerializedString.
			return Label;
		}

		#endregion

		#region Protected Properties

		protected IUnitConverter UnitConverter
		{
			// Gives subclasses access to the same converter that ConvertFrom and ConversionFactor
			// use.
			get { return m_unitconverter; }
		}

		/// <summary>
		/// The values that fill the placeholders of the label.
		/// </summary>
		protected virtual string[] Parameters
		{
			// The base class has nothing to fill in, so the text lookup receives an empty array. A
			// new array is allocated on every read of Label, and subclasses override this property
			// to supply their values.
			get { return new string[0]; }
		}

		#endregion

		#region Units

		/// <summary>
		/// Each named property asks the current manager afresh on every read, with no cache.
		/// Reference comparisons such as x == Unit.Meters therefore hold only while the manager
		/// that produced x is still current. Unit.None is the table's entry for UnitIndex.None,
		/// while FromSerializedString, FromDimensionName and FromLabel report no match with null,
		/// so code that handles a missing unit may need to test for both.
		/// </summary>
		public static Unit None { get { return FromIndex(UnitConversionManager.UnitIndex.None); } }
		public static Unit AcreFeet { get { return FromIndex(UnitConversionManager.UnitIndex.AcreFeet); } }
		public static Unit AcreFeetPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.AcreFeetPerDay); } }
		public static Unit AcreFeetPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.AcreFeetPerHour); } }
		public static Unit AcreFeetPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.AcreFeetPerMinute); } }
		public static Unit AcreInches { get { return FromIndex(UnitConversionManager.UnitIndex.AcreInches); } }
		public static Unit AcreInchPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.AcreInchPerHour); } }
		public static Unit AcreInchPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.AcreInchPerMinute); } }
		public static Unit Acres { get { return FromIndex(UnitConversionManager.UnitIndex.Acres); } }
		public static Unit AngleDegrees { get { return FromIndex(UnitConversionManager.UnitIndex.AngleDegrees); } }
		public static Unit AngleMinutes { get { return FromIndex(UnitConversionManager.UnitIndex.AngleMinutes); } }
		public static Unit AngleQuadrants { get { return FromIndex(UnitConversionManager.UnitIndex.AngleQuadrants); } }
		public static Unit AngleRadians { get { return FromIndex(UnitConversionManager.UnitIndex.AngleRadians); } }
		public static Unit AngleRevolutions { get { return FromIndex(UnitConversionManager.UnitIndex.AngleRevolutions); } }
		public static Unit AngleSeconds { get { return FromIndex(UnitConversionManager.UnitIndex.AngleSeconds); } }
		public static Unit Atmospheres { get { return FromIndex(UnitConversionManager.UnitIndex.Atmospheres); } }
		public static Unit Bars { get { return FromIndex(UnitConversionManager.UnitIndex.Bars); } }
		public static Unit Capita { get { return FromIndex(UnitConversionManager.UnitIndex.Capita); } }
		public static Unit Celsius { get { return FromIndex(UnitConversionManager.UnitIndex.Celsius); } }
		public static Unit CentimeterPerMeter { get { return FromIndex(UnitConversionManager.UnitIndex.CentimeterPerMeter); } }
		public static Unit Centimeters { get { return FromIndex(UnitConversionManager.UnitIndex.Centimeters); } }
		public static Unit CentimetersPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.CentimetersPerDay); } }
		public static Unit CentimetersPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.CentimetersPerHour); } }
		public static Unit CentimetersPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.CentimetersPerMinute); } }
		public static Unit Centistokes { get { return FromIndex(UnitConversionManager.UnitIndex.Centistokes); } }
		public static Unit CFM { get { return FromIndex(UnitConversionManager.UnitIndex.CFM); } }
		public static Unit CFMPerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.CFMPerPSI); } }
		public static Unit CFS { get { return FromIndex(UnitConversionManager.UnitIndex.CFS); } }
		public static Unit CFSPerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.CFSPerPSI); } }
		public static Unit CFSPerAcres { get { return FromIndex(UnitConversionManager.UnitIndex.CFSPerAcres); } }
		public static Unit CFSPerSquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.CFSPerSquareFeet); } }
		public static Unit CFSPerSquareMiles { get { return FromIndex(UnitConversionManager.UnitIndex.CFSPerSquareMiles); } }
		public static Unit CubicCentimeters { get { return FromIndex(UnitConversionManager.UnitIndex.CubicCentimeters); } }
		public static Unit CubicFeet { get { return FromIndex(UnitConversionManager.UnitIndex.CubicFeet); } }
		public static Unit CubicFeetPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.CubicFeetPerDay); } }
		public static Unit CubicFeetPerDayPerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.CubicFeetPerDayPerPSI); } }
		public static Unit CubicFeetPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.CubicFeetPerMinute); } }
		public static Unit CubicFeetPerMinutePerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.CubicFeetPerMinutePerPSI); } }
		public static Unit CubicFeetPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.CubicFeetPerSecond); } }
		public static Unit CubicFeetPerSecondPerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.CubicFeetPerSecondPerPSI); } }
		public static Unit CubicInches { get { return FromIndex(UnitConversionManager.UnitIndex.CubicInches); } }
		public static Unit CubicMeters { get { return FromIndex(UnitConversionManager.UnitIndex.CubicMeters); } }
		public static Unit CubicMetersPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.CubicMetersPerDay); } }
		public static Unit CubicMetersPerDayPerMetersOfH2O { get { return FromIndex(UnitConversionManager.UnitIndex.CubicMetersPerDayPerMetersOfH2O); } }
		public static Unit CubicMetersPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.CubicMetersPerHour); } }
		public static Unit CubicMetersPerHourPerMetersOfH2O { get { return FromIndex(UnitConversionManager.UnitIndex.CubicMetersPerHourPerMetersOfH2O); } }
		public static Unit CubicMetersPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.CubicMetersPerMinute); } }
		public static Unit CubicMetersPerMinutePerMetersOfH2O { get { return FromIndex(UnitConversionManager.UnitIndex.CubicMetersPerMinutePerMetersOfH2O); } }
		public static Unit CubicMetersPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.CubicMetersPerSecond); } }
		public static Unit CubicMetersPerSecondPerMetersOfH2O { get { return FromIndex(UnitConversionManager.UnitIndex.CubicMetersPerSecondPerMetersOfH2O); } }
		public static Unit CubicMetersPerHectaresPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.CubicMetersPerHectaresPerDay); } }
		public static Unit CubicMetersPerSquareKilometerPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.CubicMetersPerSquareKilometerPerDay); } }
		public static Unit CubicMetersPerSquareMeterPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.CubicMetersPerSquareMeterPerDay); } }
		public static Unit CubicYards { get { return FromIndex(UnitConversionManager.UnitIndex.CubicYards); } }
		public static Unit Customer { get { return FromIndex(UnitConversionManager.UnitIndex.Customer); } }
		public static Unit Days { get { return FromIndex(UnitConversionManager.UnitIndex.Days); } }
		public static Unit Decimeters { get { return FromIndex(UnitConversionManager.UnitIndex.Decimeters); } }
		public static Unit Dollars { get { return FromIndex(UnitConversionManager.UnitIndex.Dollars); } }
		public static Unit DollarsPerFoot { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerFoot); } }
		public static Unit DollarsPerMeter { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerMeter); } }
		public static Unit DollarsPerKiloWattHour { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerKiloWattHour); } }
		public static Unit Employee { get { return FromIndex(UnitConversionManager.UnitIndex.Employee); } }
		public static Unit Fahrenheit { get { return FromIndex(UnitConversionManager.UnitIndex.Fahrenheit); } }
		public static Unit Feet { get { return FromIndex(UnitConversionManager.UnitIndex.Feet); } }
		public static Unit FeetOfH2O { get { return FromIndex(UnitConversionManager.UnitIndex.FeetOfH2O); } }
		public static Unit FeetPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.FeetPerDay); } }
		public static Unit FeetPerInch { get { return FromIndex(UnitConversionManager.UnitIndex.FeetPerInch); } }
		public static Unit FootHorizontalPerFootVertical { get { return FromIndex(UnitConversionManager.UnitIndex.FootHorizontalPerFootVertical); } }
		public static Unit FootPer1000Feet { get { return FromIndex(UnitConversionManager.UnitIndex.FootPer1000Feet); } }
		public static Unit FootPerFoot { get { return FromIndex(UnitConversionManager.UnitIndex.FootPerFoot); } }
		public static Unit FootPerMile { get { return FromIndex(UnitConversionManager.UnitIndex.FootPerMile); } }
		public static Unit FootPoundals { get { return FromIndex(UnitConversionManager.UnitIndex.FootPoundals); } }
		public static Unit FootVerticalPerFootHorizontal { get { return FromIndex(UnitConversionManager.UnitIndex.FootVerticalPerFootHorizontal); } }
		public static Unit Gallons { get { return FromIndex(UnitConversionManager.UnitIndex.Gallons); } }
		public static Unit GallonsPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.GallonsPerDay); } }
		public static Unit GallonsPerDayPerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.GallonsPerDayPerPSI); } }
		public static Unit GallonsPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.GallonsPerMinute); } }
		public static Unit GallonsPerMinutePerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.GallonsPerMinutePerPSI); } }
		public static Unit GallonsPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.GallonsPerSecond); } }
		public static Unit GallonsPerSecondPerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.GallonsPerSecondPerPSI); } }
		public static Unit GPDPerAcres { get { return FromIndex(UnitConversionManager.UnitIndex.GPDPerAcres); } }
		public static Unit GPDPerCapita { get { return FromIndex(UnitConversionManager.UnitIndex.GPDPerCapita); } }
		public static Unit GPDPerSquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.GPDPerSquareFeet); } }
		public static Unit GPDPerSquareMile { get { return FromIndex(UnitConversionManager.UnitIndex.GPDPerSquareMile); } }
		public static Unit GPM { get { return FromIndex(UnitConversionManager.UnitIndex.GPM); } }
		public static Unit GPMPerAcres { get { return FromIndex(UnitConversionManager.UnitIndex.GPMPerAcres); } }
		public static Unit GPMPerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.GPMPerPSI); } }
		public static Unit GPMPerSquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.GPMPerSquareFeet); } }
		public static Unit GPMPerSquareMile { get { return FromIndex(UnitConversionManager.UnitIndex.GPMPerSquareMile); } }
		public static Unit Gram { get { return FromIndex(UnitConversionManager.UnitIndex.Gram); } }
		public static Unit GramsPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.GramsPerDay); } }
		public static Unit GramsPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.GramsPerHour); } }
		public static Unit GramsPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.GramsPerMinute); } }
		public static Unit GramsPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.GramsPerSecond); } }
		public static Unit Guest { get { return FromIndex(UnitConversionManager.UnitIndex.Guest); } }
		public static Unit Hectares { get { return FromIndex(UnitConversionManager.UnitIndex.Hectares); } }
		public static Unit Hertz { get { return FromIndex(UnitConversionManager.UnitIndex.Hertz); } }
		public static Unit HorizontalPerVertical { get { return FromIndex(UnitConversionManager.UnitIndex.HorizontalPerVertical); } }
		public static Unit Horsepower { get { return FromIndex(UnitConversionManager.UnitIndex.Horsepower); } }
		public static Unit Hours { get { return FromIndex(UnitConversionManager.UnitIndex.Hours); } }
		public static Unit HundredCapita { get { return FromIndex(UnitConversionManager.UnitIndex.HundredCapita); } }
		public static Unit ImperialGallonsPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.ImperialGallonsPerDay); } }
		public static Unit ImperialGallonsPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.ImperialGallonsPerMinute); } }
		public static Unit ImperialGallonsPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.ImperialGallonsPerSecond); } }
		public static Unit ImpGallons { get { return FromIndex(UnitConversionManager.UnitIndex.ImpGallons); } }
		public static Unit ImperialGallonsPerDayPerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.ImperialGallonsPerDayPerPSI); } }
		public static Unit ImperialGallonsPerMinutePerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.ImperialGallonsPerMinutePerPSI); } }
		public static Unit ImperialGallonsPerSecondPerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.ImperialGallonsPerSecondPerPSI); } }
		public static Unit Inches { get { return FromIndex(UnitConversionManager.UnitIndex.Inches); } }
		public static Unit InchesPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.InchesPerDay); } }
		public static Unit InchesPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.InchesPerHour); } }
		public static Unit InchesPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.InchesPerMinute); } }
		public static Unit InchPerFoot { get { return FromIndex(UnitConversionManager.UnitIndex.InchPerFoot); } }
		public static Unit InfiltrationRateCentimetersPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.InfiltrationRateCentimetersPerDay); } }
		public static Unit InfiltrationRateCentimetersPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.InfiltrationRateCentimetersPerHour); } }
		public static Unit InfiltrationRateCentimetersPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.InfiltrationRateCentimetersPerMinute); } }
		public static Unit InfiltrationRateInchesPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.InfiltrationRateInchesPerDay); } }
		public static Unit InfiltrationRateInchesPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.InfiltrationRateInchesPerHour); } }
		public static Unit InfiltrationRateInchesPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.InfiltrationRateInchesPerMinute); } }
		public static Unit InfiltrationRateMillimetersPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.InfiltrationRateMillimetersPerDay); } }
		public static Unit InfiltrationRateMillimetersPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.InfiltrationRateMillimetersPerHour); } }
		public static Unit InfiltrationRateMillimetersPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.InfiltrationRateMillimetersPerMinute); } }
		public static Unit Joules { get { return FromIndex(UnitConversionManager.UnitIndex.Joules); } }
		public static Unit Kilograms { get { return FromIndex(UnitConversionManager.UnitIndex.Kilograms); } }
		public static Unit KilogramsPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.KilogramsPerDay); } }
		public static Unit KilogramsPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.KilogramsPerHour); } }
		public static Unit KilogramsPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.KilogramsPerMinute); } }
		public static Unit KilogramsPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.KilogramsPerSecond); } }
		public static Unit KilogramsPerSquareCentimeter { get { return FromIndex(UnitConversionManager.UnitIndex.KilogramsPerSquareCentimeter); } }
		public static Unit KiloJoules { get { return FromIndex(UnitConversionManager.UnitIndex.KiloJoules); } }
		public static Unit Kilometers { get { return FromIndex(UnitConversionManager.UnitIndex.Kilometers); } }
		public static Unit KiloNewtonsPerCubicMeter { get { return FromIndex(UnitConversionManager.UnitIndex.KiloNewtonsPerCubicMeter); } }
		public static Unit KiloPascals { get { return FromIndex(UnitConversionManager.UnitIndex.KiloPascals); } }
		public static Unit KiloWattHours { get { return FromIndex(UnitConversionManager.UnitIndex.KiloWattHours); } }
		public static Unit Kilowatts { get { return FromIndex(UnitConversionManager.UnitIndex.Kilowatts); } }
		public static Unit Liters { get { return FromIndex(UnitConversionManager.UnitIndex.Liters); } }
		public static Unit LitersPerCapitaPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.LitersPerCapitaPerDay); } }
		public static Unit LitersPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.LitersPerDay); } }
		public static Unit LitersPerDayPerMetersOfH2O { get { return FromIndex(UnitConversionManager.UnitIndex.LitersPerDayPerMetersOfH2O); } }
		public static Unit LitersPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.LitersPerMinute); } }
		public static Unit LitersPerMinutePerMetersOfH2O { get { return FromIndex(UnitConversionManager.UnitIndex.LitersPerMinutePerMetersOfH2O); } }
		public static Unit LitersPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.LitersPerSecond); } }
		public static Unit LitersPerSecondPerMetersOfH2O { get { return FromIndex(UnitConversionManager.UnitIndex.LitersPerSecondPerMetersOfH2O); } }
		public static Unit LitersPerHectaresPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.LitersPerHectaresPerDay); } }
		public static Unit LitersPerSquareKilometerPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.LitersPerSquareKilometerPerDay); } }
		public static Unit LitersPerSquareMeterPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.LitersPerSquareMeterPerDay); } }
		public static Unit MegaLitersPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.MegaLitersPerDay); } }
		public static Unit MegaLitersPerDayPerMetersOfH2O { get { return FromIndex(UnitConversionManager.UnitIndex.MegaLitersPerDayPerMetersOfH2O); } }
		public static Unit MeterHorizontalPerMeterVertical { get { return FromIndex(UnitConversionManager.UnitIndex.MeterHorizontalPerMeterVertical); } }
		public static Unit MeterPerKilometer { get { return FromIndex(UnitConversionManager.UnitIndex.MeterPerKilometer); } }
		public static Unit MeterPerMeter { get { return FromIndex(UnitConversionManager.UnitIndex.MeterPerMeter); } }
		public static Unit Meters { get { return FromIndex(UnitConversionManager.UnitIndex.Meters); } }
		public static Unit MetersOfH2O { get { return FromIndex(UnitConversionManager.UnitIndex.MetersOfH2O); } }
		public static Unit MetersPerCm { get { return FromIndex(UnitConversionManager.UnitIndex.MetersPerCm); } }
		public static Unit MetersPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.MetersPerDay); } }
		public static Unit MetersPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.MetersPerSecond); } }
		public static Unit MeterVerticalPerMeterHorizontal { get { return FromIndex(UnitConversionManager.UnitIndex.MeterVerticalPerMeterHorizontal); } }
		public static Unit Mfeet { get { return FromIndex(UnitConversionManager.UnitIndex.Mfeet); } }
		public static Unit MGD { get { return FromIndex(UnitConversionManager.UnitIndex.MGD); } }
		public static Unit MGDPerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.MGDPerPSI); } }
		public static Unit MGDImperial { get { return FromIndex(UnitConversionManager.UnitIndex.MGDImperial); } }
		public static Unit MGDImperialPerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.MGDImperialPerPSI); } }
		public static Unit MicrogramsPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.MicrogramsPerDay); } }
		public static Unit MicrogramsPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.MicrogramsPerHour); } }
		public static Unit MicrogramsPerLiter { get { return FromIndex(UnitConversionManager.UnitIndex.MicrogramsPerLiter); } }
		public static Unit MicrogramsPerLiterNPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.MicrogramsPerLiterNPerDay); } }
		public static Unit MicrogramsPerLiterNPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.MicrogramsPerLiterNPerSecond); } }
		public static Unit MicrogramsPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.MicrogramsPerMinute); } }
		public static Unit MicrogramsPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.MicrogramsPerSecond); } }
		public static Unit MicrogramsPerSquareFeetPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.MicrogramsPerSquareFeetPerDay); } }
		public static Unit MicrogramsPerSquareMeterPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.MicrogramsPerSquareMeterPerDay); } }
		public static Unit MicrogramsPerSquareMeterPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.MicrogramsPerSquareMeterPerSecond); } }
		public static Unit Miles { get { return FromIndex(UnitConversionManager.UnitIndex.Miles); } }
		public static Unit Millifeet { get { return FromIndex(UnitConversionManager.UnitIndex.Millifeet); } }
		public static Unit Milligram { get { return FromIndex(UnitConversionManager.UnitIndex.Milligram); } }
		public static Unit MilliGramsPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.MilliGramsPerDay); } }
		public static Unit MilliGramsPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.MilliGramsPerHour); } }
		public static Unit MilligramsPerLiter { get { return FromIndex(UnitConversionManager.UnitIndex.MilligramsPerLiter); } }
		public static Unit MilligramsPerLiterNPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.MilligramsPerLiterNPerDay); } }
		public static Unit MilligramsPerLiterNPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.MilligramsPerLiterNPerSecond); } }
		public static Unit MilliGramsPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.MilliGramsPerMinute); } }
		public static Unit MilliGramsPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.MilliGramsPerSecond); } }
		public static Unit MilliGramsPerSquareFeetPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.MilliGramsPerSquareFeetPerDay); } }
		public static Unit MilliGramsPerSquareMeterPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.MilliGramsPerSquareMeterPerDay); } }
		public static Unit MilliGramsPerSquareMeterPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.MilliGramsPerSquareMeterPerSecond); } }
		public static Unit MillimeterHorizontalPerMeterVertical { get { return FromIndex(UnitConversionManager.UnitIndex.MillimeterHorizontalPerMeterVertical); } }
		public static Unit MillimeterPerMeter { get { return FromIndex(UnitConversionManager.UnitIndex.MillimeterPerMeter); } }
		public static Unit Millimeters { get { return FromIndex(UnitConversionManager.UnitIndex.Millimeters); } }
		public static Unit MillimetersOfH2O { get { return FromIndex(UnitConversionManager.UnitIndex.MillimetersOfH2O); } }
		public static Unit MilliMetersPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.MilliMetersPerDay); } }
		public static Unit MilliMetersPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.MilliMetersPerHour); } }
		public static Unit MillimetersPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.MillimetersPerMinute); } }
		public static Unit MillimeterVerticalPerMeterHorizontal { get { return FromIndex(UnitConversionManager.UnitIndex.MillimeterVerticalPerMeterHorizontal); } }
		public static Unit MillionGallons { get { return FromIndex(UnitConversionManager.UnitIndex.MillionGallons); } }
		public static Unit MillionLiters { get { return FromIndex(UnitConversionManager.UnitIndex.MillionLiters); } }
		public static Unit Minutes { get { return FromIndex(UnitConversionManager.UnitIndex.Minutes); } }
		public static Unit NewtonsPerCubicMeter { get { return FromIndex(UnitConversionManager.UnitIndex.NewtonsPerCubicMeter); } }
		public static Unit NewtonsPerSquareMeter { get { return FromIndex(UnitConversionManager.UnitIndex.NewtonsPerSquareMeter); } }
		public static Unit OneOverSlope { get { return FromIndex(UnitConversionManager.UnitIndex.OneOverSlope); } }
		public static Unit PartsPerBillion { get { return FromIndex(UnitConversionManager.UnitIndex.PartsPerBillion); } }
		public static Unit PartsPerBillionNPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.PartsPerBillionNPerDay); } }
		public static Unit PartsPerBillionNPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.PartsPerBillionNPerSecond); } }
		public static Unit PartsPerMillion { get { return FromIndex(UnitConversionManager.UnitIndex.PartsPerMillion); } }
		public static Unit PartsPerMillionNPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.PartsPerMillionNPerDay); } }
		public static Unit PartsPerMillionNPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.PartsPerMillionNPerSecond); } }
		public static Unit Passenger { get { return FromIndex(UnitConversionManager.UnitIndex.Passenger); } }
		public static Unit PerDay { get { return FromIndex(UnitConversionManager.UnitIndex.PerDay); } }
		public static Unit PercentPercent { get { return FromIndex(UnitConversionManager.UnitIndex.PercentPercent); } }
		public static Unit PercentSlope { get { return FromIndex(UnitConversionManager.UnitIndex.PercentSlope); } }
		public static Unit PerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.PerSecond); } }
		public static Unit Person { get { return FromIndex(UnitConversionManager.UnitIndex.Person); } }
		public static Unit PersonsPerAcre { get { return FromIndex(UnitConversionManager.UnitIndex.PersonsPerAcre); } }
		public static Unit PersonsPerSquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.PersonsPerSquareFeet); } }
		public static Unit PersonsPerSquareKilometer { get { return FromIndex(UnitConversionManager.UnitIndex.PersonsPerSquareKilometer); } }
		public static Unit PersonsPerHectares { get { return FromIndex(UnitConversionManager.UnitIndex.PersonsPerHectares); } }
		public static Unit PersonsPerSquareMeter { get { return FromIndex(UnitConversionManager.UnitIndex.PersonsPerSquareMeter); } }
		public static Unit PersonsPerSquareMile { get { return FromIndex(UnitConversionManager.UnitIndex.PersonsPerSquareMile); } }
		public static Unit Pounds { get { return FromIndex(UnitConversionManager.UnitIndex.Pounds); } }
		public static Unit PoundsForcePerCubicFoot { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsForcePerCubicFoot); } }
		public static Unit PoundsPerCubicFoot { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerCubicFoot); } }
		public static Unit PoundsPerCubicFootNPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerCubicFootNPerDay); } }
		public static Unit PoundsPerCubicFootNPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerCubicFootNPerSecond); } }
		public static Unit PoundsPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerDay); } }
		public static Unit PoundsPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerHour); } }
		public static Unit PoundsPerMillionGallons { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerMillionGallons); } }
		public static Unit PoundsPerMillionGallonsNPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerMillionGallonsNPerDay); } }
		public static Unit PoundsPerMillionGallonsNPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerMillionGallonsNPerSecond); } }
		public static Unit PoundsPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerMinute); } }
		public static Unit PoundsPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerSecond); } }
		public static Unit PoundsPerSquareFoot { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerSquareFoot); } }
		public static Unit PoundsPerSquareInch { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerSquareInch); } }
		public static Unit PSI { get { return FromIndex(UnitConversionManager.UnitIndex.PSI); } }
		public static Unit Resident { get { return FromIndex(UnitConversionManager.UnitIndex.Resident); } }
		public static Unit RPM { get { return FromIndex(UnitConversionManager.UnitIndex.RPM); } }
		public static Unit Seconds { get { return FromIndex(UnitConversionManager.UnitIndex.Seconds); } }
		public static Unit SquareCentimeters { get { return FromIndex(UnitConversionManager.UnitIndex.SquareCentimeters); } }
		public static Unit SquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.SquareFeet); } }
		public static Unit SquareFeetPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.SquareFeetPerSecond); } }
		public static Unit SquareInches { get { return FromIndex(UnitConversionManager.UnitIndex.SquareInches); } }
		public static Unit SquareKilometers { get { return FromIndex(UnitConversionManager.UnitIndex.SquareKilometers); } }
		public static Unit SquareMeters { get { return FromIndex(UnitConversionManager.UnitIndex.SquareMeters); } }
		public static Unit SquareMetersPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.SquareMetersPerSecond); } }
		public static Unit SquareMiles { get { return FromIndex(UnitConversionManager.UnitIndex.SquareMiles); } }
		public static Unit SquareMillimeters { get { return FromIndex(UnitConversionManager.UnitIndex.SquareMillimeters); } }
		public static Unit SquareYards { get { return FromIndex(UnitConversionManager.UnitIndex.SquareYards); } }
		public static Unit Stokes { get { return FromIndex(UnitConversionManager.UnitIndex.Stokes); } }
		public static Unit Student { get { return FromIndex(UnitConversionManager.UnitIndex.Student); } }
		public static Unit ThousandCapita { get { return FromIndex(UnitConversionManager.UnitIndex.ThousandCapita); } }
		public static Unit ThousandGallons { get { return FromIndex(UnitConversionManager.UnitIndex.ThousandGallons); } }
		public static Unit ThousandLiters { get { return FromIndex(UnitConversionManager.UnitIndex.ThousandLiters); } }
		public static Unit ThousandSquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.ThousandSquareFeet); } }
		public static Unit UnitlessPercent { get { return FromIndex(UnitConversionManager.UnitIndex.UnitlessPercent); } }
		public static Unit UnitlessUnit { get { return FromIndex(UnitConversionManager.UnitIndex.UnitlessUnit); } }
		public static Unit VelocityCentimetersPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityCentimetersPerHour); } }
		public static Unit VelocityCentimetersPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityCentimetersPerMinute); } }
		public static Unit VelocityCentimetersPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityCentimetersPerSecond); } }
		public static Unit VelocityFeetPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityFeetPerHour); } }
		public static Unit VelocityFeetPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityFeetPerMinute); } }
		public static Unit VelocityFeetPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityFeetPerSecond); } }
		public static Unit VelocityInchesPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityInchesPerHour); } }
		public static Unit VelocityInchesPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityInchesPerMinute); } }
		public static Unit VelocityInchesPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityInchesPerSecond); } }
		public static Unit VelocityKilometersPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityKilometersPerHour); } }
		public static Unit VelocityKnot { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityKnot); } }
		public static Unit VelocityKnotInternational { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityKnotInternational); } }
		public static Unit VelocityMetersPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityMetersPerHour); } }
		public static Unit VelocityMetersPerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityMetersPerMinute); } }
		public static Unit VelocityMetersPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityMetersPerSecond); } }
		public static Unit VelocityMilePerHour { get { return FromIndex(UnitConversionManager.UnitIndex.VelocityMilePerHour); } }
		public static Unit VerticalPerHorizontal { get { return FromIndex(UnitConversionManager.UnitIndex.VerticalPerHorizontal); } }
		public static Unit Watts { get { return FromIndex(UnitConversionManager.UnitIndex.Watts); } }
		public static Unit WeirCoefficientSi { get { return FromIndex(UnitConversionManager.UnitIndex.WeirCoefficientSi); } }
		public static Unit WeirCoefficientUs { get { return FromIndex(UnitConversionManager.UnitIndex.WeirCoefficientUs); } }
		public static Unit Yards { get { return FromIndex(UnitConversionManager.UnitIndex.Yards); } }
		public static Unit Years { get { return FromIndex(UnitConversionManager.UnitIndex.Years); } }
		/// <summary>
		/// The order of these properties has no effect on lookups, because AllUnits follows the
		/// numeric order of UnitIndex, not the order of declarations here.
		/// </summary>
		public static Unit MillionLitersPerDay { get { return FromIndex(UnitConversionManager.UnitIndex.MillionLitersPerDay); } }
		public static Unit PerMinute { get { return FromIndex(UnitConversionManager.UnitIndex.PerMinute); } }
		public static Unit InchMiles { get { return FromIndex(UnitConversionManager.UnitIndex.InchMiles); } }
		public static Unit InchFeet { get { return FromIndex(UnitConversionManager.UnitIndex.InchFeet); } }
		public static Unit FootMiles { get { return FromIndex(UnitConversionManager.UnitIndex.FootMiles); } }
		public static Unit FootFeet { get { return FromIndex(UnitConversionManager.UnitIndex.FootFeet); } }
		public static Unit MillimeterMeters { get { return FromIndex(UnitConversionManager.UnitIndex.MillimeterMeters); } }
		public static Unit MillimeterKilometers { get { return FromIndex(UnitConversionManager.UnitIndex.MillimeterKilometers); } }
		public static Unit MeterMeters { get { return FromIndex(UnitConversionManager.UnitIndex.MeterMeters); } }
		public static Unit MeterKilometers { get { return FromIndex(UnitConversionManager.UnitIndex.MeterKilometers); } }
		public static Unit InchMeters { get { return FromIndex(UnitConversionManager.UnitIndex.InchMeters); } }
		public static Unit MillimeterMiles { get { return FromIndex(UnitConversionManager.UnitIndex.MillimeterMiles); } }
		public static Unit PoundsPerAcre { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerAcre); } }
		public static Unit KilogramsPerHectare { get { return FromIndex(UnitConversionManager.UnitIndex.KilogramsPerHectare); } }
		public static Unit DollarsPerKiloWatt { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerKiloWatt); } }
		public static Unit PoundSquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.PoundSquareFeet); } }
		public static Unit NewtonSquareMeters { get { return FromIndex(UnitConversionManager.UnitIndex.NewtonSquareMeters); } }
		public static Unit DollarsPerHorsepower { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerHorsepower); } }
		public static Unit DollarsPerCubicCentimeters { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerCubicCentimeters); } }
		public static Unit DollarsPerLiters { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerLiters); } }
		public static Unit DollarsPerCubicMeters { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerCubicMeters); } }
		public static Unit DollarsPerCubicInches { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerCubicInches); } }
		public static Unit DollarsPerGallons { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerGallons); } }
		public static Unit DollarsPerImpGallons { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerImpGallons); } }
		public static Unit DollarsPerCubicFeet { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerCubicFeet); } }
		public static Unit DollarsPerCubicYards { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerCubicYards); } }
		public static Unit DollarsPerAcreInches { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerAcreInches); } }
		public static Unit DollarsPerAcreFeet { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerAcreFeet); } }
		public static Unit DollarsPerMillionGallons { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerMillionGallons); } }
		public static Unit DollarsPerThousandGallons { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerThousandGallons); } }
		public static Unit DollarsPerThousandLiters { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerThousandLiters); } }
		public static Unit DollarsPerMillionLiters { get { return FromIndex(UnitConversionManager.UnitIndex.DollarsPerMillionLiters); } }
		public static Unit KilogramsPerSquareMeter { get { return FromIndex(UnitConversionManager.UnitIndex.KilogramsPerSquareMeter); } }
		public static Unit KiloWattHourPerMillionGallons { get { return FromIndex(UnitConversionManager.UnitIndex.KiloWattHourPerMillionGallons); } }
		public static Unit KiloWattHourPerMillionLiters { get { return FromIndex(UnitConversionManager.UnitIndex.KiloWattHourPerMillionLiters); } }
		public static Unit KiloWattHourPerCubicMeters { get { return FromIndex(UnitConversionManager.UnitIndex.KiloWattHourPerCubicMeters); } }
		public static Unit KiloWattHourPerCubicFeet { get { return FromIndex(UnitConversionManager.UnitIndex.KiloWattHourPerCubicFeet); } }
		public static Unit PerHour { get { return FromIndex(UnitConversionManager.UnitIndex.PerHour); } }
		public static Unit NewtonMeters { get { return FromIndex(UnitConversionManager.UnitIndex.NewtonMeters); } }
		public static Unit PoundFeet { get { return FromIndex(UnitConversionManager.UnitIndex.PoundFeet); } }
		public static Unit PoundPerInch { get { return FromIndex(UnitConversionManager.UnitIndex.PoundPerInch); } }
		public static Unit NewtonPerMillimeter { get { return FromIndex(UnitConversionManager.UnitIndex.NewtonPerMillimeter); } }
		public static Unit PoundForce { get { return FromIndex(UnitConversionManager.UnitIndex.PoundForce); } }
		public static Unit KiloPoundForce { get { return FromIndex(UnitConversionManager.UnitIndex.KiloPoundForce); } }
		public static Unit Newton { get { return FromIndex(UnitConversionManager.UnitIndex.Newton); } }
		public static Unit KiloNewton { get { return FromIndex(UnitConversionManager.UnitIndex.KiloNewton); } }
		public static Unit SlugPerCubicFoot { get { return FromIndex(UnitConversionManager.UnitIndex.SlugPerCubicFoot); } }
		public static Unit PoundPerCubicFoot { get { return FromIndex(UnitConversionManager.UnitIndex.PoundPerCubicFoot); } }
		public static Unit KilogramPerCubicMeter { get { return FromIndex(UnitConversionManager.UnitIndex.KilogramPerCubicMeter); } }
		public static Unit CfsPerSquareRootFooH20 { get { return FromIndex(UnitConversionManager.UnitIndex.CfsPerSquareRootFooH20); } }
		public static Unit CmsPerSquareRootMeterH20 { get { return FromIndex(UnitConversionManager.UnitIndex.CmsPerSquareRootMeterH20); } }
		public static Unit LPerSecPerSquareRootKpa { get { return FromIndex(UnitConversionManager.UnitIndex.LPerSecPerSquareRootKpa); } }
		public static Unit GpmPerSquareRootPsi { get { return FromIndex(UnitConversionManager.UnitIndex.GpmPerSquareRootPsi); } }
		public static Unit Milliseconds { get { return FromIndex(UnitConversionManager.UnitIndex.Milliseconds); } }
		public static Unit KilogramSquareMeters { get { return FromIndex(UnitConversionManager.UnitIndex.KilogramSquareMeters); } }
		public static Unit Pascals { get { return FromIndex(UnitConversionManager.UnitIndex.Pascals); } }
		public static Unit GPD { get { return FromIndex(UnitConversionManager.UnitIndex.GPD); } }
		public static Unit SideWeirCoefficientSi { get { return FromIndex(UnitConversionManager.UnitIndex.SideWeirCoefficientSi); } }
		public static Unit SideWeirCoefficientUs { get { return FromIndex(UnitConversionManager.UnitIndex.SideWeirCoefficientUs); } }
		public static Unit CubicFeetPerFoot { get { return FromIndex(UnitConversionManager.UnitIndex.CubicFeetPerFoot); } }
		public static Unit CubicMetersPerMeter { get { return FromIndex(UnitConversionManager.UnitIndex.CubicMetersPerMeter); } }
		public static Unit InchesPerHourPerFeetToKexp { get { return FromIndex(UnitConversionManager.UnitIndex.InchesPerHourPerFeetToKexp); } }
		public static Unit CentimeterPerHourPerMeterToKexp { get { return FromIndex(UnitConversionManager.UnitIndex.CentimeterPerHourPerMeterToKexp); } }
		public static Unit HektoPascals { get { return FromIndex(UnitConversionManager.UnitIndex.HektoPascals); } }
		public static Unit MegaPascals { get { return FromIndex(UnitConversionManager.UnitIndex.MegaPascals); } }
		public static Unit MilliBars { get { return FromIndex(UnitConversionManager.UnitIndex.MilliBars); } }
		public static Unit Kelvin { get { return FromIndex(UnitConversionManager.UnitIndex.Kelvin); } }
		public static Unit LitersPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.LitersPerHour); } }
		public static Unit Tons { get { return FromIndex(UnitConversionManager.UnitIndex.Tons); } }
		public static Unit MegaWatts { get { return FromIndex(UnitConversionManager.UnitIndex.MegaWatts); } }
		public static Unit GigaWatts { get { return FromIndex(UnitConversionManager.UnitIndex.GigaWatts); } }
		public static Unit MegaJoules { get { return FromIndex(UnitConversionManager.UnitIndex.MegaJoules); } }
		public static Unit GigaJoules { get { return FromIndex(UnitConversionManager.UnitIndex.GigaJoules); } }
		public static Unit WattSeconds { get { return FromIndex(UnitConversionManager.UnitIndex.WattSeconds); } }
		public static Unit MegaWattHours { get { return FromIndex(UnitConversionManager.UnitIndex.MegaWattHours); } }
		public static Unit GigaWattHours { get { return FromIndex(UnitConversionManager.UnitIndex.GigaWattHours); } }
		public static Unit KilogramsPerMeterPerSecond { get { return FromIndex(UnitConversionManager.UnitIndex.KilogramsPerMeterPerSecond); } }
		public static Unit PerPascals { get { return FromIndex(UnitConversionManager.UnitIndex.PerPascals); } }
		public static Unit PerBars { get { return FromIndex(UnitConversionManager.UnitIndex.PerBars); } }
		public static Unit PerMeter { get { return FromIndex(UnitConversionManager.UnitIndex.PerMeter); } }
		public static Unit PerMillimeter { get { return FromIndex(UnitConversionManager.UnitIndex.PerMillimeter); } }
		public static Unit KilogramsPerMeter { get { return FromIndex(UnitConversionManager.UnitIndex.KilogramsPerMeter); } }
		public static Unit PascalsPerMeter { get { return FromIndex(UnitConversionManager.UnitIndex.PascalsPerMeter); } }
		public static Unit BarsPerKilometer { get { return FromIndex(UnitConversionManager.UnitIndex.BarsPerKilometer); } }
		public static Unit JoulesPerCubicMeters { get { return FromIndex(UnitConversionManager.UnitIndex.JoulesPerCubicMeters); } }
		public static Unit KiloJoulesPerCubicMeters { get { return FromIndex(UnitConversionManager.UnitIndex.KiloJoulesPerCubicMeters); } }
		public static Unit MegaJoulesPerCubicMeters { get { return FromIndex(UnitConversionManager.UnitIndex.MegaJoulesPerCubicMeters); } }
		public static Unit KiloWattHoursPerCubicMeters { get { return FromIndex(UnitConversionManager.UnitIndex.KiloWattHoursPerCubicMeters); } }
		public static Unit WeirCoefficientParameterizedUS { get { return FromIndex(UnitConversionManager.UnitIndex.WeirCoefficientParameterizedUS); } }
		public static Unit WeirCoefficientParameterizedSI { get { return FromIndex(UnitConversionManager.UnitIndex.WeirCoefficientParameterizedSI); } }
		public static Unit MillimetersPerHourPerDegreeCelsius { get { return FromIndex(UnitConversionManager.UnitIndex.MillimetersPerHourPerDegreeCelsius); } }
		public static Unit InchesPerHourPerDegreeFahrenheit { get { return FromIndex(UnitConversionManager.UnitIndex.InchesPerHourPerDegreeFahrenheit); } }
		public static Unit BreaksPerYrPerKm { get { return FromIndex(UnitConversionManager.UnitIndex.BreaksPerYrPerKm); } }
		public static Unit BreaksPerYrPerMi { get { return FromIndex(UnitConversionManager.UnitIndex.BreaksPerYrPerMi); } }
		public static Unit BreaksPerYrPer1000Ft { get { return FromIndex(UnitConversionManager.UnitIndex.BreaksPerYrPer1000Ft); } }
		public static Unit USSurveyFoot { get { return FromIndex(UnitConversionManager.UnitIndex.USSurveyFoot); } }
		public static Unit PoundSecondPerSquareFoot { get { return FromIndex(UnitConversionManager.UnitIndex.PoundSecondPerSquareFoot); } }
		public static Unit PoundsPerFoot { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerFoot); } }
		public static Unit PSIPerFoot { get { return FromIndex(UnitConversionManager.UnitIndex.PSIPerFoot); } }
		public static Unit PSIPerInch { get { return FromIndex(UnitConversionManager.UnitIndex.PSIPerInch); } }
		public static Unit PerPSI { get { return FromIndex(UnitConversionManager.UnitIndex.PerPSI); } }
		public static Unit BreaksPerYrPer100Mi { get { return FromIndex(UnitConversionManager.UnitIndex.BreaksPerYrPer100Mi); } }
		public static Unit PoundsPerKilowattHour { get { return FromIndex(UnitConversionManager.UnitIndex.PoundsPerKilowattHour); } }
		public static Unit KilogramsPerKilowattHour { get { return FromIndex(UnitConversionManager.UnitIndex.KilogramsPerKilowattHour); } }
		public static Unit TonnesPerMegaJoule { get { return FromIndex(UnitConversionManager.UnitIndex.TonnesPerMegaJoule); } }
		public static Unit TonnesPerYear { get { return FromIndex(UnitConversionManager.UnitIndex.TonnesPerYear); } }
		public static Unit PercentPerSecondPerMeterH2O { get { return FromIndex(UnitConversionManager.UnitIndex.PercentPerSecondPerMeterH2O); } }
		public static Unit PercentPerSecondPerFtH2O { get { return FromIndex(UnitConversionManager.UnitIndex.PercentPerSecondPerFtH2O); } }
		public static Unit PercentPerSecondPerKiloPascal { get { return FromIndex(UnitConversionManager.UnitIndex.PercentPerSecondPerKiloPascal); } }
		public static Unit PercentPerSecondPerPsi { get { return FromIndex(UnitConversionManager.UnitIndex.PercentPerSecondPerPsi); } }
		public static Unit KilowattHoursPerKilowatt { get { return FromIndex(UnitConversionManager.UnitIndex.KilowattHoursPerKilowatt); } }
		public static Unit DrainCoeffInchesPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.DrainCoeffInchesPerHour); } }
		public static Unit DrainCoeffMMPerHour { get { return FromIndex(UnitConversionManager.UnitIndex.DrainCoeffMMPerHour); } }
		public static Unit MilligramsPerSquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.MilligramsPerSquareFeet); } }
		public static Unit MicrogramsPerSquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.MicrogramsPerSquareFeet); } }
		public static Unit MilligramsPerSquareMeter { get { return FromIndex(UnitConversionManager.UnitIndex.MilligramsPerSquareMeter); } }
		public static Unit MicrogramsPerSquareMeter { get { return FromIndex(UnitConversionManager.UnitIndex.MicrogramsPerSquareMeter); } }
		public static Unit MilligramsPerSquareCentimeter { get { return FromIndex(UnitConversionManager.UnitIndex.MilligramsPerSquareCentimeter); } }
		public static Unit MicrogramsPerSquareCentimeter { get { return FromIndex(UnitConversionManager.UnitIndex.MicrogramsPerSquareCentimeter); } }
		public static Unit NumbersPerLiter { get { return FromIndex(UnitConversionManager.UnitIndex.NumbersPerLiter); } }
		public static Unit ThousandNumbersPerLiter { get { return FromIndex(UnitConversionManager.UnitIndex.ThousandNumbersPerLiter); } }
		public static Unit MillionNumbersPerLiter { get { return FromIndex(UnitConversionManager.UnitIndex.MillionNumbersPerLiter); } }
		public static Unit NumbersPerSquareMeter { get { return FromIndex(UnitConversionManager.UnitIndex.NumbersPerSquareMeter); } }
		public static Unit ThousandNumbersPerSquareMeter { get { return FromIndex(UnitConversionManager.UnitIndex.ThousandNumbersPerSquareMeter); } }
		public static Unit MillionNumbersPerSquareMeter { get { return FromIndex(UnitConversionManager.UnitIndex.MillionNumbersPerSquareMeter); } }
		public static Unit NumbersPerSquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.NumbersPerSquareFeet); } }
		public static Unit ThousandNumbersPerSquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.ThousandNumbersPerSquareFeet); } }
		public static Unit MillionNumbersPerSquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.MillionNumbersPerSquareFeet); } }
		public static Unit NumbersPerSquareCentimeter { get { return FromIndex(UnitConversionManager.UnitIndex.NumbersPerSquareCentimeter); } }
		public static Unit ThousandNumbersPerSquareCentimeter { get { return FromIndex(UnitConversionManager.UnitIndex.ThousandNumbersPerSquareCentimeter); } }
		public static Unit MillionNumbersPerSquareCentimeter { get { return FromIndex(UnitConversionManager.UnitIndex.MillionNumbersPerSquareCentimeter); } }
		public static Unit MolesPerLiter { get { return FromIndex(UnitConversionManager.UnitIndex.MolesPerLiter); } }
		public static Unit MilliMolesPerLiter { get { return FromIndex(UnitConversionManager.UnitIndex.MilliMolesPerLiter); } }
		public static Unit MolesPerSquareMeter { get { return FromIndex(UnitConversionManager.UnitIndex.MolesPerSquareMeter); } }
		public static Unit MilliMolesPerSquareMeter { get { return FromIndex(UnitConversionManager.UnitIndex.MilliMolesPerSquareMeter); } }
		public static Unit MolesPerSquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.MolesPerSquareFeet); } }
		public static Unit MilliMolesPerSquareFeet { get { return FromIndex(UnitConversionManager.UnitIndex.MilliMolesPerSquareFeet); } }
		public static Unit MolesPerSquareCentimeter { get { return FromIndex(UnitConversionManager.UnitIndex.MolesPerSquareCentimeter); } }
		public static Unit MilliMolesPerSquareCentimeter { get { return FromIndex(UnitConversionManager.UnitIndex.MilliMolesPerSquareCentimeter); } }

		#endregion

		/// <summary>
		/// A unit that is its dimension's base unit times a factor.
		/// </summary>
		private class FactorConverter : IUnitConverter
		{
			/// <summary>
			/// Stores the factor as given, with no check. It is the number of these units that make
			/// one base unit, as FromBaseUnit's multiplication shows.
			/// </summary>
			public FactorConverter(double adoubleFactor)
			{
				m_factor = adoubleFactor;
			}

			public double FromBaseUnit(double adouble)
			{
				// Base to unit multiplies by the factor: with a factor of 1000, 2.5 base units
				// become 2500.
				return adouble * m_factor;
			}

			public double ToBaseUnit(double adouble)
			{
				// Unit to base divides, the inverse of FromBaseUnit: 2500 / 1000 = 2.5. Because
				// this is floating-point arithmetic, a round trip can differ from the input in the
				// last bits. With a factor of 0, IEEE division returns positive or negative
				// infinity, or NaN for an input of 0.
				return adouble / m_factor;
			}

			/// <summary>
			/// Set once in the constructor and never reassigned, so a factor unit's scale stays
			/// fixed once the unit is in the table.
			/// </summary>
			private double m_factor;
		}

		/// <summary>
		/// Shared by all units: it holds the cached result of AllUnits and stays null until that
		/// property is first read.
		/// </summary>
		private static IList m_allUnits;

		/// <summary>
		/// These fields are assigned only in the last constructor and have no setters in this
		/// class, so a unit's name, dimension, system, converter and numbers stay fixed once it is
		/// built.
		/// </summary>
		private string m_name;
		private Dimension m_dimension;
		private UnitSystem m_unitsystem;
		private IUnitConverter m_unitconverter;
		private int m_enumValue;
		private string m_bentleyName;
	}
}
