/*
 * Builds the program's preset Units.NumericFormatter objects. Each public static factory combines
 * five settings: a numeric id, a display name looked up through NumericFormatterLibrary from a
 * StandardNumericFormatters value, a format code, a digit count and a pair of US and SI units.
 * Most quantities come as two overloads. The parameterless one has built-in units. The other takes
 * us and si, keeps the id, name, format and digits, and in most cases puts the caller's us third
 * and seventh and si sixth. Some parameterless overloads just forward their built-in pair to the
 * two-argument overload, so those settings are written once. StormSewerFormatters builds a whole
 * list in one call through the private StormSewer helper, where each id is the enum value cast to
 * int. Apart from two format-code strings no state is shared, and every call constructs new
 * formatter objects.
 */
using Units = Syrofen.Support.Units;

namespace Syrofen.Framework.Support {
   /// <summary>
   /// Every member is static and the only constructor is private, so callers reach the presets only
   /// through calls such as StandardFormatters.Angle() or StandardFormatters.Flow(us, si). Two
   /// calls to the same factory return two distinct objects, because each one ends in a new
   /// expression.
   /// </summary>
   public class StandardFormatters {
      
      /// <summary>
      /// Private and empty, so code outside this class can neither create an instance nor derive
      /// from the class. None of the factories needs an instance, because none of them reads
      /// instance state.
      /// </summary>
      private StandardFormatters() {
      }

      /// <summary>
      /// Format code passed as the fourth constructor argument by most factories here. Through the
      /// null fallback in StormSewer it also reaches every storm-sewer entry that names no format
      /// of its own, so editing this one value changes the format of all of those formatters at
      /// once.
      /// </summary>
      private static readonly string StandardFormat = "n";
      /// <summary>
      /// Format code for SmallCoefficient, DynamicViscosity, KinematicViscosity, MolesPerVolume,
      /// MolesPerArea and WallConcentration. Diffusivity writes the same letter as a literal
      /// instead, so an edit here would not reach Diffusivity.
      /// </summary>
      private static readonly string ScientificFormat = "e";

      #region Library Formatters

      /// <summary>
      /// Id 0, the name looked up for StandardNumericFormatters.Angle, two digits, and AngleDegrees
      /// in all three unit places, so both the US and the SI side start in degrees. The overload
      /// below keeps the id, name, format and digits and swaps in only the caller's units.
      /// </summary>
      public static Units.NumericFormatter Angle() {
         return new Units.NumericFormatter(0, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Angle), Units.Unit.AngleDegrees, StandardFormat, 2, Units.Unit.AngleDegrees, Units.Unit.AngleDegrees);
      }

      /// <summary>
      /// Puts us third and seventh and si sixth. For example, Angle(Units.Unit.AngleDegrees,
      /// Units.Unit.AngleDegrees) builds exactly what Angle() builds, while a different si value
      /// changes only the sixth argument.
      /// </summary>
      public static Units.NumericFormatter Angle(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(0,NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Angle), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 92, three digits, square inches on the US side (third and seventh arguments) and square
      /// millimetres on the SI side (sixth). It is the smallest of the four area presets here: Area
      /// uses square feet and metres, Area_Medium acres and hectares, and Area_Large square miles
      /// and kilometres.
      /// </summary>
      public static Units.NumericFormatter Area_Small() {
         return new Units.NumericFormatter(92,NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area_Small), Units.Unit.SquareInches, StandardFormat, 3, Units.Unit.SquareMillimeters, Units.Unit.SquareInches);
      }
      /// <summary>
      /// Trace: Area_Small(Units.Unit.SquareFeet, Units.Unit.SquareMeters) yields
      /// NumericFormatter(92, name, SquareFeet, StandardFormat, 3, SquareMeters, SquareFeet). The
      /// id, name and three digits stay fixed whatever units the caller chooses.
      /// </summary>
      public static Units.NumericFormatter Area_Small(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(92, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area_Small), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 1, one digit, square feet for US and square metres for SI. That is fewer digits than
      /// Area_Small's three and Area_Large's two.
      /// </summary>
      public static Units.NumericFormatter Area() {
         return new Units.NumericFormatter(1,NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area), Units.Unit.SquareFeet, StandardFormat, 1, Units.Unit.SquareMeters, Units.Unit.SquareFeet);
      }
      /// <summary>
      /// Keeps id 1 and one digit. A caller who needs other units here still gets one digit,
      /// because this overload offers no way to change the digit count.
      /// </summary>
      public static Units.NumericFormatter Area(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(1, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 2, two digits, square miles for US and square kilometres for SI.
      /// </summary>
      public static Units.NumericFormatter Area_Large() {
         return new Units.NumericFormatter(2, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area_Large), Units.Unit.SquareMiles, StandardFormat, 2, Units.Unit.SquareKilometers, Units.Unit.SquareMiles);
      }
      /// <summary>
      /// Keeps Area_Large's id 2, name and two digits. For example, Area_Large(Units.Unit.Acres,
      /// Units.Unit.Hectares) builds the units Area_Medium() uses, but under Area_Large's id.
      /// </summary>
      public static Units.NumericFormatter Area_Large(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(2, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area_Large), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 3, three digits, acres on the US side and hectares on the SI side. Ids 0 to 3 belong to
      /// Angle, Area, Area_Large and this method, while Area_Small sits at 92.
      /// </summary>
      public static Units.NumericFormatter Area_Medium() {
         return new Units.NumericFormatter(3,NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area_Medium), Units.Unit.Acres, StandardFormat, 3, Units.Unit.Hectares, Units.Unit.Acres);
      }
      /// <summary>
      /// Keeps Area_Medium's id 3, name and three digits, and takes both units from the caller,
      /// with us in third and seventh place and si in sixth.
      /// </summary>
      public static Units.NumericFormatter Area_Medium(Units.Unit us, Units.Unit si) {

         return new Units.NumericFormatter(3,NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area_Medium), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 4, zero digits, feet for US and metres for SI. Zero is the smallest digit count passed
      /// anywhere in this class.
      /// </summary>
      public static Units.NumericFormatter BackgroundLayer_Unit() {
         return new Units.NumericFormatter(4, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.BackgroundLayer_Unit), Units.Unit.Feet, StandardFormat, 0, Units.Unit.Meters, Units.Unit.Feet);
      }
      /// <summary>
      /// Keeps id 4 and zero digits. Passing Units.Unit.Feet and Units.Unit.Meters reproduces
      /// BackgroundLayer_Unit() exactly.
      /// </summary>
      public static Units.NumericFormatter BackgroundLayer_Unit(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(4, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.BackgroundLayer_Unit), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Id 112, three digits, breaks per year per mile for US and per kilometre for SI. The method
      /// carries a Formatter suffix, while its name lookup uses
      /// StandardNumericFormatters.BreakRate.
      /// </summary>
      public static Units.NumericFormatter BreakRateFormatter() {
         return new Units.NumericFormatter(112, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.BreakRate), Units.Unit.BreaksPerYrPerMi, StandardFormat, 3, Units.Unit.BreaksPerYrPerKm, Units.Unit.BreaksPerYrPerMi);
      }
      public static Units.NumericFormatter BreakRateFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(112, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.BreakRate), Units.Unit.BreaksPerYrPerMi, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 60, three digits, and MilligramsPerLiterNPerDay in all three unit places, so the US and
      /// SI sides start from the same unit.
      /// </summary>
      public static Units.NumericFormatter BulkReactionRateFormatter() {
         return new Units.NumericFormatter(60, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.BulkReactionRateFormatter), Units.Unit.MilligramsPerLiterNPerDay, StandardFormat, 3, Units.Unit.MilligramsPerLiterNPerDay, Units.Unit.MilligramsPerLiterNPerDay);
      }
      /// <summary>
      /// Keeps id 60 and three digits. The caller's us goes third and seventh and si sixth; the
      /// blank first line has no effect.
      /// </summary>
      public static Units.NumericFormatter BulkReactionRateFormatter(Units.Unit us, Units.Unit si) {

         return new Units.NumericFormatter(60, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.BulkReactionRateFormatter), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Forwards JoulesPerCubicMeters as both us and si to the overload below, so id 95 and the
      /// two digits are written only there.
      /// </summary>
      public static Units.NumericFormatter CalorificValue() {
         return CalorificValue(Units.Unit.JoulesPerCubicMeters, Units.Unit.JoulesPerCubicMeters);
      }
      /// <summary>
      /// Id 95, two digits. Reached directly, or through CalorificValue(), which supplies
      /// JoulesPerCubicMeters for both sides.
      /// </summary>
      public static Units.NumericFormatter CalorificValue(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(95, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CalorificValue), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 5, three digits, UnitlessUnit everywhere. Ratio, Roughness_Kutters, Roughness_Mannings,
      /// Specific_Gravity, Weight and SmallCoefficient share this unitless three-digit shape. They
      /// differ in id and name, and SmallCoefficient also in its format code.
      /// </summary>
      public static Units.NumericFormatter Coefficient() {
         return new Units.NumericFormatter(5,NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coefficient), Units.Unit.UnitlessUnit, StandardFormat, 3, Units.Unit.UnitlessUnit, Units.Unit.UnitlessUnit);
      }
      /// <summary>
      /// Keeps id 5 and three digits. Any unit pair can be attached, for example
      /// Coefficient(Units.Unit.PercentPercent, Units.Unit.PercentPercent), and the result is still
      /// identified as the Coefficient preset.
      /// </summary>
      public static Units.NumericFormatter Coefficient(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(5, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coefficient), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 74. The same shape as Coefficient (unitless, three digits) but built with
      /// ScientificFormat instead of StandardFormat.
      /// </summary>
      public static Units.NumericFormatter SmallCoefficient() {
         return new Units.NumericFormatter(74, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SmallCoefficient), Units.Unit.UnitlessUnit, ScientificFormat, 3, Units.Unit.UnitlessUnit, Units.Unit.UnitlessUnit);
      }
      /// <summary>
      /// Keeps ScientificFormat, id 74 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter SmallCoefficient(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(74, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SmallCoefficient), us, ScientificFormat, 3, si, us);
      }

      /// <summary>
      /// Id 6, one digit, with PartsPerMillion as the third argument and MilligramsPerLiter as the
      /// sixth and seventh.
      /// </summary>
      public static Units.NumericFormatter Concentration() {
         return new Units.NumericFormatter(6, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Concentration), Units.Unit.PartsPerMillion, StandardFormat, 1, Units.Unit.MilligramsPerLiter, Units.Unit.MilligramsPerLiter);
      }
      /// <summary>
      /// Keeps id 6 and one digit. The caller's us goes third and seventh and si sixth, so a call
      /// puts one unit in both of those places.
      /// </summary>
      public static Units.NumericFormatter Concentration(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(6, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Concentration), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 7, two digits, feet/metres. Elevation, Length, Width, HeadlossFormatter,
      /// PressureHeadFormatter, Depth_Large and Diameter_Large build the same StandardFormat,
      /// two-digit, feet/metres formatter and differ only in id and name.
      /// </summary>
      public static Units.NumericFormatter Coordinate() {
         return new Units.NumericFormatter(7, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate), Units.Unit.Feet, StandardFormat, 2, Units.Unit.Meters, Units.Unit.Feet);
      }
      /// <summary>
      /// Keeps id 7 and two digits. Coordinate(Units.Unit.Feet, Units.Unit.Meters) gives the same
      /// arguments as Coordinate().
      /// </summary>
      public static Units.NumericFormatter Coordinate(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(7, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 8, four digits, unitless: one digit more than Coefficient's three.
      /// </summary>
      public static Units.NumericFormatter CulvertCoefficient() {
         return new Units.NumericFormatter(8,NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CulvertCoefficient), Units.Unit.UnitlessUnit, StandardFormat, 4, Units.Unit.UnitlessUnit, Units.Unit.UnitlessUnit);
      }
      /// <summary>
      /// Keeps id 8 and four digits; only the units vary with the caller's pair.
      /// </summary>
      public static Units.NumericFormatter CulvertCoefficient(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(8,NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CulvertCoefficient), us, StandardFormat, 4, si, us);
      }

      /// <summary>
      /// Id 64, two digits, Dollars in every unit place, so switching between the US and SI side
      /// does not change the currency unit unless a caller passes other units to the overload
      /// below.
      /// </summary>
      public static Units.NumericFormatter CurrencyFormatter() {
         return new Units.NumericFormatter(64, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CurrencyFormatter), Units.Unit.Dollars, StandardFormat, 2, Units.Unit.Dollars, Units.Unit.Dollars);
      }
      /// <summary>
      /// Keeps id 64 and two digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter CurrencyFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(64, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CurrencyFormatter), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 120, zero digits, Dollars everywhere: the whole-number counterpart of
      /// CurrencyFormatter's two-digit preset.
      /// </summary>
      public static Units.NumericFormatter CurrencyLargeFormatter() {
         return new Units.NumericFormatter(120, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CurrencyLargeFormatter), Units.Unit.Dollars, StandardFormat, 0, Units.Unit.Dollars, Units.Unit.Dollars);
      }
      /// <summary>
      /// Keeps id 120 and zero digits, so amounts formatted through this overload keep the
      /// whole-number digit setting whatever currency units are passed.
      /// </summary>
      public static Units.NumericFormatter CurrencyLargeFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(120, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CurrencyLargeFormatter), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Id 62, two digits, DollarsPerKiloWattHour on both sides.
      /// </summary>
      public static Units.NumericFormatter CurrencyPerEnergyFormatter() {
         return new Units.NumericFormatter(62, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CurrencyPerEnergyFormatter), Units.Unit.DollarsPerKiloWattHour, StandardFormat, 2, Units.Unit.DollarsPerKiloWattHour, Units.Unit.DollarsPerKiloWattHour);
      }
      /// <summary>
      /// Keeps id 62 and two digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter CurrencyPerEnergyFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(62, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CurrencyPerEnergyFormatter), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 75, two digits, dollars per foot for US and dollars per metre for SI.
      /// </summary>
      public static Units.NumericFormatter CurrencyPerLengthFormatter() {
         return new Units.NumericFormatter(75, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CurrencyPerLengthFormatter), Units.Unit.DollarsPerFoot, StandardFormat, 2, Units.Unit.DollarsPerMeter, Units.Unit.DollarsPerFoot);
      }
      /// <summary>
      /// Keeps id 75 and two digits. Passing Units.Unit.DollarsPerFoot and
      /// Units.Unit.DollarsPerMeter reproduces CurrencyPerLengthFormatter().
      /// </summary>
      public static Units.NumericFormatter CurrencyPerLengthFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(75, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CurrencyPerLengthFormatter), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 61, one digit, DollarsPerKiloWatt on both sides: one digit fewer than the per-energy
      /// and per-length currency presets.
      /// </summary>
      public static Units.NumericFormatter CurrencyPerPowerFormatter() {
         return new Units.NumericFormatter(61, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CurrencyPerPowerFormatter), Units.Unit.DollarsPerKiloWatt, StandardFormat, 1, Units.Unit.DollarsPerKiloWatt, Units.Unit.DollarsPerKiloWatt);
      }
      /// <summary>
      /// Keeps id 61 and one digit, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter CurrencyPerPowerFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(61, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CurrencyPerPowerFormatter), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 73, zero digits, dollars per million gallons for US and dollars per million litres for
      /// SI.
      /// </summary>
      public static Units.NumericFormatter CostPerUnitVolumeFormatter() {
         return new Units.NumericFormatter(73, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CostPerUnitVolumeFormatter), Units.Unit.DollarsPerMillionGallons, StandardFormat, 0, Units.Unit.DollarsPerMillionLiters, Units.Unit.DollarsPerMillionGallons);
      }
      /// <summary>
      /// Keeps id 73 and zero digits; the blank first line has no effect.
      /// </summary>
      public static Units.NumericFormatter CostPerUnitVolumeFormatter(Units.Unit us, Units.Unit si) {

         return new Units.NumericFormatter(73, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CostPerUnitVolumeFormatter), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Id 83, three digits, slugs per cubic foot for US and kilograms per cubic metre for SI.
      /// </summary>
      public static Units.NumericFormatter Density() {
         return new Units.NumericFormatter(83, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Density), Units.Unit.SlugPerCubicFoot, StandardFormat, 3, Units.Unit.KilogramPerCubicMeter, Units.Unit.SlugPerCubicFoot);
      }
      /// <summary>
      /// Keeps id 83 and three digits. For example, Density(Units.Unit.PoundPerCubicFoot,
      /// Units.Unit.KilogramPerCubicMeter) builds the unit pair FlowDensity() uses, under Density's
      /// id and three digits.
      /// </summary>
      public static Units.NumericFormatter Density(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(83, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Density), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Forwards SlugPerCubicFoot and KilogramPerCubicMeter. The result has the same id 83,
      /// format, three digits and units as Density() and differs only in taking its name from
      /// StandardNumericFormatters.Density_Gas.
      /// </summary>
      public static Units.NumericFormatter Density_Gas() {
         return Density_Gas(Units.Unit.SlugPerCubicFoot, Units.Unit.KilogramPerCubicMeter);
      }
      /// <summary>
      /// Id 83, three digits, name from StandardNumericFormatters.Density_Gas. The caller's us goes
      /// third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter Density_Gas(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(83, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Density_Gas), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 9, one digit, inches for US and millimetres for SI. Depth_Large switches to feet and
      /// metres with two digits.
      /// </summary>
      public static Units.NumericFormatter Depth() {
         return new Units.NumericFormatter(9, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth), Units.Unit.Inches, StandardFormat, 1, Units.Unit.Millimeters, Units.Unit.Inches);
      }
      /// <summary>
      /// Keeps id 9 and one digit whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter Depth(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(9, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 10, two digits, feet/metres: the same arguments as Coordinate apart from id and name.
      /// </summary>
      public static Units.NumericFormatter Depth_Large() {
         return new Units.NumericFormatter(10, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth_Large), Units.Unit.Feet, StandardFormat, 2, Units.Unit.Meters, Units.Unit.Feet);
      }
      /// <summary>
      /// Keeps id 10 and two digits. Depth_Large(Units.Unit.Inches, Units.Unit.Millimeters) gives
      /// Depth's units with two digits instead of one.
      /// </summary>
      public static Units.NumericFormatter Depth_Large(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(10, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth_Large), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 11, one digit, inches/millimetres: the same units and digits as Depth, under a
      /// different id and name.
      /// </summary>
      public static Units.NumericFormatter Diameter() {
         return new Units.NumericFormatter(11, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Diameter), Units.Unit.Inches, StandardFormat, 1, Units.Unit.Millimeters, Units.Unit.Inches);
      }
      /// <summary>
      /// Keeps id 11 and one digit; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Diameter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(11, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Diameter), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 12, two digits, feet/metres, the large counterpart of Diameter's inches and
      /// millimetres.
      /// </summary>
      public static Units.NumericFormatter Diameter_Large() {
         return new Units.NumericFormatter(12, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Diameter_Large), Units.Unit.Feet, StandardFormat, 2, Units.Unit.Meters, Units.Unit.Feet);
      }
      /// <summary>
      /// Keeps id 12 and two digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter Diameter_Large(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(12, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Diameter_Large), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 52, three digits, square feet per second for US and square metres per second for SI.
      /// The format is the literal "e" rather than ScientificFormat; both hold the same letter, but
      /// only the field would follow an edit of ScientificFormat.
      /// </summary>
      public static Units.NumericFormatter Diffusivity() {
         return new Units.NumericFormatter(52, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Diffusivity), Units.Unit.SquareFeetPerSecond, "e", 3, Units.Unit.SquareMetersPerSecond, Units.Unit.SquareFeetPerSecond);
      }
      /// <summary>
      /// Also uses the literal "e", so both Diffusivity overloads have to be edited together if
      /// their format changes.
      /// </summary>
      public static Units.NumericFormatter Diffusivity(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(52, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Diffusivity), us, "e", 3, si, us);
      }

      /// <summary>
      /// Id 84, three digits, CfsPerSquareRootFooH20 for US and CmsPerSquareRootMeterH20 for SI,
      /// spelled as those Unit members are declared.
      /// </summary>
      public static Units.NumericFormatter DischargePerPressureDrop() {
         return new Units.NumericFormatter(84, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DischargePerPressureDrop), Units.Unit.CfsPerSquareRootFooH20, StandardFormat, 3, Units.Unit.CmsPerSquareRootMeterH20, Units.Unit.CfsPerSquareRootFooH20);
      }
      /// <summary>
      /// Keeps id 84 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter DischargePerPressureDrop(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(84, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DischargePerPressureDrop), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Forwards PoundSecondPerSquareFoot as us and KilogramsPerMeterPerSecond as si. Id 99,
      /// ScientificFormat and four digits are set only in the overload below.
      /// </summary>
      public static Units.NumericFormatter DynamicViscosity() {
         return DynamicViscosity(Units.Unit.PoundSecondPerSquareFoot, Units.Unit.KilogramsPerMeterPerSecond);
      }
      /// <summary>
      /// Id 99, ScientificFormat, four digits: the most digits any scientific-format preset here
      /// uses; the others use two or three.
      /// </summary>
      public static Units.NumericFormatter DynamicViscosity(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(99,  NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DynamicViscosity), us, ScientificFormat, 4, si, us);
      }

      /// <summary>
      /// Id 13, two digits, PercentPercent on both sides. Percent (id 25) uses the same unit with
      /// one digit.
      /// </summary>
      public static Units.NumericFormatter EfficiencyCoefficient() {
         return new Units.NumericFormatter(13, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.EfficiencyCoefficient), Units.Unit.PercentPercent, StandardFormat, 2, Units.Unit.PercentPercent, Units.Unit.PercentPercent);
      }
      /// <summary>
      /// Keeps id 13 and two digits whatever units are passed.
      /// </summary>
      public static Units.NumericFormatter EfficiencyCoefficient(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(13, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.EfficiencyCoefficient), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 14, two digits, feet/metres.
      /// </summary>
      public static Units.NumericFormatter Elevation() {
         return new Units.NumericFormatter(14, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation), Units.Unit.Feet, StandardFormat, 2, Units.Unit.Meters, Units.Unit.Feet);
      }

      /// <summary>
      /// Keeps id 14 and two digits. Elevation(Units.Unit.Feet, Units.Unit.Meters) reproduces
      /// Elevation().
      /// </summary>
      public static Units.NumericFormatter Elevation(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(14, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 56, three digits, GPMPerPSI for US and LitersPerSecondPerMetersOfH2O for SI.
      /// </summary>
      public static Units.NumericFormatter EmitterCoefficientFormatter() {
         return new Units.NumericFormatter(56, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.EmitterCoefficientFormatter), Units.Unit.GPMPerPSI, StandardFormat, 3, Units.Unit.LitersPerSecondPerMetersOfH2O, Units.Unit.GPMPerPSI);
      }
      /// <summary>
      /// Keeps id 56 and three digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter EmitterCoefficientFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(56, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.EmitterCoefficientFormatter), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 63, one digit, KiloWattHours on both sides.
      /// </summary>
      public static Units.NumericFormatter EnergyFormatter() {
         return new Units.NumericFormatter(63, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.EnergyFormatter), Units.Unit.KiloWattHours, StandardFormat, 1, Units.Unit.KiloWattHours, Units.Unit.KiloWattHours);
      }
      /// <summary>
      /// Keeps id 63 and one digit; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter EnergyFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(63, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.EnergyFormatter), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 77, zero digits, kilowatt hours per million gallons for US and per million litres for
      /// SI. These are the same per-million volume bases CostPerUnitVolumeFormatter uses.
      /// </summary>
      public static Units.NumericFormatter EnergyPerUnitVolumeFormatter() {
         return new Units.NumericFormatter(77, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.EnergyPerUnitVolumeFormatter), Units.Unit.KiloWattHourPerMillionGallons, StandardFormat, 0, Units.Unit.KiloWattHourPerMillionLiters, Units.Unit.KiloWattHourPerMillionGallons);
      }
      /// <summary>
      /// Keeps id 77 and zero digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter EnergyPerUnitVolumeFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(77, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.EnergyPerUnitVolumeFormatter), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Id 119, three digits, KilowattHoursPerKilowatt in all three unit places.
      /// </summary>
      public static Units.NumericFormatter EnergyUsePerPower() {
         return new Units.NumericFormatter(119, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.EnergyUsePerPower), Units.Unit.KilowattHoursPerKilowatt, StandardFormat, 3, Units.Unit.KilowattHoursPerKilowatt, Units.Unit.KilowattHoursPerKilowatt);
      }
      public static Units.NumericFormatter EnergyUsePerPower(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(119, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.EnergyUsePerPower), Units.Unit.KilowattHoursPerKilowatt, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 15, two digits, cubic feet per second for US and cubic metres per second for SI.
      /// Flow_Small (86) keeps these units and digits, while Flow_Large (87) and Flow_Tolernce (17)
      /// keep the units with three digits.
      /// </summary>
      public static Units.NumericFormatter Flow() {
         return new Units.NumericFormatter(15, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow), Units.Unit.CubicFeetPerSecond, StandardFormat, 2, Units.Unit.CubicMetersPerSecond, Units.Unit.CubicFeetPerSecond);
      }
      /// <summary>
      /// Keeps id 15 and two digits. Flow(Units.Unit.GallonsPerMinute, Units.Unit.LitersPerMinute)
      /// yields the units Flow_Pressure() starts with, but under Flow's id and name.
      /// </summary>
      public static Units.NumericFormatter Flow(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(15, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Forwards PoundPerCubicFoot and KilogramPerCubicMeter to the overload below, which holds id
      /// 94 and two digits. Density uses slugs rather than pounds per cubic foot on its US side.
      /// </summary>
      public static Units.NumericFormatter FlowDensity() {
         return FlowDensity(Units.Unit.PoundPerCubicFoot, Units.Unit.KilogramPerCubicMeter);
      }

      /// <summary>
      /// Id 94, two digits, with the name looked up from StandardNumericFormatters.Flow_Density,
      /// which is spelled differently from this method.
      /// </summary>
      public static Units.NumericFormatter FlowDensity(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(94, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow_Density), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 55, three digits, feet/metres: one digit more than Depth_Large, which uses the same
      /// units.
      /// </summary>
      public static Units.NumericFormatter Flow_Depth() {
         return new Units.NumericFormatter(55, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow_Depth), Units.Unit.Feet, StandardFormat, 3, Units.Unit.Meters, Units.Unit.Feet);
      }
      /// <summary>
      /// Keeps id 55 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Flow_Depth(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(55, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow_Depth), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 16, two digits, gallons per minute for US and litres per minute for SI, where Flow uses
      /// cubic feet and cubic metres per second.
      /// </summary>
      public static Units.NumericFormatter Flow_Pressure() {
         return new Units.NumericFormatter(16, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow_Pressure), Units.Unit.GallonsPerMinute, StandardFormat, 2, Units.Unit.LitersPerMinute, Units.Unit.GallonsPerMinute);
      }
      /// <summary>
      /// Keeps id 16 and two digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter Flow_Pressure(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(16, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow_Pressure), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 86, two digits, cfs/cms: the same arguments as Flow() apart from id and name.
      /// </summary>
      public static Units.NumericFormatter Flow_Small() {
         return new Units.NumericFormatter(86, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow_Small), Units.Unit.CubicFeetPerSecond, StandardFormat, 2, Units.Unit.CubicMetersPerSecond, Units.Unit.CubicFeetPerSecond);
      }

      /// <summary>
      /// Keeps id 86 and two digits whatever units are passed.
      /// </summary>
      public static Units.NumericFormatter Flow_Small(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(86, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow_Small), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 87, three digits, cfs/cms: one digit more than Flow.
      /// </summary>
      public static Units.NumericFormatter Flow_Large() {
         return new Units.NumericFormatter(87, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow_Large), Units.Unit.CubicFeetPerSecond, StandardFormat, 3, Units.Unit.CubicMetersPerSecond, Units.Unit.CubicFeetPerSecond);
      }
      /// <summary>
      /// Keeps id 87 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Flow_Large(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(87, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow_Large), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 17, three digits, cfs/cms. The method is named Flow_Tolernce, while its name lookup
      /// uses StandardNumericFormatters.Flow_Tolerance, so a text search for one spelling will not
      /// find the other.
      /// </summary>
      public static Units.NumericFormatter Flow_Tolernce() {
         return new Units.NumericFormatter(17, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow_Tolerance), Units.Unit.CubicFeetPerSecond, StandardFormat, 3, Units.Unit.CubicMetersPerSecond, Units.Unit.CubicFeetPerSecond);
      }
      /// <summary>
      /// Keeps id 17 and three digits, with the name from StandardNumericFormatters.Flow_Tolerance.
      /// </summary>
      public static Units.NumericFormatter Flow_Tolernce(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(17, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow_Tolerance), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 82, three digits, pound-force for US and newtons for SI.
      /// </summary>
      public static Units.NumericFormatter Force() {
         return new Units.NumericFormatter(82, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Force), Units.Unit.PoundForce, StandardFormat, 3, Units.Unit.Newton, Units.Unit.PoundForce);
      }
      /// <summary>
      /// Keeps id 82 and three digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter Force(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(82, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Force), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 18, four digits, UnitlessPercent on both sides. Time_Synthetic (43) uses the same unit
      /// with three digits.
      /// </summary>
      public static Units.NumericFormatter Fraction() {
         return new Units.NumericFormatter(18, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Fraction), Units.Unit.UnitlessPercent, StandardFormat, 4, Units.Unit.UnitlessPercent, Units.Unit.UnitlessPercent);
      }
      /// <summary>
      /// Keeps id 18 and four digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Fraction(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(18, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Fraction), us, StandardFormat, 4, si, us);
      }

      /// <summary>
      /// Id 71, two digits, feet/metres, so head loss is given as a length here, while PressureLoss
      /// uses PSI and kilopascals.
      /// </summary>
      public static Units.NumericFormatter HeadlossFormatter() {
         return new Units.NumericFormatter(71, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HeadlossFormatter), Units.Unit.Feet, StandardFormat, 2, Units.Unit.Meters, Units.Unit.Feet);
      }
      /// <summary>
      /// Keeps id 71 and two digits. HeadlossFormatter(Units.Unit.PSI, Units.Unit.KiloPascals)
      /// gives PressureLoss's units, but with this preset's id and two digits.
      /// </summary>
      public static Units.NumericFormatter HeadlossFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(71, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HeadlossFormatter), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 69, three digits, PoundSquareFeet for US and KilogramSquareMeters for SI.
      /// </summary>
      public static Units.NumericFormatter Inertia() {
         return new Units.NumericFormatter(69, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Inertia), Units.Unit.PoundSquareFeet, StandardFormat, 3, Units.Unit.KilogramSquareMeters, Units.Unit.PoundSquareFeet);
      }
      /// <summary>
      /// Keeps id 69 and three digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter Inertia(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(69, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Inertia), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 19, four digits, InfiltrationRateInchesPerHour for US and
      /// InfiltrationRateMillimetersPerHour for SI. Intensity (20) uses these unit members with
      /// three digits, while RainfallIntensity uses the plain InchesPerHour and MilliMetersPerHour
      /// members.
      /// </summary>
      public static Units.NumericFormatter InfiltrationRate() {
         return new Units.NumericFormatter(19, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.InfiltrationRate), Units.Unit.InfiltrationRateInchesPerHour, StandardFormat, 4, Units.Unit.InfiltrationRateMillimetersPerHour, Units.Unit.InfiltrationRateInchesPerHour);
      }
      /// <summary>
      /// Keeps id 19 and four digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter InfiltrationRate(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(19, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.InfiltrationRate), us, StandardFormat, 4, si, us);
      }
      
      /// <summary>
      /// Id 93, four digits, InchesPerHourPerFeetToKexp for US and CentimeterPerHourPerMeterToKexp
      /// for SI.
      /// </summary>
      public static Units.NumericFormatter InfiltrationPerUnitDepthFormatter() {
         return new Units.NumericFormatter(93, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.InfiltrationPerUnitDepthFormatter), Units.Unit.InchesPerHourPerFeetToKexp, StandardFormat, 4, Units.Unit.CentimeterPerHourPerMeterToKexp, Units.Unit.InchesPerHourPerFeetToKexp);
      }
      /// <summary>
      /// Keeps id 93 and four digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter InfiltrationPerUnitDepthFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(93, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.InfiltrationPerUnitDepthFormatter), us, StandardFormat, 4, si, us);
      }

      /// <summary>
      /// Id 20, three digits, with the same infiltration-rate unit members as InfiltrationRate but
      /// one digit fewer.
      /// </summary>
      public static Units.NumericFormatter Intensity() {
         return new Units.NumericFormatter(20, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Intensity), Units.Unit.InfiltrationRateInchesPerHour, StandardFormat, 3, Units.Unit.InfiltrationRateMillimetersPerHour, Units.Unit.InfiltrationRateInchesPerHour);
      }
      /// <summary>
      /// Keeps id 20 and three digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter Intensity(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(20, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Intensity), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 21, ScientificFormat, three digits, square feet and square metres per second.
      /// Diffusivity uses the same units but gets its scientific code from a literal.
      /// </summary>
      public static Units.NumericFormatter KinematicViscosity() {
         return new Units.NumericFormatter(21, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.KinematicViscosity), Units.Unit.SquareFeetPerSecond, ScientificFormat, 3, Units.Unit.SquareMetersPerSecond, Units.Unit.SquareFeetPerSecond);
      }
      /// <summary>
      /// Keeps ScientificFormat, id 21 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter KinematicViscosity(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(21, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.KinematicViscosity), us, ScientificFormat, 3, si, us);
      }

      /// <summary>
      /// Id 22, two digits, feet/metres, one of the group sharing Coordinate's arguments apart from
      /// id and name.
      /// </summary>
      public static Units.NumericFormatter Length() {
         return new Units.NumericFormatter(22, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length), Units.Unit.Feet, StandardFormat, 2, Units.Unit.Meters, Units.Unit.Feet);
      }

      /// <summary>
      /// Keeps id 22 and two digits. Length(Units.Unit.Inches, Units.Unit.Centimeters) gives
      /// Length_Short's units with two digits instead of one.
      /// </summary>
      public static Units.NumericFormatter Length(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(22, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 23, one digit, inches for US but centimetres for SI, where Depth and Diameter pair
      /// inches with millimetres.
      /// </summary>
      public static Units.NumericFormatter Length_Short() {
         return new Units.NumericFormatter(23, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length_Short), Units.Unit.Inches, StandardFormat, 1, Units.Unit.Centimeters, Units.Unit.Inches);
      }
      /// <summary>
      /// Keeps id 23 and one digit, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter Length_Short(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(23, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length_Short), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 130, five digits, unitless. It has no two-argument overload, so its units can't be
      /// chosen here; the other three presets without one are RelativeFlowChangeFormatter, Score
      /// and Weight.
      /// </summary>
      public static Units.NumericFormatter MapCoordinate() {
         return new Units.NumericFormatter(130, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MapCoordinate), Units.Unit.UnitlessUnit, StandardFormat, 5, Units.Unit.UnitlessUnit, Units.Unit.UnitlessUnit);
      }

      /// <summary>
      /// Id 106, three digits, pounds for US and kilograms for SI.
      /// </summary>
      public static Units.NumericFormatter Mass() {
         return new Units.NumericFormatter(106, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Mass), Units.Unit.Pounds, StandardFormat, 3, Units.Unit.Kilograms, Units.Unit.Pounds);
      }
      /// <summary>
      /// Keeps id 106 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Mass(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(106, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Mass), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 54, three digits, pounds per acre for US and kilograms per hectare for SI.
      /// </summary>
      public static Units.NumericFormatter MassPerArea() {
         return new Units.NumericFormatter(54, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MassPerArea), Units.Unit.PoundsPerAcre, StandardFormat, 3, Units.Unit.KilogramsPerHectare, Units.Unit.PoundsPerAcre);
      }
      /// <summary>
      /// Keeps id 54 and three digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter MassPerArea(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(54, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MassPerArea), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Forwards PoundsPerFoot and KilogramsPerMeter; id 102 and one digit come from the overload
      /// below.
      /// </summary>
      public static Units.NumericFormatter MassPerLength() {
         return MassPerLength(Units.Unit.PoundsPerFoot, Units.Unit.KilogramsPerMeter);
      }

      /// <summary>
      /// Id 102, one digit; reached directly or through MassPerLength().
      /// </summary>
      public static Units.NumericFormatter MassPerLength(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(102, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MassPerLength), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 49, two digits, pounds per day for US and grams per day for SI.
      /// </summary>
      public static Units.NumericFormatter MassRate() {
         return new Units.NumericFormatter(49, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MassRate), Units.Unit.PoundsPerDay, StandardFormat, 2, Units.Unit.GramsPerDay, Units.Unit.PoundsPerDay);
      }
      /// <summary>
      /// Keeps id 49 and two digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter MassRate(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(49, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MassRate), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Forwards PoundsPerDay and KilogramsPerDay. The US side matches MassRate, and only the SI
      /// side moves from grams to kilograms per day; id 115 and two digits come from the overload
      /// below.
      /// </summary>
      public static Units.NumericFormatter MassRate_Large() {
         return MassRate_Large(Units.Unit.PoundsPerDay, Units.Unit.KilogramsPerDay); 
      }

      /// <summary>
      /// Id 115, two digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter MassRate_Large(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(115, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MassRate_Large), us, StandardFormat, 2, si, us);
      }
      /// <summary>
      /// Forwards PoundsPerKilowattHour and KilogramsPerKilowattHour to the overload below.
      /// </summary>
      public static Units.NumericFormatter MassPerEnergy()
      {
         return MassPerEnergy(Units.Unit.PoundsPerKilowattHour, Units.Unit.KilogramsPerKilowattHour);
      }

      /// <summary>
      /// Id 114, two digits, with the name looked up from
      /// StandardNumericFormatters.MassPerEnergyFormatter rather than a value spelled like this
      /// method.
      /// </summary>
      public static Units.NumericFormatter MassPerEnergy(Units.Unit us, Units.Unit si)
      {
         return new Units.NumericFormatter(114, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MassPerEnergyFormatter), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Forwards MolesPerLiter as both us and si.
      /// </summary>
      public static Units.NumericFormatter MolesPerVolume()
      {
         return MolesPerVolume(Units.Unit.MolesPerLiter, Units.Unit.MolesPerLiter);
      }
      /// <summary>
      /// Id 125, ScientificFormat, two digits. Ids 125 to 129 go to MolesPerVolume, MolesPerArea,
      /// NumbersPerVolume, NumbersPerArea and WallConcentration.
      /// </summary>
      public static Units.NumericFormatter MolesPerVolume(Units.Unit us, Units.Unit si)
      {
         return new Units.NumericFormatter(125, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MolesPerVolume), us, ScientificFormat, 2, si, us);
      }

      /// <summary>
      /// Forwards NumbersPerLiter as both us and si.
      /// </summary>
      public static Units.NumericFormatter NumbersPerVolume()
      {
         return NumbersPerVolume(Units.Unit.NumbersPerLiter, Units.Unit.NumbersPerLiter);
      }
      /// <summary>
      /// Id 127, StandardFormat, zero digits. The count-per-volume counterpart of MolesPerVolume
      /// uses the standard code with no digits instead of the scientific one.
      /// </summary>
      public static Units.NumericFormatter NumbersPerVolume(Units.Unit us, Units.Unit si)
      {
         return new Units.NumericFormatter(127, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumbersPerVolume), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Forwards MolesPerSquareMeter as both us and si.
      /// </summary>
      public static Units.NumericFormatter MolesPerArea()
      {
         return MolesPerArea(Units.Unit.MolesPerSquareMeter, Units.Unit.MolesPerSquareMeter);
      }
      /// <summary>
      /// Id 126, ScientificFormat, two digits, matching MolesPerVolume's format and digit count.
      /// </summary>
      public static Units.NumericFormatter MolesPerArea(Units.Unit us, Units.Unit si)
      {
         return new Units.NumericFormatter(126, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MolesPerArea), us, ScientificFormat, 2, si, us);
      }

      /// <summary>
      /// Forwards NumbersPerSquareMeter as both us and si.
      /// </summary>
      public static Units.NumericFormatter NumbersPerArea()
      {
         return NumbersPerArea(Units.Unit.NumbersPerSquareMeter, Units.Unit.NumbersPerSquareMeter);
      }
      /// <summary>
      /// Id 128, StandardFormat, zero digits, matching NumbersPerVolume.
      /// </summary>
      public static Units.NumericFormatter NumbersPerArea(Units.Unit us, Units.Unit si)
      {
         return new Units.NumericFormatter(128, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NumbersPerArea), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Forwards MilligramsPerSquareMeter as both us and si.
      /// </summary>
      public static Units.NumericFormatter WallConcentration()
      {
         return WallConcentration(Units.Unit.MilligramsPerSquareMeter, Units.Unit.MilligramsPerSquareMeter);
      }
      /// <summary>
      /// Id 129, ScientificFormat, two digits.
      /// </summary>
      public static Units.NumericFormatter WallConcentration(Units.Unit us, Units.Unit si)
      {
         return new Units.NumericFormatter(129, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WallConcentration), us, ScientificFormat, 2, si, us);
      }

      /// <summary>
      /// Id 24, zero digits, Units.Unit.None everywhere. Number (51) builds the same format, digits
      /// and units under its own id and name.
      /// </summary>
      public static Units.NumericFormatter None() {
         return new Units.NumericFormatter(24, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.None), Units.Unit.None, StandardFormat, 0, Units.Unit.None, Units.Unit.None);
      }

      /// <summary>
      /// Keeps id 24 and zero digits; a caller can attach real units while keeping this preset's id
      /// and name.
      /// </summary>
      public static Units.NumericFormatter None(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(24, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.None), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Id 51, zero digits, Units.Unit.None everywhere.
      /// </summary>
      public static Units.NumericFormatter Number() {
         return new Units.NumericFormatter(51, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number), Units.Unit.None, StandardFormat, 0, Units.Unit.None, Units.Unit.None);
      }
      /// <summary>
      /// Keeps id 51 and zero digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Number(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(51, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Id 25, one digit, PercentPercent on both sides.
      /// </summary>
      public static Units.NumericFormatter Percent() {
         return new Units.NumericFormatter(25, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent), Units.Unit.PercentPercent, StandardFormat, 1, Units.Unit.PercentPercent, Units.Unit.PercentPercent);
      }
      /// <summary>
      /// Keeps id 25 and one digit, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter Percent(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(25, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent), us, StandardFormat, 1, si, us);
      }
      
      /// <summary>
      /// Forwards PerMeter as both us and si, so the US side also starts in a metric unit.
      /// </summary>
      public static Units.NumericFormatter PerLength()
      {
         return PerLength(Units.Unit.PerMeter, Units.Unit.PerMeter);
      }
      /// <summary>
      /// Id 98, two digits; reached directly or through PerLength().
      /// </summary>
      public static Units.NumericFormatter PerLength(Units.Unit us, Units.Unit si)
      {
         return new Units.NumericFormatter(98, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PerLength), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Forwards PerPSI as us and PerBars as si.
      /// </summary>
      public static Units.NumericFormatter PerPressure()
      {
         return PerPressure(Units.Unit.PerPSI, Units.Unit.PerBars);
      }
      /// <summary>
      /// Id 96, five digits, the same precision given to Pressure_Atmospheric, Roughness_Absolute
      /// and MapCoordinate.
      /// </summary>
      public static Units.NumericFormatter PerPressure(Units.Unit us, Units.Unit si)
      {
         return new Units.NumericFormatter(96, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PerPressure), us, StandardFormat, 5, si, us);
      }

      /// <summary>
      /// Id 26, three digits, FootPerFoot/MeterPerMeter. Slope (36) builds the same format, digits
      /// and units under its own id and name.
      /// </summary>
      public static Units.NumericFormatter PipeSlope() {
         return new Units.NumericFormatter(26, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PipeSlope), Units.Unit.FootPerFoot, StandardFormat, 3, Units.Unit.MeterPerMeter, Units.Unit.FootPerFoot);
      }
      /// <summary>
      /// Keeps id 26 and three digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter PipeSlope(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(26, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PipeSlope), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 67, zero digits, Capita everywhere, with the name from
      /// StandardNumericFormatters.Population.
      /// </summary>
      public static Units.NumericFormatter Population() {
         return new Units.NumericFormatter(67, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Population), Units.Unit.Capita, StandardFormat, 0, Units.Unit.Capita, Units.Unit.Capita);
      }
      /// <summary>
      /// Keeps id 67 and zero digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Population(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(67, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Population), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Id 67, zero digits, Capita everywhere, with the name from
      /// StandardNumericFormatters.PopulationFormatter.
      /// </summary>
      public static Units.NumericFormatter PopulationFormatter() {
         return new Units.NumericFormatter(67, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PopulationFormatter), Units.Unit.Capita, StandardFormat, 0, Units.Unit.Capita, Units.Unit.Capita);
      }
      /// <summary>
      /// Keeps id 67, zero digits and the PopulationFormatter name, with us third and seventh and
      /// si sixth.
      /// </summary>
      public static Units.NumericFormatter PopulationFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(67, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PopulationFormatter), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Id 65, one digit, Kilowatts on both sides.
      /// </summary>
      public static Units.NumericFormatter PowerFormatter() {
         return new Units.NumericFormatter(65, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PowerFormatter), Units.Unit.Kilowatts, StandardFormat, 1, Units.Unit.Kilowatts, Units.Unit.Kilowatts);
      }
      /// <summary>
      /// Keeps id 65 and one digit; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter PowerFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(65, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PowerFormatter), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 28, zero digits, PSI for US and kilopascals for SI. PressureLoss (101) uses the same
      /// units with one digit.
      /// </summary>
      public static Units.NumericFormatter Pressure() {
         return new Units.NumericFormatter(28, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure), Units.Unit.PSI, StandardFormat, 0, Units.Unit.KiloPascals, Units.Unit.PSI);
      }
      /// <summary>
      /// Keeps id 28 and zero digits. Pressure(Units.Unit.PSI, Units.Unit.Bars) gives
      /// Pressure_Atmospheric's default units with zero digits instead of five.
      /// </summary>
      public static Units.NumericFormatter Pressure(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(28, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Forwards Pascals as both us and si, so the US side also starts in pascals.
      /// </summary>
      public static Units.NumericFormatter Pressure_Accuracy() {
         return Pressure_Accuracy(Units.Unit.Pascals, Units.Unit.Pascals);
      }
      /// <summary>
      /// Id 103, one digit; reached directly or through Pressure_Accuracy().
      /// </summary>
      public static Units.NumericFormatter Pressure_Accuracy(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(103, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure_Accuracy), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Forwards PSI as us and Bars as si.
      /// </summary>
      public static Units.NumericFormatter Pressure_Atmospheric() {
         return Pressure_Atmospheric(Units.Unit.PSI, Units.Unit.Bars);
      }
      /// <summary>
      /// Id 104, five digits: five more than Pressure's zero, with the same US unit.
      /// </summary>
      public static Units.NumericFormatter Pressure_Atmospheric(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(104, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure_Atmospheric), us, StandardFormat, 5, si, us);
      }

      /// <summary>
      /// Forwards PoundsPerSquareFoot and Pascals, the same pair Stress() uses.
      /// </summary>
      public static Units.NumericFormatter Pressure_Shear() {
         return Pressure_Shear(Units.Unit.PoundsPerSquareFoot, Units.Unit.Pascals);
      }
      /// <summary>
      /// Id 117, two digits, while Stress uses three for the same default units.
      /// </summary>
      public static Units.NumericFormatter Pressure_Shear(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(117, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure_Shear), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 76, two digits, feet/metres, one of the group sharing Coordinate's arguments apart from
      /// id and name.
      /// </summary>
      public static Units.NumericFormatter PressureHeadFormatter() {
         return new Units.NumericFormatter(76, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PressureHeadFormatter), Units.Unit.Feet, StandardFormat, 2, Units.Unit.Meters, Units.Unit.Feet);
      }
      /// <summary>
      /// Keeps id 76 and two digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter PressureHeadFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(76, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PressureHeadFormatter), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 101, one digit, PSI for US and kilopascals for SI.
      /// </summary>
      public static Units.NumericFormatter PressureLoss() {
         return new Units.NumericFormatter(101, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PressureLoss), Units.Unit.PSI, StandardFormat, 1, Units.Unit.KiloPascals, Units.Unit.PSI);
      }
      /// <summary>
      /// Keeps id 101 and one digit; the space before the parameter list has no effect.
      /// </summary>
      public static Units.NumericFormatter PressureLoss (Units.Unit us, Units.Unit si)
      {
         return new Units.NumericFormatter(101, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PressureLoss), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Forwards PascalsPerMeter as both us and si.
      /// </summary>
      public static Units.NumericFormatter PressureLossGradient() {
         return PressureLossGradient(Units.Unit.PascalsPerMeter, Units.Unit.PascalsPerMeter);
      }
      /// <summary>
      /// Id 113, two digits; reached directly or through PressureLossGradient().
      /// </summary>
      public static Units.NumericFormatter PressureLossGradient(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(113, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PressureLossGradient), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Forwards PSIPerFoot as us and PascalsPerMeter as si, so its default SI unit matches
      /// PressureLossGradient's.
      /// </summary>
      public static Units.NumericFormatter PressurePerLength() {
         return PressurePerLength(Units.Unit.PSIPerFoot, Units.Unit.PascalsPerMeter);
      }

      /// <summary>
      /// Id 97, zero digits, where PressureLossGradient uses two.
      /// </summary>
      public static Units.NumericFormatter PressurePerLength(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(97, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PressurePerLength), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Id 29, three digits, InchesPerHour/MilliMetersPerHour, the same members the storm-sewer
      /// IDF and intensity entries below pair.
      /// </summary>
      public static Units.NumericFormatter RainfallIntensity() {
         return new Units.NumericFormatter(29, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RainfallIntensity), Units.Unit.InchesPerHour, StandardFormat, 3, Units.Unit.MilliMetersPerHour, Units.Unit.InchesPerHour);
      }
      /// <summary>
      /// Keeps id 29 and three digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter RainfallIntensity(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(29, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RainfallIntensity), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 53, three digits, unitless, with the same format, digits and units as Coefficient.
      /// </summary>
      public static Units.NumericFormatter Ratio() {
         return new Units.NumericFormatter(53, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Ratio), Units.Unit.UnitlessUnit, StandardFormat, 3, Units.Unit.UnitlessUnit, Units.Unit.UnitlessUnit);
      }
      /// <summary>
      /// Keeps id 53 and three digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter Ratio(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(53, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Ratio), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 30, one digit, PerDay for US and PerSecond for SI, so the two sides use different time
      /// bases.
      /// </summary>
      public static Units.NumericFormatter ReactionRate() {
         return new Units.NumericFormatter(30, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ReactionRate), Units.Unit.PerDay, StandardFormat, 1, Units.Unit.PerSecond, Units.Unit.PerDay);
      }
      /// <summary>
      /// Keeps id 30 and one digit; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter ReactionRate(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(30, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ReactionRate), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 70, seven digits, unitless: the largest digit count among the presets above the
      /// storm-sewer region. It has no two-argument overload.
      /// </summary>
      public static Units.NumericFormatter RelativeFlowChangeFormatter() {
         return new Units.NumericFormatter(70, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RelativeFlowChangeFormatter), Units.Unit.UnitlessUnit, StandardFormat, 7, Units.Unit.UnitlessUnit, Units.Unit.UnitlessUnit);
      }

      /// <summary>
      /// Id 68, zero digits, RPM on both sides.
      /// </summary>
      public static Units.NumericFormatter RotationalFrequency() {
         return new Units.NumericFormatter(68, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RotationalFrequency), Units.Unit.RPM, StandardFormat, 0, Units.Unit.RPM, Units.Unit.RPM);
      }
      /// <summary>
      /// Keeps id 68 and zero digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter RotationalFrequency(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(68, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RotationalFrequency), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Id 31, five digits, feet for US but millimetres for SI. Among the roughness presets it is
      /// the only one whose SI unit is neither metres nor unitless.
      /// </summary>
      public static Units.NumericFormatter Roughness_Absolute() {
         return new Units.NumericFormatter(31, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Absolute), Units.Unit.Feet, StandardFormat, 5, Units.Unit.Millimeters, Units.Unit.Feet);
      }
      /// <summary>
      /// Keeps id 31 and five digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Roughness_Absolute(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(31, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Absolute), us, StandardFormat, 5, si, us);
      }

      /// <summary>
      /// Id 50, four digits, feet/metres.
      /// </summary>
      public static Units.NumericFormatter Roughness_DarcyWeisbach() {
         return new Units.NumericFormatter(50, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_DarcyWeisbach), Units.Unit.Feet, StandardFormat, 4, Units.Unit.Meters, Units.Unit.Feet);
      }
      /// <summary>
      /// Keeps id 50 and four digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter Roughness_DarcyWeisbach(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(50, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_DarcyWeisbach), us, StandardFormat, 4, si, us);
      }

      /// <summary>
      /// Id 32, one digit, unitless.
      /// </summary>
      public static Units.NumericFormatter Roughness_HazenWilliams() {
         return new Units.NumericFormatter(32, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_HazenWilliams), Units.Unit.UnitlessUnit, StandardFormat, 1, Units.Unit.UnitlessUnit, Units.Unit.UnitlessUnit);
      }
      /// <summary>
      /// Keeps id 32 and one digit; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Roughness_HazenWilliams(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(32, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_HazenWilliams), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 33, three digits, unitless.
      /// </summary>
      public static Units.NumericFormatter Roughness_Kutters() {
         return new Units.NumericFormatter(33, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Kutters), Units.Unit.UnitlessUnit, StandardFormat, 3, Units.Unit.UnitlessUnit, Units.Unit.UnitlessUnit);
      }
      /// <summary>
      /// Keeps id 33 and three digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter Roughness_Kutters(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(33, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Kutters), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 34, three digits, unitless: the same format, digits and units as Roughness_Kutters
      /// under its own id and name.
      /// </summary>
      public static Units.NumericFormatter Roughness_Mannings() {
         return new Units.NumericFormatter(34, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Mannings), Units.Unit.UnitlessUnit, StandardFormat, 3, Units.Unit.UnitlessUnit, Units.Unit.UnitlessUnit);
      }
      /// <summary>
      /// Keeps id 34 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Roughness_Mannings(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(34, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Mannings), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 124, two digits, unitless.
      /// </summary>
      public static Units.NumericFormatter SCADAValueFormatter() {
         return new Units.NumericFormatter(124, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SCADAValueFormatter), Units.Unit.UnitlessUnit, StandardFormat, 2, Units.Unit.UnitlessUnit, Units.Unit.UnitlessUnit);
      }
      /// <summary>
      /// Keeps id 124 and two digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter SCADAValueFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(124, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SCADAValueFormatter), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 90, three digits, FeetPerInch for US and MetersPerCm for SI.
      /// </summary>
      public static Units.NumericFormatter Scale() {
         return new Units.NumericFormatter(90, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Scale), Units.Unit.FeetPerInch, StandardFormat, 3, Units.Unit.MetersPerCm, Units.Unit.FeetPerInch);
      }
      /// <summary>
      /// Keeps id 90 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Scale(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(90, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Scale), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 110, zero digits, unitless, with the name from
      /// StandardNumericFormatters.ScoreFormatter. It has no two-argument overload.
      /// </summary>
      public static Units.NumericFormatter Score() {
         return new Units.NumericFormatter(110,NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ScoreFormatter),  Units.Unit.UnitlessUnit, StandardFormat, 0, Units.Unit.UnitlessUnit, Units.Unit.UnitlessUnit);
      }

      /// <summary>
      /// Id 35, three digits, HorizontalPerVertical on both sides, so unlike Slope and PipeSlope
      /// the unit does not change between the foot and metre forms.
      /// </summary>
      public static Units.NumericFormatter SideSlope() {
         return new Units.NumericFormatter(35, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SideSlope), Units.Unit.HorizontalPerVertical, StandardFormat, 3, Units.Unit.HorizontalPerVertical, Units.Unit.HorizontalPerVertical);
      }
      /// <summary>
      /// Keeps id 35 and three digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter SideSlope(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(35, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SideSlope), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 36, three digits, FootPerFoot/MeterPerMeter.
      /// </summary>
      public static Units.NumericFormatter Slope() {
         return new Units.NumericFormatter(36, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), Units.Unit.FootPerFoot, StandardFormat, 3, Units.Unit.MeterPerMeter, Units.Unit.FootPerFoot);
      }
      /// <summary>
      /// Keeps id 36 and three digits. Slope(Units.Unit.PercentPercent, Units.Unit.PercentPercent)
      /// keeps Slope's id but gives percent on both sides.
      /// </summary>
      public static Units.NumericFormatter Slope(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(36, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 109, three digits, InchesPerHourPerDegreeFahrenheit for US and
      /// MillimetersPerHourPerDegreeCelsius for SI.
      /// </summary>
      public static Units.NumericFormatter SnowMeltCoefficientFormatter() {
         return new Units.NumericFormatter(109, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SnowMeltCoefficientFormatter), Units.Unit.InchesPerHourPerDegreeFahrenheit, StandardFormat, 3, Units.Unit.MillimetersPerHourPerDegreeCelsius, Units.Unit.InchesPerHourPerDegreeFahrenheit);
      }

      /// <summary>
      /// Keeps id 109 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter SnowMeltCoefficientFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(109, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SnowMeltCoefficientFormatter), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 118, three digits, PercentPerSecondPerFtH2O for US and PercentPerSecondPerMeterH2O for
      /// SI.
      /// </summary>
      public static Units.NumericFormatter ValveOpenCloseRateCoefficientFormatter()
      {
         return new Units.NumericFormatter(118, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ValveOpenCloseRateCoefficientFormatter), Units.Unit.PercentPerSecondPerFtH2O, StandardFormat, 3, Units.Unit.PercentPerSecondPerMeterH2O, Units.Unit.PercentPerSecondPerFtH2O);
      }
      /// <summary>
      /// Keeps id 118 and three digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter ValveOpenCloseRateCoefficientFormatter(Units.Unit us, Units.Unit si)
      {
         return new Units.NumericFormatter(118, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ValveOpenCloseRateCoefficientFormatter), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 57, three digits, unitless.
      /// </summary>
      public static Units.NumericFormatter Specific_Gravity()
      {
         return new Units.NumericFormatter(57, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Specific_Gravity), Units.Unit.UnitlessUnit, StandardFormat, 3, Units.Unit.UnitlessUnit, Units.Unit.UnitlessUnit);
      }
      /// <summary>
      /// Keeps id 57 and three digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter Specific_Gravity(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(57, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Specific_Gravity), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 37, three digits, PoundsForcePerCubicFoot for US and KiloNewtonsPerCubicMeter for SI.
      /// </summary>
      public static Units.NumericFormatter SpecificWeight() {
         return new Units.NumericFormatter(37, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SpecificWeight), Units.Unit.PoundsForcePerCubicFoot, StandardFormat, 3, Units.Unit.KiloNewtonsPerCubicMeter, Units.Unit.PoundsForcePerCubicFoot);
      }
      /// <summary>
      /// Keeps id 37 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter SpecificWeight(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(37, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SpecificWeight), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 81, three digits, PoundPerInch for US and NewtonPerMillimeter for SI.
      /// </summary>
      public static Units.NumericFormatter SpringConstant() {
         return new Units.NumericFormatter(81, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SpringConstant), Units.Unit.PoundPerInch, StandardFormat, 3, Units.Unit.NewtonPerMillimeter, Units.Unit.PoundPerInch);
      }
      /// <summary>
      /// Keeps id 81 and three digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter SpringConstant(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(81, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SpringConstant), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Constructs a Units.StationFormatter and returns it through the NumericFormatter return
      /// type. It uses id 78, the format code "f" instead of StandardFormat, zero digits, and
      /// feet/metres.
      /// </summary>
      public static Units.NumericFormatter StationFormatter() {
         return new Units.StationFormatter(78, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StationFormatter), Units.Unit.Feet, "f", 0, Units.Unit.Meters, Units.Unit.Feet);
      }

      /// <summary>
      /// The two-argument counterpart of StationFormatter(), under the name StaticFormatter. It
      /// also builds a Units.StationFormatter with id 78, the StationFormatter name, "f" and zero
      /// digits, and takes only the units from the caller.
      /// </summary>
      public static Units.NumericFormatter StaticFormatter(Units.Unit us, Units.Unit si) {
         return new Units.StationFormatter(78, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StationFormatter), us, "f", 0, si, us);
      }

      /// <summary>
      /// Id 85, three digits, PoundsPerSquareFoot for US and Pascals for SI, with the name from
      /// StandardNumericFormatters.StressFormatter.
      /// </summary>
      public static Units.NumericFormatter Stress() {
         return new Units.NumericFormatter(85, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StressFormatter), Units.Unit.PoundsPerSquareFoot, StandardFormat, 3, Units.Unit.Pascals, Units.Unit.PoundsPerSquareFoot);
      }
      /// <summary>
      /// Keeps id 85 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Stress(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(85, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StressFormatter), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 59, three digits, feet per day for US and metres per day for SI.
      /// </summary>
      public static Units.NumericFormatter SurfaceReactionRateFormatter() {
         return new Units.NumericFormatter(59, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SurfaceReactionRateFormatter), Units.Unit.FeetPerDay, StandardFormat, 3, Units.Unit.MetersPerDay, Units.Unit.FeetPerDay);
      }
      /// <summary>
      /// Keeps id 59 and three digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter SurfaceReactionRateFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(59, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SurfaceReactionRateFormatter), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Forwards Kelvin as both us and si, so the US side also starts in kelvin.
      /// </summary>
      public static Units.NumericFormatter SutherlandsConstant() {
         return SutherlandsConstant(Units.Unit.Kelvin, Units.Unit.Kelvin);
      }
      /// <summary>
      /// Id 100, zero digits; reached directly or through SutherlandsConstant().
      /// </summary>
      public static Units.NumericFormatter SutherlandsConstant(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(100, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SutherlandsConstant), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Id 38, one digit, Fahrenheit for US and Celsius for SI.
      /// </summary>
      public static Units.NumericFormatter Temperature() {
         return new Units.NumericFormatter(38, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Temperature), Units.Unit.Fahrenheit, StandardFormat, 1, Units.Unit.Celsius, Units.Unit.Fahrenheit);
      }
      /// <summary>
      /// Keeps id 38 and one digit; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Temperature(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(38, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Temperature), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 39, three digits, Hours on both sides.
      /// </summary>
      public static Units.NumericFormatter Time_Extended() {
         return new Units.NumericFormatter(39, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended), Units.Unit.Hours, StandardFormat, 3, Units.Unit.Hours, Units.Unit.Hours);
      }
      /// <summary>
      /// Keeps id 39 and three digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter Time_Extended(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(39, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 40, three digits, Minutes on both sides.
      /// </summary>
      public static Units.NumericFormatter Time_Flow() {
         return new Units.NumericFormatter(40, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Flow), Units.Unit.Minutes, StandardFormat, 3, Units.Unit.Minutes, Units.Unit.Minutes);
      }
      /// <summary>
      /// Keeps id 40 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Time_Flow(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(40, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Flow), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 41, zero digits, Years on both sides.
      /// </summary>
      public static Units.NumericFormatter Time_Long() {
         return new Units.NumericFormatter(41, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Long), Units.Unit.Years, StandardFormat, 0, Units.Unit.Years, Units.Unit.Years);
      }
      /// <summary>
      /// Keeps id 41 and zero digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter Time_Long(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(41, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Long), us, StandardFormat, 0, si, us);
      }

      /// <summary>
      /// Id 42, one digit, Seconds on both sides.
      /// </summary>
      public static Units.NumericFormatter Time_Short() {
         return new Units.NumericFormatter(42, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Short), Units.Unit.Seconds, StandardFormat, 1, Units.Unit.Seconds, Units.Unit.Seconds);
      }

      /// <summary>
      /// Keeps id 42 and one digit; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Time_Short(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(42, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Short), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 79, six digits, Seconds: the same unit as Time_Short with five more digits.
      /// </summary>
      public static Units.NumericFormatter Time_Very_Short() {
         return new Units.NumericFormatter(79, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Very_Short), Units.Unit.Seconds, StandardFormat, 6, Units.Unit.Seconds, Units.Unit.Seconds);
      }
      /// <summary>
      /// Keeps id 79 and six digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter Time_Very_Short(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(79, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Very_Short), us, StandardFormat, 6, si, us);
      }

      /// <summary>
      /// Id 88, one digit, with Hours as the third argument and Days as the sixth and seventh.
      /// </summary>
      public static Units.NumericFormatter Time_Medium() {
         return new Units.NumericFormatter(88, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Medium), Units.Unit.Hours, StandardFormat, 1, Units.Unit.Days, Units.Unit.Days);
      }

      /// <summary>
      /// Keeps id 88 and one digit, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter Time_Medium(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(88, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Medium), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 43, three digits, UnitlessPercent on both sides.
      /// </summary>
      public static Units.NumericFormatter Time_Synthetic() {
         return new Units.NumericFormatter(43, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Synthetic), Units.Unit.UnitlessPercent, StandardFormat, 3, Units.Unit.UnitlessPercent, Units.Unit.UnitlessPercent);
      }
      /// <summary>
      /// Keeps id 43 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Time_Synthetic(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(43, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Synthetic), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 80, three digits, with NewtonMeters as the third and sixth arguments and PoundFeet as
      /// the seventh.
      /// </summary>
      public static Units.NumericFormatter Torque() {
         return new Units.NumericFormatter(80, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Torque), Units.Unit.NewtonMeters, StandardFormat, 3, Units.Unit.NewtonMeters, Units.Unit.PoundFeet);
      }
      public static Units.NumericFormatter Torque(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(80, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Torque), si, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 44, three digits, gallons per day for US and litres per day for SI.
      /// </summary>
      public static Units.NumericFormatter UnitLoad() {
         return new Units.NumericFormatter(44, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitLoad), Units.Unit.GallonsPerDay, StandardFormat, 3, Units.Unit.LitersPerDay, Units.Unit.GallonsPerDay);
      }
      /// <summary>
      /// Keeps id 44 and three digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter UnitLoad(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(44, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitLoad), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 121, three digits, DrainCoeffInchesPerHour for US and DrainCoeffMMPerHour for SI.
      /// </summary>
      public static Units.NumericFormatter UnderdrainCoefficientFormatter() {
         return new Units.NumericFormatter(121, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnderdrainCoefficientFormatter), Units.Unit.DrainCoeffInchesPerHour, StandardFormat, 3, Units.Unit.DrainCoeffMMPerHour, Units.Unit.DrainCoeffInchesPerHour);
      }
      /// <summary>
      /// Keeps id 121 and three digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter UnderdrainCoefficientFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(121, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnderdrainCoefficientFormatter), us, StandardFormat, 3, si, us);
      }

      /// <summary>
      /// Id 45, two digits, VelocityFeetPerSecond for US and VelocityMetersPerSecond for SI.
      /// </summary>
      public static Units.NumericFormatter Velocity() {
         return new Units.NumericFormatter(45, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity), Units.Unit.VelocityFeetPerSecond, StandardFormat, 2, Units.Unit.VelocityMetersPerSecond, Units.Unit.VelocityFeetPerSecond);
      }
      /// <summary>
      /// Keeps id 45 and two digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter Velocity(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(45, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 46, one digit, gallons for US and litres for SI, with the name from
      /// StandardNumericFormatters.VolumeUnit.
      /// </summary>
      public static Units.NumericFormatter Volume() {
         return new Units.NumericFormatter(46, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit), Units.Unit.Gallons, StandardFormat, 1, Units.Unit.Liters, Units.Unit.Gallons);
      }
      /// <summary>
      /// Keeps id 46 and one digit; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Volume(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(46, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit), us, StandardFormat, 1, si, us);
      }

      /// <summary>
      /// Id 58, two digits, with Gallons third, MillionLiters sixth and MillionGallons seventh.
      /// LargeVolumeFormatter (72) passes the same three units and digits.
      /// </summary>
      public static Units.NumericFormatter TankVolume() {
         return new Units.NumericFormatter(58, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TankVolume), Units.Unit.Gallons, StandardFormat, 2, Units.Unit.MillionLiters, Units.Unit.MillionGallons);
      }
      /// <summary>
      /// Keeps id 58 and two digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter TankVolume(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(58, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TankVolume), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 72, two digits, with Gallons third, MillionLiters sixth and MillionGallons seventh.
      /// </summary>
      public static Units.NumericFormatter LargeVolumeFormatter() {
         return new Units.NumericFormatter(72, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LargeVolumeFormatter), Units.Unit.Gallons, StandardFormat, 2, Units.Unit.MillionLiters, Units.Unit.MillionGallons);
      }
      /// <summary>
      /// Keeps id 72 and two digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter LargeVolumeFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(72, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LargeVolumeFormatter), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 91, two digits, CubicFeetPerFoot for US and CubicMetersPerMeter for SI, with the name
      /// from StandardNumericFormatters.VolumePerLength.
      /// </summary>
      public static Units.NumericFormatter VolumePerLengthFormatter() {
         return new Units.NumericFormatter(91, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumePerLength), Units.Unit.CubicFeetPerFoot, StandardFormat, 2, Units.Unit.CubicMetersPerMeter, Units.Unit.CubicFeetPerFoot);
      }
      /// <summary>
      /// Keeps id 91 and two digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter VolumePerLengthFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(91, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumePerLength), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 111, three digits, unitless, with the name from
      /// StandardNumericFormatters.WeightFormatter. It has no two-argument overload.
      /// </summary>
      public static Units.NumericFormatter Weight() {
         return new Units.NumericFormatter(111, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WeightFormatter), Units.Unit.UnitlessUnit, StandardFormat, 3, Units.Unit.UnitlessUnit, Units.Unit.UnitlessUnit);
      }

      /// <summary>
      /// Id 47, two digits, WeirCoefficientUs for US and WeirCoefficientSi for SI.
      /// </summary>
      public static Units.NumericFormatter WeirCoefficient() {
         return new Units.NumericFormatter(47, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WeirCoefficient), Units.Unit.WeirCoefficientUs, StandardFormat, 2, Units.Unit.WeirCoefficientSi, Units.Unit.WeirCoefficientUs);
      }
      /// <summary>
      /// Keeps id 47 and two digits, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter WeirCoefficient(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(47, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WeirCoefficient), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 108, two digits, WeirCoefficientParameterizedUS for US and
      /// WeirCoefficientParameterizedSI for SI.
      /// </summary>
      public static Units.NumericFormatter WeirCoefficientParameterizedFormatter() {
         return new Units.NumericFormatter(108, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WeirCoefficientParameterizedFormatter), Units.Unit.WeirCoefficientParameterizedUS, StandardFormat, 2, Units.Unit.WeirCoefficientParameterizedSI, Units.Unit.WeirCoefficientParameterizedUS);
      }
      /// <summary>
      /// Keeps id 108 and two digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter WeirCoefficientParameterizedFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(108, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WeirCoefficientParameterizedFormatter), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 89, two digits, SideWeirCoefficientUs for US and SideWeirCoefficientSi for SI.
      /// </summary>
      public static Units.NumericFormatter WeirCoefficientSide() {
         return new Units.NumericFormatter(89, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WeirCoefficientSide), Units.Unit.SideWeirCoefficientUs, StandardFormat, 2, Units.Unit.SideWeirCoefficientSi, Units.Unit.SideWeirCoefficientUs);
      }
      /// <summary>
      /// Keeps id 89 and two digits whatever pair is passed.
      /// </summary>
      public static Units.NumericFormatter WeirCoefficientSide(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(89, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WeirCoefficientSide), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 48, two digits, feet/metres, one of the group sharing Coordinate's arguments apart from
      /// id and name.
      /// </summary>
      public static Units.NumericFormatter Width() {
         return new Units.NumericFormatter(48, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width), Units.Unit.Feet, StandardFormat, 2, Units.Unit.Meters, Units.Unit.Feet);
      }
      /// <summary>
      /// Keeps id 48 and two digits; only the units come from the caller.
      /// </summary>
      public static Units.NumericFormatter Width(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(48, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width), us, StandardFormat, 2, si, us);
      }

      /// <summary>
      /// Id 66, one digit, MilliGramsPerSquareFeetPerDay for US and MilliGramsPerSquareMeterPerDay
      /// for SI.
      /// </summary>
      public static Units.NumericFormatter ZeroOrderSurfaceReactionRateFormatter() {
         return new Units.NumericFormatter(66, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ZeroOrderSurfaceReactionRateFormatter), Units.Unit.MilliGramsPerSquareFeetPerDay, StandardFormat, 1, Units.Unit.MilliGramsPerSquareMeterPerDay, Units.Unit.MilliGramsPerSquareFeetPerDay);
      }
      /// <summary>
      /// Keeps id 66 and one digit, with us third and seventh and si sixth.
      /// </summary>
      public static Units.NumericFormatter ZeroOrderSurfaceReactionRateFormatter(Units.Unit us, Units.Unit si) {
         return new Units.NumericFormatter(66, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ZeroOrderSurfaceReactionRateFormatter), us, StandardFormat, 1, si, us);
      }
      #endregion

      #region Storm-sewer formatters

      /// <summary>
      /// The formatters the storm-sewer application layer (202) names for storm events, IDF and rainfall tables
      /// and conduit shapes: rainfall depths in inches or millimetres, intensities in inches or millimetres per
      /// hour, durations and times in the units their callers set, return periods in whole years.
      /// </summary>
      public static System.Collections.IList StormSewerFormatters() {
         // Builds a new fixed-size array on every call and returns it as IList. Indexing,
         // assignment and enumeration work, but Add, Insert and Remove throw
         // NotSupportedException, so a caller must copy the list before growing it. Entries keep
         // the order written. Every entry except the DateTime one goes through StormSewer, so its
         // id is the enum value cast to int. The DateTime entry calls the DateTimeFormatter
         // constructor directly, with "f" third, two digits, Hours for both units and a null last
         // argument.
         return new Units.NumericFormatter[] {
            StormSewer(StandardNumericFormatters.AlternativeTime, Units.Unit.Years, 0, Units.Unit.Years),
            StormSewer(StandardNumericFormatters.Ang0, Units.Unit.AngleDegrees, 0, Units.Unit.AngleDegrees),
            StormSewer(StandardNumericFormatters.ConvertingMinutes, Units.Unit.Minutes, 2, Units.Unit.Minutes),
            StormSewer(StandardNumericFormatters.CumulativeRainfall, Units.Unit.Inches, 2, Units.Unit.Millimeters),
            // The time of a time step (the GVF-pressure summary's time column: 146's TimeStepElementListManager), in hours as
            // the storm product's extended period formatter gives it.
            new Units.DateTimeFormatter((int)StandardNumericFormatters.DateTime, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DateTime), "f", 2, Units.Unit.Hours, Units.Unit.Hours, null),
            StormSewer(StandardNumericFormatters.DIMENSIONLESS, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Decimal6DigitsPrecision, Units.Unit.UnitlessUnit, 6, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.DimensionlessTime, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Duration, Units.Unit.Minutes, 1, Units.Unit.Minutes),
            // The scenario wizard's calculation options (204's ScenarioWizardEditorModel): its time steps and minimum time
            // interval, its simulation duration multiplier and its inlet transition depth.
            StormSewer(StandardNumericFormatters.DurationFull, Units.Unit.Minutes, 2, Units.Unit.Minutes),
            StormSewer(StandardNumericFormatters.DecimalDynamicPrecision1thousends, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.DecimalDynamicPrecision3, Units.Unit.Feet, 3, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.ELAPSED_TIME, Units.Unit.Hours, 3, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.Feet, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.Flow3DecimalPlaces, Units.Unit.CubicFeetPerSecond, 3, Units.Unit.CubicMetersPerSecond),
            StormSewer(StandardNumericFormatters.Frequency, Units.Unit.Years, 0, Units.Unit.Years),
            StormSewer(StandardNumericFormatters.General_4Significant_DefaultUnit, Units.Unit.UnitlessUnit, 4, Units.Unit.UnitlessUnit, "g"),
            StormSewer(StandardNumericFormatters.HydraulicsDecimal, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Hydrological_ElapsedTime, Units.Unit.Hours, 3, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.HyetographDepth, Units.Unit.Inches, 3, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.IDF, Units.Unit.InchesPerHour, 3, Units.Unit.MilliMetersPerHour),
            StormSewer(StandardNumericFormatters.IDFDurationData, Units.Unit.Minutes, 1, Units.Unit.Minutes),
            StormSewer(StandardNumericFormatters.IDFReturnEvent, Units.Unit.Years, 0, Units.Unit.Years),
            StormSewer(StandardNumericFormatters.IDFTime, Units.Unit.Minutes, 1, Units.Unit.Minutes),
            StormSewer(StandardNumericFormatters.InMm, Units.Unit.Inches, 2, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.Inches, Units.Unit.Inches, 2, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.IncrementalDepth, Units.Unit.Inches, 3, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.Minutes, Units.Unit.Minutes, 1, Units.Unit.Minutes),
            StormSewer(StandardNumericFormatters.NumericDecimal1, Units.Unit.UnitlessUnit, 1, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.OutPercent, Units.Unit.PercentPercent, 1, Units.Unit.PercentPercent),
            StormSewer(StandardNumericFormatters.RainDepth, Units.Unit.Inches, 2, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.RainfallDuration, Units.Unit.Hours, 2, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.RainfallInHoursDividedByFeetSquared, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.RainfallTableTimeFormatter, Units.Unit.Hours, 3, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.ReturnEvent, Units.Unit.Years, 0, Units.Unit.Years),
            StormSewer(StandardNumericFormatters.ReturnPeriodNumericFormatter, Units.Unit.Years, 0, Units.Unit.Years),
            StormSewer(StandardNumericFormatters.ReturnTime, Units.Unit.Years, 0, Units.Unit.Years),
            StormSewer(StandardNumericFormatters.StormReturnPeriod, Units.Unit.Years, 0, Units.Unit.Years),
            StormSewer(StandardNumericFormatters.Scalar, Units.Unit.UnitlessUnit, 2, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.ShortMediumCoefficient, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.ShortMediumDepth, Units.Unit.Inches, 3, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.ShortMediumElapsedTime, Units.Unit.Hours, 3, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.ShortMediumYearFrequency, Units.Unit.Years, 0, Units.Unit.Years),
            StormSewer(StandardNumericFormatters.SimpleSeconds, Units.Unit.Seconds, 0, Units.Unit.Seconds),
            StormSewer(StandardNumericFormatters.SimpleTime, Units.Unit.Seconds, 0, Units.Unit.Seconds),
            StormSewer(StandardNumericFormatters.SixSignificantDigits, Units.Unit.UnitlessUnit, 6, Units.Unit.UnitlessUnit, "g"),
            StormSewer(StandardNumericFormatters.StormEventDepthFormatter, Units.Unit.Inches, 3, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.StormEventDuration, Units.Unit.Hours, 2, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.StormEventDurationSecondsWithZeros, Units.Unit.Seconds, 0, Units.Unit.Seconds),
            StormSewer(StandardNumericFormatters.StormEventIntensity, Units.Unit.InchesPerHour, 3, Units.Unit.MilliMetersPerHour),
            StormSewer(StandardNumericFormatters.StormEventIntensityFormatter, Units.Unit.InchesPerHour, 3, Units.Unit.MilliMetersPerHour),
            StormSewer(StandardNumericFormatters.StormIntensity, Units.Unit.InchesPerHour, 3, Units.Unit.MilliMetersPerHour),
            StormSewer(StandardNumericFormatters.StormTime1Decimal, Units.Unit.Minutes, 1, Units.Unit.Minutes),
            StormSewer(StandardNumericFormatters.Submergence, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.TimeInHoursMinutesSeconds, Units.Unit.Hours, 3, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.TimeInSeconds, Units.Unit.Seconds, 0, Units.Unit.Seconds),
            StormSewer(StandardNumericFormatters.Time_SecondDecimals, Units.Unit.Seconds, 2, Units.Unit.Seconds),
            StormSewer(StandardNumericFormatters.Time, Units.Unit.Minutes, 1, Units.Unit.Minutes),
            StormSewer(StandardNumericFormatters.xDiameterDefault, Units.Unit.InchesPerHour, 3, Units.Unit.MilliMetersPerHour),
            StormSewer(StandardNumericFormatters.xShortDefault, Units.Unit.Hours, 3, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.xVelocityDefault, Units.Unit.Inches, 3, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.Decimals2, Units.Unit.UnitlessUnit, 2, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.DecimalNumber2, Units.Unit.VelocityMilePerHour, 2, Units.Unit.VelocityKilometersPerHour),
            StormSewer(StandardNumericFormatters.DecimalNumber4, Units.Unit.InfiltrationRateInchesPerDay, 4, Units.Unit.InfiltrationRateMillimetersPerDay),
            StormSewer(StandardNumericFormatters.Resolution, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.FlowthroughDepth, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.Length103, Units.Unit.Feet, 3, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.SlopeArcTangent, Units.Unit.FootPerFoot, 3, Units.Unit.MeterPerMeter),
            StormSewer(StandardNumericFormatters.ThreeDecimal, Units.Unit.Feet, 3, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.TwoDecimalPlaceNumber, Units.Unit.PercentPercent, 2, Units.Unit.PercentPercent),
            StormSewer(StandardNumericFormatters.TimeHRMin, Units.Unit.Hours, 3, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.HydrographTime, Units.Unit.Hours, 3, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.FlowFineNoSep, Units.Unit.CubicFeetPerSecond, 3, Units.Unit.CubicMetersPerSecond),
            StormSewer(StandardNumericFormatters.Decimal_3_FullPrecision, Units.Unit.Feet, 3, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.IntermediateCalculation, Units.Unit.UnitlessUnit, 6, Units.Unit.UnitlessUnit, "g"),
            StormSewer(StandardNumericFormatters.DistanceFineNoSep, Units.Unit.Feet, 3, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.Raw, Units.Unit.PercentPercent, 2, Units.Unit.PercentPercent, "g"),
            StormSewer(StandardNumericFormatters.RawThreeDecimals, Units.Unit.Minutes, 3, Units.Unit.Minutes),
            StormSewer(StandardNumericFormatters.TriangleHeight, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.BottomRadius, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.PowerPipeExponent, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Area1dp, Units.Unit.SquareFeet, 1, Units.Unit.SquareMeters),
            StormSewer(StandardNumericFormatters.AreaAcresCalculation, Units.Unit.Acres, 3, Units.Unit.Hectares),
            StormSewer(StandardNumericFormatters.BaseNumericFormatter, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.BasicLength, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.BoundaryElevationValueToPlot, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.BoundaryFlowValueToPlot, Units.Unit.CubicFeetPerSecond, 2, Units.Unit.CubicMetersPerSecond),
            StormSewer(StandardNumericFormatters.CoefficientI, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.ConduitFlowProfile, Units.Unit.CubicFeetPerSecond, 2, Units.Unit.CubicMetersPerSecond),
            StormSewer(StandardNumericFormatters.ConduitShapeRadius, Units.Unit.Inches, 1, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.ConduitShapeSpan, Units.Unit.Inches, 1, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.ConduitSpan, Units.Unit.Inches, 1, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.CountMax0, Units.Unit.UnitlessUnit, 0, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.CrossSectionArea, Units.Unit.SquareFeet, 2, Units.Unit.SquareMeters),
            StormSewer(StandardNumericFormatters.Decimal0, Units.Unit.UnitlessUnit, 0, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Decimals0, Units.Unit.UnitlessUnit, 0, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.DecimalsAccuracy, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.DecimalsSmartAccuracy, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.DefaultLengthExtraSmall, Units.Unit.Inches, 2, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.DefaultLengthSmall, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.DiameterSize, Units.Unit.Inches, 1, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.DimensionProfile, Units.Unit.Inches, 1, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.Dimensionless, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.DimensionlessLowPrecision, Units.Unit.UnitlessUnit, 2, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.DischargeOrFlow, Units.Unit.CubicFeetPerSecond, 3, Units.Unit.CubicMetersPerSecond),
            StormSewer(StandardNumericFormatters.Distance, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.Double3Dot3, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Duration3Format, Units.Unit.Hours, 3, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.ElevationDepth, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.ElevationRelative, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.FixedSeven, Units.Unit.UnitlessUnit, 7, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.FixedSix, Units.Unit.UnitlessUnit, 6, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.FixedTen, Units.Unit.UnitlessUnit, 10, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.FixedThreeDigitsZeroOff, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Flow1Format, Units.Unit.CubicFeetPerSecond, 1, Units.Unit.CubicMetersPerSecond),
            StormSewer(StandardNumericFormatters.FlowNonLengthBased, Units.Unit.CubicFeetPerSecond, 3, Units.Unit.CubicMetersPerSecond),
            StormSewer(StandardNumericFormatters.FlowNumericFormatter, Units.Unit.CubicFeetPerSecond, 2, Units.Unit.CubicMetersPerSecond),
            StormSewer(StandardNumericFormatters.FootDecimal2, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.FractionLabel, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.FullArea, Units.Unit.SquareFeet, 2, Units.Unit.SquareMeters),
            StormSewer(StandardNumericFormatters.General_WithPrecision, Units.Unit.UnitlessUnit, 2, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Genericunit, Units.Unit.UnitlessUnit, 2, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.GradeNumericFormatter, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.HorizontalDistance, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.HorizontalLength, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.IncrementalAreaNumericFormatter, Units.Unit.Acres, 3, Units.Unit.Hectares),
            StormSewer(StandardNumericFormatters.IrregularStationValue, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.Length3dp, Units.Unit.Feet, 3, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.LengthFourDigits, Units.Unit.Feet, 4, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.LengthInches, Units.Unit.Inches, 2, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.LengthLargeUnit, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.LengthThreeFractionDigitsZerosOff, Units.Unit.Feet, 3, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.LineElevationProfile, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.LineLongProfile, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.LinePercentageSlopeProfile, Units.Unit.PercentPercent, 2, Units.Unit.PercentPercent),
            StormSewer(StandardNumericFormatters.LinearDistance, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.NinetyTwoDecimalPlaces, Units.Unit.UnitlessUnit, 2, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.NoDecimalPlaces, Units.Unit.UnitlessUnit, 0, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.NoDecimals, Units.Unit.UnitlessUnit, 0, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Partial, Units.Unit.UnitlessUnit, 2, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.PassFail_DoublePrecision, Units.Unit.UnitlessUnit, 2, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.PlatStationNumericFormatter, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.PondDepthVolumeCurvePerLengthVolumePerLength, Units.Unit.CubicFeetPerFoot, 2, Units.Unit.CubicMetersPerMeter),
            StormSewer(StandardNumericFormatters.PondHeightRatio, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Q, Units.Unit.CubicFeetPerSecond, 2, Units.Unit.CubicMetersPerSecond),
            StormSewer(StandardNumericFormatters.RoadSlopeBase, Units.Unit.FootPerFoot, 3, Units.Unit.MeterPerMeter),
            StormSewer(StandardNumericFormatters.RoughnessDepthCurveDepth, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.RoughnessHeightUnits, Units.Unit.Feet, 5, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.SixSigFigures, Units.Unit.UnitlessUnit, 6, Units.Unit.UnitlessUnit, "g"),
            StormSewer(StandardNumericFormatters.Slope2, Units.Unit.FootPerFoot, 2, Units.Unit.MeterPerMeter),
            StormSewer(StandardNumericFormatters.SlopeAsPercent, Units.Unit.PercentPercent, 2, Units.Unit.PercentPercent),
            StormSewer(StandardNumericFormatters.SmallDistance, Units.Unit.Feet, 3, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.Stage, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.StageAndElevation, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.TextFourSigDigRaw, Units.Unit.UnitlessUnit, 4, Units.Unit.UnitlessUnit, "g"),
            StormSewer(StandardNumericFormatters.TextThreeSigDigNudgeRaw, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit, "g"),
            StormSewer(StandardNumericFormatters.Thickness, Units.Unit.Inches, 2, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.TimeHMS, Units.Unit.Hours, 3, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.TimeInSecondsAs3dp, Units.Unit.Seconds, 3, Units.Unit.Seconds),
            StormSewer(StandardNumericFormatters.TimeInSecondsAs4dp, Units.Unit.Seconds, 4, Units.Unit.Seconds),
            StormSewer(StandardNumericFormatters.TimeLarge, Units.Unit.Hours, 2, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.TimeMinutes5f, Units.Unit.Minutes, 5, Units.Unit.Minutes),
            StormSewer(StandardNumericFormatters.TimeNumericFormatter, Units.Unit.Hours, 3, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.TwoDecimalPlaces, Units.Unit.UnitlessUnit, 2, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.TwoDecimals, Units.Unit.UnitlessUnit, 2, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Unclassified, Units.Unit.UnitlessUnit, 2, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.UnitPreferenceFormatter, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.ValuelessNumber, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.VelocityHead, Units.Unit.Feet, 3, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.VelocityPreferenceFormatter, Units.Unit.InchesPerHour, 3, Units.Unit.MilliMetersPerHour),
            StormSewer(StandardNumericFormatters.VerticalDistance, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.Volume3dp, Units.Unit.CubicFeet, 3, Units.Unit.CubicMeters),
            StormSewer(StandardNumericFormatters.VolumeDecimalsSmartAccuracy, Units.Unit.CubicFeet, 3, Units.Unit.CubicMeters),
            StormSewer(StandardNumericFormatters.WaterLevel, Units.Unit.Feet, 2, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.WeirHeadLossCoefficient, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Whole, Units.Unit.UnitlessUnit, 0, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.WholeFlowAdaptiveDecimalPlaces, Units.Unit.CubicFeetPerSecond, 0, Units.Unit.CubicMetersPerSecond),
            StormSewer(StandardNumericFormatters.WholeNumber, Units.Unit.UnitlessUnit, 0, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.X2500, Units.Unit.UnitlessUnit, 0, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.ContinuityErrorNumericFormatter, Units.Unit.PercentPercent, 3, Units.Unit.PercentPercent),
            StormSewer(StandardNumericFormatters.DensityNumericFormatter, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.HighPrecisionTotalDepthNumericFormatter, Units.Unit.Inches, 4, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.HighPrecisionVolumeNumericFormatter, Units.Unit.CubicFeet, 4, Units.Unit.CubicMeters),
            StormSewer(StandardNumericFormatters.NetworkTimeStepNumericFormatter, Units.Unit.Seconds, 2, Units.Unit.Seconds),
            StormSewer(StandardNumericFormatters.PreciseDepthNumericFormatter, Units.Unit.Feet, 4, Units.Unit.Meters),
            StormSewer(StandardNumericFormatters.RateOfFlowNumericFormatter, Units.Unit.CubicFeetPerSecond, 4, Units.Unit.CubicMetersPerSecond),
            // The snow pack window's rows and fractions (204's SnowPackElementTableEditorModel and SnowPackElementEditorModel:
            // snow and free water depths, the free water fraction), the SWMM RTK unit hydrographs' depths, and the climatology window's evaporation rates, latitude and
            // longitude correction, monthly adjustments and constant rainfall adjustment (204's climatology editor models).
            StormSewer(StandardNumericFormatters.DimensionFormatter, Units.Unit.Inches, 2, Units.Unit.Millimeters),
            StormSewer(StandardNumericFormatters.GeneralNumbers, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Decimal, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.EvaporationInches, Units.Unit.InchesPerDay, 3, Units.Unit.MilliMetersPerDay),
            StormSewer(StandardNumericFormatters.MultipleDigitsAfterDecimal, Units.Unit.UnitlessUnit, 4, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.Percentage, Units.Unit.UnitlessUnit, 2, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.ClimaticAdjustmentConstant, Units.Unit.PercentPercent, 2, Units.Unit.PercentPercent),
            // The RTK tables' R and K and their T in hours (204's RealTimeKinematicElementEditorModel), the SWMM RTK unit
            // hydrographs' monthly override R, K and T and default T in hours and depths in feet (204's override and default
            // table editor models).
            StormSewer(StandardNumericFormatters.RainfallHyetographIntensityNodeEditor, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.DurationHours, Units.Unit.Hours, 2, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.RainfallFormatter, Units.Unit.UnitlessUnit, 3, Units.Unit.UnitlessUnit),
            StormSewer(StandardNumericFormatters.PositiveShortValueFormatter, Units.Unit.Hours, 2, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.ExtraExtendedDecimal, Units.Unit.Hours, 4, Units.Unit.Hours),
            StormSewer(StandardNumericFormatters.ExtendedDecimal, Units.Unit.Feet, 3, Units.Unit.Meters),
         };
      }

      /// <summary>
      /// One storm-sewer formatter: its id is its StandardNumericFormatters value; us is also its default unit,
      /// and the format is StandardFormat unless another is given.
      /// </summary>
      private static Units.NumericFormatter StormSewer(StandardNumericFormatters name, Units.Unit us, int digits, Units.Unit si, string format = null) {
         // Trace: StormSewer(StandardNumericFormatters.Feet, Units.Unit.Feet, 2,
         // Units.Unit.Meters) builds NumericFormatter((int)StandardNumericFormatters.Feet, the
         // looked-up name, Feet, StandardFormat, 2, Meters, Feet). Only a null format falls back
         // to StandardFormat through ??, so any other string, including an empty one, is passed on
         // unchanged. Entries that pass "g", such as SixSignificantDigits with six digits, keep
         // that code.
         return new Units.NumericFormatter((int)name, NumericFormatterLibrary.GetNumericFormatterName(name), us, format ?? StandardFormat, digits, si, us);
      }
      #endregion
   }
}
