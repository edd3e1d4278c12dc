/*
 * Keeps one shared table of measurement dimensions, unit systems and units, each reached through
 * an enum whose member value is the entry's array position. The first read of Current runs the
 * private constructor, which fills the dimension array, then the unit-system array, then the unit
 * array, because every unit entry fetches its Dimension and UnitSystem while it is being built.
 * Callers map enum values to objects with DimensionAt, UnitSystemAt and UnitAt, and map a Unit
 * back with UnitIndexFor. Most units carry a plain factor; temperature, inverse-slope and emitter
 * units carry private converters, and the emitter ones read the static EmitterExponent on every
 * call.
 */
using System;
using System.Collections;

namespace Syrofen.Support.Units
{
	/// <summary>
	/// Holds the three tables as instance arrays, but the only constructor is private, so the
	/// instance behind Current is the one every caller shares. The Initialize methods are called
	/// only from that constructor, so the tables stay fixed once Current has returned.
	/// </summary>
	public class UnitConversionManager
	{
		/// <summary>
		/// Each member's numeric value is its position in m_rgdimension, and DimensionAt indexes
		/// the array with it directly, so members and array entries must stay in the same order. A
		/// member added here without an entry at the same position in InitializeDimensions makes
		/// DimensionAt throw IndexOutOfRangeException for it, and an entry inserted out of step
		/// shifts every later dimension. Names here need not equal the entries' name strings:
		/// FlowDensityPerCapita lands on the entry named flowpercapita, and Scale on
		/// scaleDimension.
		/// </summary>
		public enum DimensionIndex { None, Angle, Area, Concentration, Currency, CurrencyPerEnergy, CurrencyPerLength, Diffusivity, ElectricalFrequency, EmitterCoefficient, Energy, Flow, FlowDensityPerArea, FlowDensityPerCapita, InfiltrationRate, Length, Mass, MassRate, NthOrderBulkReactionRate, Percent, Population, PopulationDensityPerArea, Power, Pressure, RainfallIntensity, ReactionRate, RotationalFrequency,
												Scale, Slope, SpecificWeight, SurfaceReactionRate, Temperature, Time, Unitless, Velocity, Volume, WeirCoefficient, ZeroOrderSurfaceReactionRate, 
												/// <summary>
												/// From DiameterLength onward the members leave
												/// alphabetical order; only the positional match with
												/// InitializeDimensions counts, and the units in
												/// InitializeUnits that name these members rely on
												/// it.
												/// </summary>
												DiameterLength, MassPerArea, Inertia, 
												CurrencyPerPower, CostPerUnitVolume, EnergyPerUnitVolume, Torque, SpringConstant, Force, Density, DischargePerPressureDrop, VolumePerLength, SideWeirCoefficient,
												/// <summary>
												/// WeirCoefficientParameterized, like
												/// EmitterCoefficient, InfiltrationPerUnitDepth and
												/// DrainCoefficientUnit, has units in InitializeUnits
												/// that are built with IUnitConverter objects instead
												/// of a plain factor.
												/// </summary>
												InfiltrationPerUnitDepth, PressurePerLength, MassPerLength, PerLength, PerPressure, DynamicViscosity, CalorificValue, WeirCoefficientParameterized,	
												SnowMeltCoefficient, BreakRate, MassPerEnergy, ValveOpenCloseRateCoefficient, EnergyPerPower, DrainCoefficientUnit, 
												NumberPerVolume, NumberPerArea, MolesPerVolume, MolesPerArea }
		/// <summary>
		/// Each member's value is the position of its Unit in m_rgunit: UnitAt reads the array at
		/// (int)index and UnitIndexFor casts a position back to this enum, so both directions break
		/// if the order here and in InitializeUnits diverge. Names only loosely track the entries'
		/// name strings, e.g. BreaksPerYrPerKm sits on the entry named breakRatePerKm and
		/// GPDPerSquareMile on gpdPerSquareMiles; lookups by enum are unaffected, since only
		/// position ties the two together.
		/// </summary>
		public enum UnitIndex { None, AcreFeet, AcreFeetPerDay, AcreFeetPerHour, AcreFeetPerMinute, AcreInches, AcreInchPerHour, AcreInchPerMinute, Acres, AngleDegrees, AngleMinutes, AngleQuadrants, AngleRadians, AngleRevolutions, AngleSeconds,
								/// <summary>
								/// Celsius's entry takes a BaseUnitConverter, an identity, so
								/// degrees Celsius are the temperature base and the Fahrenheit and
								/// Kelvin entries convert to and from it. CentimetersPerDay sits in
								/// rainfall intensity, whose base is millimetres per minute (factor
								/// 1 on MilliMetersPerMinute); its factor 6*24 is the int 144,
								/// since 1 mm/min is 6 cm/h and 144 cm/day. Centistokes carries the
								/// int 10000*100 = 1,000,000 against the square-metre-per-second
								/// diffusivity base.
								/// </summary>
								Atmospheres, Bars, Capita, Celsius, CentimeterPerMeter, Centimeters, CentimetersPerDay, CentimetersPerHour, CentimetersPerMinute, Centistokes, CFM, CFMPerPSI, CFS, CFSPerPSI, CFSPerAcres, CFSPerSquareFeet, CFSPerSquareMiles,
								/// <summary>
								/// Volume's base is the cubic metre and flow's the cubic metre per
								/// second, both at factor 1; CubicMetersPerDay carries 86400
								/// because one m³/s is 86400 m³/day. Each ...PerMetersOfH2O entry
								/// hands an EmitterCoefficientConverterSI the same number its flow
								/// twin carries, e.g. 3600 for both CubicMetersPerHour and
								/// CubicMetersPerHourPerMetersOfH2O, so the two stay equal only if
								/// both entries are edited together.
								/// </summary>
								CubicCentimeters, CubicFeet, CubicFeetPerDay, CubicFeetPerDayPerPSI, CubicFeetPerMinute, CubicFeetPerMinutePerPSI, CubicFeetPerSecond, CubicFeetPerSecondPerPSI, CubicInches, CubicMeters, CubicMetersPerDay, CubicMetersPerDayPerMetersOfH2O,
								/// <summary>
								/// CubicMetersPerHectaresPerDay is a flow density whose base,
								/// LitersPerSquareMeterPerDay, carries factor 1: one L/m²/day over
								/// the 10000 m² of a hectare is 10000 L, or 10 m³, per hectare per
								/// day, hence its factor 10.
								/// </summary>
								CubicMetersPerHour, CubicMetersPerHourPerMetersOfH2O, CubicMetersPerMinute, CubicMetersPerMinutePerMetersOfH2O, CubicMetersPerSecond, CubicMetersPerSecondPerMetersOfH2O, CubicMetersPerHectaresPerDay, CubicMetersPerSquareKilometerPerDay,
								/// <summary>
								/// Time's base is the hour, not the second: Hours carries 1,
								/// Minutes 60 and Seconds 3600, so Days carries 1/24, written out
								/// as 0.041666666666666664. Decimeters carries 10 against Meters at
								/// 1. Dollars is built as a CurrencyBasedUnit with factor 1, the
								/// base for currency.
								/// </summary>
								CubicMetersPerSquareMeterPerDay, CubicYards, Customer, Days, Decimeters, Dollars, DollarsPerFoot, DollarsPerMeter, DollarsPerKiloWattHour, Employee, Fahrenheit, Feet, FeetOfH2O, FeetPerDay, FeetPerInch,
								/// <summary>
								/// Slope's base is rise over run: FootPerFoot,
								/// FootVerticalPerFootHorizontal, MeterPerMeter and
								/// VerticalPerHorizontal take the identity BaseUnitConverter,
								/// FootPer1000Feet scales by 1000 and FootPerMile by 5280, while
								/// FootHorizontalPerFootVertical, HorizontalPerVertical,
								/// MeterHorizontalPerMeterVertical and OneOverSlope take
								/// SlopeConverter, which inverts the value. A base slope of 0.02
								/// reads as 20 foot per 1000 feet and as 50 horizontal per
								/// vertical.
								/// </summary>
								FootHorizontalPerFootVertical, FootPer1000Feet, FootPerFoot, FootPerMile, FootPoundals, FootVerticalPerFootHorizontal, Gallons, GallonsPerDay, GallonsPerDayPerPSI, GallonsPerMinute, GallonsPerMinutePerPSI,
								/// <summary>
								/// Gram carries 1e+03 against Kilograms at 1, the mass base, and
								/// the mass-rate members scale off MilliGramsPerSecond at 1:
								/// GramsPerSecond carries 0.001 and GramsPerDay 0.001 × 86400 =
								/// 86.4. GPM and GallonsPerMinute are distinct members whose
								/// entries both carry 15850.323.
								/// </summary>
								GallonsPerSecond, GallonsPerSecondPerPSI, GPDPerAcres, GPDPerCapita, GPDPerSquareFeet, GPDPerSquareMile, GPM, GPMPerAcres, GPMPerPSI, GPMPerSquareFeet, GPMPerSquareMile, Gram, GramsPerDay, GramsPerHour, GramsPerMinute,
								/// <summary>
								/// HundredCapita carries 0.01 against Capita at 1, so 250 people
								/// read as 2.5 hundred capita. Horsepower carries 1.34124 against
								/// Kilowatts at 1, the power base. Hectares carries 1e-04 against
								/// the square-metre area base.
								/// </summary>
								GramsPerSecond, Guest, Hectares, Hertz, HorizontalPerVertical, Horsepower, Hours, HundredCapita, ImperialGallonsPerDay, ImperialGallonsPerMinute, ImperialGallonsPerSecond, ImpGallons, ImperialGallonsPerDayPerPSI,
								/// <summary>
								/// The InfiltrationRate members repeat the rainfall-intensity
								/// factors under a separate dimension, with
								/// InfiltrationRateMillimetersPerMinute at 1 as their base.
								/// InfiltrationRateInchesPerHour,
								/// InfiltrationRateCentimetersPerHour and
								/// InfiltrationRateMillimetersPerHour are also handed, as UnitIndex
								/// values, to the infiltration-per-depth and drainage-coefficient
								/// converters near the end of the table.
								/// </summary>
								ImperialGallonsPerMinutePerPSI, ImperialGallonsPerSecondPerPSI, Inches, InchesPerDay, InchesPerHour, InchesPerMinute, InchPerFoot, InfiltrationRateCentimetersPerDay,
								InfiltrationRateCentimetersPerHour, InfiltrationRateCentimetersPerMinute, InfiltrationRateInchesPerDay, InfiltrationRateInchesPerHour, InfiltrationRateInchesPerMinute, InfiltrationRateMillimetersPerDay,
								/// <summary>
								/// Joules carries 1 as the energy base and KiloJoules 1e-03;
								/// Kilograms carries 1 as the mass base.
								/// KilogramsPerSquareCentimeter belongs to the pressure dimension,
								/// carrying 0.01019716 against the kilopascal base.
								/// </summary>
								InfiltrationRateMillimetersPerHour, InfiltrationRateMillimetersPerMinute, Joules, Kilograms, KilogramsPerDay, KilogramsPerHour, KilogramsPerMinute, KilogramsPerSecond, KilogramsPerSquareCentimeter, KiloJoules,
								/// <summary>
								/// KiloPascals carries 1 as the pressure base and Kilowatts 1 as
								/// the power base; Kilometers carries 1e-03 against the metre.
								/// KiloWattHours carries 1/3.6e6, written 2.7777777777777776e-07,
								/// against the joule. LitersPerSecond carries 1000 against the m³/s
								/// flow base and LitersPerDay 1000 × 86400 = 8.64e+07.
								/// </summary>
								Kilometers, KiloNewtonsPerCubicMeter, KiloPascals, KiloWattHours, Kilowatts, Liters, LitersPerCapitaPerDay, LitersPerDay, LitersPerDayPerMetersOfH2O, LitersPerMinute, LitersPerMinutePerMetersOfH2O, LitersPerSecond,
								/// <summary>
								/// LitersPerCapitaPerDay, on the line above, carries 1 as the base
								/// of the per-capita flow dimension, against which GPDPerCapita
								/// carries 0.264172. MegaLitersPerDay and the MillionLitersPerDay
								/// member further down both carry 86.4, as separate Unit objects at
								/// separate positions.
								/// </summary>
								LitersPerSecondPerMetersOfH2O, LitersPerHectaresPerDay, LitersPerSquareKilometerPerDay, LitersPerSquareMeterPerDay, MegaLitersPerDay, MegaLitersPerDayPerMetersOfH2O, MeterHorizontalPerMeterVertical,
								/// <summary>
								/// Meters carries 1 as the length base. MetersPerDay is a surface
								/// reaction rate whose base is MetersPerSecond at 1, so its factor
								/// 60*60*24 is the int 86400. Mfeet and Millifeet are distinct
								/// members whose entries carry the same factor, 3280.839895.
								/// </summary>
								MeterPerKilometer, MeterPerMeter, Meters, MetersOfH2O, MetersPerCm, MetersPerDay, MetersPerSecond, MeterVerticalPerMeterHorizontal, Mfeet, MGD, MGDPerPSI, MGDImperial, MGDImperialPerPSI,
								/// <summary>
								/// Microgram members scale off milligram bases: MicrogramsPerLiter
								/// carries 1000 against MilligramsPerLiter at 1, and
								/// MicrogramsPerDay 1000 × 86400 = 8.64e+07 against
								/// MilliGramsPerSecond at 1.
								/// </summary>
								MicrogramsPerDay, MicrogramsPerHour, MicrogramsPerLiter, MicrogramsPerLiterNPerDay, MicrogramsPerLiterNPerSecond, MicrogramsPerMinute, MicrogramsPerSecond, MicrogramsPerSquareFeetPerDay,
								/// <summary>
								/// Milligram carries 1000000.0 against Kilograms.
								/// MilligramsPerLiter is built in the Both unit system with factor
								/// 1 and is the concentration base; PartsPerMillion also carries 1
								/// and PartsPerBillion 1000.
								/// </summary>
								MicrogramsPerSquareMeterPerDay, MicrogramsPerSquareMeterPerSecond, Miles, Millifeet, Milligram, MilliGramsPerDay, MilliGramsPerHour, MilligramsPerLiter, MilligramsPerLiterNPerDay, MilligramsPerLiterNPerSecond,
								MilliGramsPerMinute, MilliGramsPerSecond, MilliGramsPerSquareFeetPerDay, MilliGramsPerSquareMeterPerDay, MilliGramsPerSquareMeterPerSecond, MillimeterHorizontalPerMeterVertical, MillimeterPerMeter, Millimeters,
								/// <summary>
								/// Minutes carries 60 under the hour base for time. MillionLiters
								/// carries 1e-03 against the cubic-metre volume base, while the
								/// ThousandLiters member later on carries 1.
								/// </summary>
								MillimetersOfH2O, MilliMetersPerDay, MilliMetersPerHour, MillimetersPerMinute, MillimeterVerticalPerMeterHorizontal, MillionGallons, MillionLiters, Minutes, NewtonsPerCubicMeter, NewtonsPerSquareMeter,
								/// <summary>
								/// PerSecond carries 1 as the reaction-rate base, so PerDay is the
								/// int 1*60*60*24 = 86400, and the later PerMinute and PerHour
								/// carry 60 and 3600. PercentSlope carries 100 against the
								/// rise-over-run base, so 0.02 reads as 2 percent.
								/// PartsPerBillionNPerDay's (1000*86400) is int arithmetic giving
								/// 86,400,000, well inside int range.
								/// </summary>
								OneOverSlope, PartsPerBillion, PartsPerBillionNPerDay, PartsPerBillionNPerSecond, PartsPerMillion, PartsPerMillionNPerDay, PartsPerMillionNPerSecond, Passenger, PerDay, PercentPercent, PercentSlope, PerSecond,
								/// <summary>
								/// Population density's base is persons per square metre at 1, so
								/// PersonsPerHectares carries 10000 and PersonsPerSquareKilometer
								/// 1e+06; Pounds carries 2.2046226 against the kilogram base.
								/// </summary>
								Person, PersonsPerAcre, PersonsPerSquareFeet, PersonsPerSquareKilometer, PersonsPerHectares, PersonsPerSquareMeter, PersonsPerSquareMile, Pounds, PoundsForcePerCubicFoot, PoundsPerCubicFoot,
								PoundsPerCubicFootNPerDay, PoundsPerCubicFootNPerSecond, PoundsPerDay, PoundsPerHour, PoundsPerMillionGallons, PoundsPerMillionGallonsNPerDay, PoundsPerMillionGallonsNPerSecond, PoundsPerMinute,
								/// <summary>
								/// Seconds carries 3600 because time is based on the hour. PSI and
								/// PoundsPerSquareInch are separate members whose entries share the
								/// factor 0.145037738. SquareMeters carries 1 as the area base,
								/// with SquareFeet at 10.7639104.
								/// </summary>
								PoundsPerSecond, PoundsPerSquareFoot, PoundsPerSquareInch, PSI, Resident, RPM, Seconds, SquareCentimeters, SquareFeet, SquareFeetPerSecond, SquareInches, SquareKilometers, SquareMeters,
								/// <summary>
								/// PercentPercent carries 1 and UnitlessPercent 0.01 in the percent
								/// dimension, so a base value of 50 reads as 0.5 in
								/// UnitlessPercent. UnitlessUnit sits in its own Unitless dimension
								/// with factor 1.
								/// </summary>
								SquareMetersPerSecond, SquareMiles, SquareMillimeters, SquareYards, Stokes, Student, ThousandCapita, ThousandGallons, ThousandLiters, ThousandSquareFeet, UnitlessPercent, UnitlessUnit, VelocityCentimetersPerHour,
								/// <summary>
								/// The velocity members all scale off metres per second:
								/// VelocityCentimetersPerHour carries 100 × 3600 = 360000 and
								/// VelocityCentimetersPerSecond 100.
								/// </summary>
								VelocityCentimetersPerMinute, VelocityCentimetersPerSecond, VelocityFeetPerHour, VelocityFeetPerMinute, VelocityFeetPerSecond, VelocityInchesPerHour, VelocityInchesPerMinute, VelocityInchesPerSecond,
								/// <summary>
								/// VelocityMetersPerHour, VelocityMetersPerMinute and
								/// VelocityMetersPerSecond are written as int expressions such as
								/// 1000*(60*60) / 1000; they come out exact (3600, 60, 1) only
								/// because each product divides evenly by 1000, and the result is
								/// widened to double after the int division. WeirCoefficientSi
								/// carries 0.5520735 against WeirCoefficientUs at 1.
								/// </summary>
								VelocityKilometersPerHour, VelocityKnot, VelocityKnotInternational, VelocityMetersPerHour, VelocityMetersPerMinute, VelocityMetersPerSecond, VelocityMilePerHour, VerticalPerHorizontal, Watts, WeirCoefficientSi,
								/// <summary>
								/// Years carries 0.00011415525114155251, which is 1/8760: one hour
								/// over a 365-day year of 24 hours. Yards carries 1.0936133 against
								/// the metre.
								/// </summary>
								WeirCoefficientUs, Yards, Years,
								/// <summary>
								/// From here on the members follow the order of the entries at the
								/// end of InitializeUnits rather than alphabetical order.
								/// MillionLitersPerDay carries 86.4 like MegaLitersPerDay, and
								/// PerMinute carries 60 against the per-second reaction-rate base.
								/// </summary>
								MillionLitersPerDay, PerMinute,
								/// <summary>
								/// The DiameterLength members take InchMiles at 1 as the base:
								/// InchFeet carries 5280.0, since one inch-mile is 5280 inch-feet,
								/// FootMiles 1.0/12.0 and FootFeet 5280.0/12.0 = 440. The .0
								/// literals keep those divisions in double; written as 1/12 the int
								/// division would give 0.
								/// </summary>
								InchMiles, InchFeet, FootMiles, FootFeet, MillimeterMeters, MillimeterKilometers, MeterMeters, MeterKilometers, InchMeters, MillimeterMiles,
								/// <summary>
								/// PoundsPerAcre carries 1 and is the MassPerArea base, in US
								/// customary units; KilogramsPerHectare carries 1.12085116518377
								/// against it, and the milligram and microgram per-area members
								/// near the end scale off the same base.
								/// </summary>
								PoundsPerAcre, KilogramsPerHectare,
								/// <summary>
								/// DollarsPerKiloWatt is a CurrencyBasedUnit carrying 1 as the
								/// CurrencyPerPower base; PoundSquareFeet carries 1 as the Inertia
								/// base and NewtonSquareMeters 0.41325322 against it.
								/// </summary>
								DollarsPerKiloWatt, PoundSquareFeet, NewtonSquareMeters,
								/// <summary>
								/// These are CurrencyBasedUnit entries in CostPerUnitVolume with
								/// DollarsPerCubicMeters at 1; a price per larger volume scales up,
								/// so DollarsPerThousandLiters carries 1 and
								/// DollarsPerMillionLiters 1000, since $1 per m³ is $1000 per
								/// million litres.
								/// </summary>
								DollarsPerHorsepower, DollarsPerCubicCentimeters, DollarsPerLiters, DollarsPerCubicMeters, DollarsPerCubicInches, DollarsPerGallons, DollarsPerImpGallons, DollarsPerCubicFeet, DollarsPerCubicYards, DollarsPerAcreInches, DollarsPerAcreFeet, DollarsPerMillionGallons, DollarsPerThousandGallons, DollarsPerThousandLiters, DollarsPerMillionLiters,
								/// <summary>
								/// KilogramsPerSquareMeter's entry sits in the Pressure dimension,
								/// carrying 101.971621 against the kilopascal base, not in
								/// MassPerArea.
								/// </summary>
								KilogramsPerSquareMeter,
								/// <summary>
								/// EnergyPerUnitVolume's base is kilowatt-hours per cubic metre at
								/// 1, so KiloWattHourPerMillionLiters carries 1000, a million
								/// litres being 1000 m³.
								/// </summary>
								KiloWattHourPerMillionGallons, KiloWattHourPerMillionLiters, KiloWattHourPerCubicMeters, KiloWattHourPerCubicFeet,
								/// <summary>
								/// PerHour carries the int 1*60*60 = 3600 in the reaction-rate
								/// dimension, whose base is per second.
								/// </summary>
								PerHour,
								/// <summary>
								/// Torque's base is NewtonMeters at 1, while SpringConstant, Force
								/// and Density take US customary bases: PoundPerInch, PoundForce
								/// and SlugPerCubicFoot each carry 1, and Newton carries 4.4488222
								/// against PoundForce. PoundPerCubicFoot here is a Density member
								/// distinct from the earlier PoundsPerCubicFoot concentration
								/// member.
								/// </summary>
								NewtonMeters, PoundFeet, PoundPerInch, NewtonPerMillimeter, PoundForce, KiloPoundForce, Newton, KiloNewton, SlugPerCubicFoot, PoundPerCubicFoot, KilogramPerCubicMeter,
								/// <summary>
								/// DischargePerPressureDrop's base is CmsPerSquareRootMeterH20 at
								/// 1; the other three members carry plain factors against it.
								/// </summary>
								CfsPerSquareRootFooH20, CmsPerSquareRootMeterH20, LPerSecPerSquareRootKpa, GpmPerSquareRootPsi,
								/// <summary>
								/// Milliseconds carries the int 60*60*1000 = 3,600,000 to fit the
								/// hour time base. GPD repeats GallonsPerDay's factor but is its
								/// own Unit object at its own position. Pascals carries 1000
								/// against the kilopascal base.
								/// </summary>
								Milliseconds, KilogramSquareMeters, Pascals, GPD, SideWeirCoefficientSi, SideWeirCoefficientUs,
								/// <summary>
								/// CubicMetersPerMeter carries 1*1 as the VolumePerLength base and
								/// CubicFeetPerFoot 10.7639104, the same number SquareFeet carries
								/// against the square metre.
								/// </summary>
								CubicFeetPerFoot, CubicMetersPerMeter,
								/// <summary>
								/// InchesPerHourPerFeetToKexp and CentimeterPerHourPerMeterToKexp
								/// are built with converters that receive UnitIndex values;
								/// m_rgunit is not assigned until the whole table has been built,
								/// so an entry can only name another unit by index there. Kelvin
								/// takes KelvinConverter over the Celsius base, and HektoPascals
								/// and MilliBars both carry 10.
								/// </summary>
								InchesPerHourPerFeetToKexp, CentimeterPerHourPerMeterToKexp, HektoPascals, MegaPascals, MilliBars, Kelvin,
								/// <summary>
								/// LitersPerHour carries 3.6e+06 against the m³/s flow base and
								/// Tons 1.0/1000.0 against the kilogram. MegaWatts and GigaWatts
								/// scale off Kilowatts at 1, and MegaJoules, GigaJoules,
								/// WattSeconds and the watt-hour multiples off Joules at 1, so
								/// WattSeconds carries 1 and MegaWattHours 1/3.6e9.
								/// </summary>
								LitersPerHour, Tons, MegaWatts, GigaWatts, MegaJoules, GigaJoules, WattSeconds, MegaWattHours, GigaWattHours, KilogramsPerMeterPerSecond,
								/// <summary>
								/// PerPascals carries 1 as the PerPressure base, so PerBars carries
								/// 100000.0. PerMeter, KilogramsPerMeter and PascalsPerMeter are
								/// the bases of their dimensions at 1, and BarsPerKilometer carries
								/// 0.01, since 1 Pa/m is 1000 Pa/km or 0.01 bar/km.
								/// </summary>
								PerPascals, PerBars, PerMeter, PerMillimeter, KilogramsPerMeter, PascalsPerMeter, BarsPerKilometer,
								/// <summary>
								/// CalorificValue's base is joules per cubic metre at 1;
								/// KiloWattHoursPerCubicMeters carries the same 1/3.6e6 as
								/// KiloWattHours.
								/// </summary>
								JoulesPerCubicMeters, KiloJoulesPerCubicMeters, MegaJoulesPerCubicMeters, KiloWattHoursPerCubicMeters,
								/// <summary>
								/// The WeirCoefficientParameterized entries are built with
								/// converters that take a UnitSystemIndex, US customary for the
								/// first and Si for the second, so their conversion lives in that
								/// converter class rather than in a factor.
								/// </summary>
								WeirCoefficientParameterizedUS, WeirCoefficientParameterizedSI,
								/// <summary>
								/// MillimetersPerHourPerDegreeCelsius carries 1 as the snow-melt
								/// base, and InchesPerHourPerDegreeFahrenheit carries 1.0/25.4/1.8,
								/// evaluated left to right as (1/25.4)/1.8 ≈ 0.02187. The
								/// BreaksPerYr members carry 1 per kilometre as the base, 1.609344
								/// per mile and 0.3048 per thousand feet.
								/// </summary>
								MillimetersPerHourPerDegreeCelsius, InchesPerHourPerDegreeFahrenheit, BreaksPerYrPerKm, BreaksPerYrPerMi, BreaksPerYrPer1000Ft,
								/// <summary>
								/// USSurveyFoot carries 3.2808333333333333 against the metre,
								/// beside Feet's 3.280839895, and its entry passes no final string
								/// argument. TonnesPerYear is a MassRate member carrying
								/// 0.031556926 against milligrams per second.
								/// </summary>
								USSurveyFoot, PoundSecondPerSquareFoot, PoundsPerFoot, PSIPerFoot, PSIPerInch, PerPSI, BreaksPerYrPer100Mi, PoundsPerKilowattHour, KilogramsPerKilowattHour, TonnesPerMegaJoule, TonnesPerYear,
								/// <summary>
								/// PercentPerSecondPerKiloPascal carries 1 as the
								/// ValveOpenCloseRateCoefficient base, matching the kilopascal
								/// pressure base; the metre, foot and psi variants carry plain
								/// factors against it.
								/// </summary>
								PercentPerSecondPerMeterH2O, PercentPerSecondPerFtH2O, PercentPerSecondPerKiloPascal, PercentPerSecondPerPsi,
								/// <summary>
								/// KilowattHoursPerKilowatt carries 3600000.0/3600000.0, which is
								/// exactly 1, making it the EnergyPerPower base.
								/// </summary>
								KilowattHoursPerKilowatt,
								/// <summary>
								/// The DrainCoeff members are DrainageCoefficientUnit entries whose
								/// converters receive the indices of the inches-per-hour and
								/// millimetres-per-hour infiltration-rate units.
								/// </summary>
								DrainCoeffInchesPerHour, DrainCoeffMMPerHour,
								/// <summary>
								/// These MassPerArea members carry factors against PoundsPerAcre at
								/// 1 and are all tagged with the None unit system; each milligram
								/// factor is 1000 times smaller than its microgram partner, e.g.
								/// 0.1120851165 and 112.0851165 per square metre.
								/// </summary>
								MilligramsPerSquareFeet, MicrogramsPerSquareFeet, MilligramsPerSquareMeter, MicrogramsPerSquareMeter, MilligramsPerSquareCentimeter, MicrogramsPerSquareCentimeter,
								/// <summary>
								/// Number-per-volume members scale off NumbersPerLiter at 1 and
								/// number-per-area members off NumbersPerSquareMeter at 1; the
								/// thousand and million variants carry factors 1000 and 1000000
								/// times smaller, and NumbersPerSquareFeet carries 0.09290304.
								/// </summary>
								NumbersPerLiter, ThousandNumbersPerLiter, MillionNumbersPerLiter, NumbersPerSquareMeter, ThousandNumbersPerSquareMeter, MillionNumbersPerSquareMeter, NumbersPerSquareFeet, ThousandNumbersPerSquareFeet, MillionNumbersPerSquareFeet, NumbersPerSquareCentimeter, ThousandNumbersPerSquareCentimeter, MillionNumbersPerSquareCentimeter, 
								/// <summary>
								/// MolesPerLiter and MolesPerSquareMeter carry 1 as bases; the
								/// milli variants carry 1000, and MolesPerSquareFeet carries the
								/// same 0.09290304 as NumbersPerSquareFeet.
								/// </summary>
								MolesPerLiter, MilliMolesPerLiter, MolesPerSquareMeter, MilliMolesPerSquareMeter, MolesPerSquareFeet, MilliMolesPerSquareFeet, MolesPerSquareCentimeter, MilliMolesPerSquareCentimeter,
								// The locked unit the storm-sewer volume readers (090) read a pond's volume column in: stored values, unconverted.
								LockedUnitArea,
								// Named by 076's SewerGEMS input data: sanitary unit loads in litres per second per hectare, and the
								// dynamic engine's working flow unit (cubic feet per second, in the none dimension so it reads any
								// stored flow-based value: flows, rates per loading unit, unit loads).
								LitersPerSecondPerHa, ModifiedDimensionlessDynamics,

}
		/// <summary>
		/// The four members index m_rgunitsystem in the same order, and None and Both are real
		/// UnitSystem entries, so a unit tagged None still gets a non-null UnitSystem from
		/// UnitSystemAt.
		/// </summary>
		public enum UnitSystemIndex { None, Si, UsCustomary, Both }

		// static
		
		private static UnitConversionManager		CurrentManager;
		
		/// <summary>
		/// The only way to reach an instance, since the constructor is private; the first read
		/// builds all three tables, so the cost of creating every Unit lands on whichever caller
		/// comes first.
		/// </summary>
		public static UnitConversionManager			Current
		                                            {
			get	
			{
				// A null field means nothing has been built yet; later reads skip construction and
				// reuse the same tables.
				if (CurrentManager == null)
				{
					// CurrentManager is assigned only after the constructor returns, so it is
					// still null while the tables are built; anything created inside the tables
					// that read Current would start a second, nested construction.
					CurrentManager = new UnitConversionManager();
				} //if ()

				// No member of this class sets CurrentManager back to null, so this same instance
				// is returned from here on.
				return CurrentManager;
			}
		                                            }
		
		/// <summary>
		/// Exponent shared by every EmitterCoefficientConverterUS and
		/// EmitterCoefficientConverterSI, which read it on each FromBaseUnit and ToBaseUnit call
		/// instead of capturing it. It is static and 0.0 until set; with 0 the pressure term
		/// Math.Pow(factor, 0) is 1, so emitter units convert exactly like their flow twins.
		/// </summary>
		public static double							EmitterExponent
		                                            {
			// A new value takes effect on the next emitter conversion; values already converted
			// are not revisited.
			set	
			{
				m_EmitterExponent = value;
			}

			get	
			{
				return m_EmitterExponent;
			}
		                                            }
		
		// non-static
		
		private UnitConversionManager()
		                                            {
			// need to initialize first - there are inter dependences between the three Initialize methods
			InitializeDimensions();
			
			// InitializeUnits calls UnitSystemAt for each entry, which reads m_rgunitsystem, so
			// this must run before it; this method reads nothing itself, so only that ordering
			// matters for it.
			InitializeUnitSystems();
			
			// Runs last because each Unit entry calls DimensionAt and UnitSystemAt; run earlier,
			// the first such call would index a null array and throw NullReferenceException.
			InitializeUnits();
		
		                                            }
		
		/// <summary>
		/// Builds a fresh ArrayList on each call holding one Dimension per DimensionIndex member,
		/// None included; adding to or removing from the list leaves the table alone, though the
		/// Dimension objects in it are the ones DimensionAt returns.
		/// </summary>
		public IList								AvailableDimensions()
		                                            {
		                                            	ArrayList arrayListDimensions = new ArrayList();
		                                            	// Enum.GetValues returns members sorted by value,
		                                            	// and these values run 0, 1, 2 and so on, so the
		                                            	// list comes out in array order.
		                                            	foreach (DimensionIndex dimensionIndex in Enum.GetValues(typeof(DimensionIndex)))
		                                            	{
		                                            		// A member without an entry at its position makes
		                                            		// DimensionAt throw IndexOutOfRangeException here,
		                                            		// so the whole call fails rather than returning a
		                                            		// shorter list.
		                                            		arrayListDimensions.Add(DimensionAt(dimensionIndex));
		                                            	}
		                                            	// Typed as the non-generic IList, so elements come
		                                            	// back as object and callers cast each to Dimension.
		                                            	return arrayListDimensions;
		                                            }
		
		/// <summary>
		/// Constant-time positional lookup with no range check: any int cast to DimensionIndex that
		/// falls outside the array, negative ones included, throws IndexOutOfRangeException rather
		/// than returning null.
		/// </summary>
		public Dimension							DimensionAt(DimensionIndex adimensionindex)
		                                            {
			return m_rgdimension[(int)adimensionindex];												// converts DimensionIndex to an int (which is the type for an array index)
		                                            }
		
		/// <summary>
		/// Reverse of UnitAt: finds where a Unit sits in the table and returns that position as a
		/// UnitIndex.
		/// </summary>
		public UnitIndex							UnitIndexFor(Unit unit)
		                                            {
			// Linear scan over the whole unit table on every call, so a caller doing this in a
			// loop pays for each entry each time.
			for (int i = 0; i < m_rgunit.Length; i++)
			{
				// Matches with ==, and the first matching position wins; entries with equal
				// factors, such as GPD and GallonsPerDay, are still separate objects from separate
				// new expressions.
				if (m_rgunit[i] == unit)
				{
					// Casting the position back is right only while the enum and InitializeUnits
					// stay in the same order; position 1 comes back as AcreFeet because the
					// acreFeet entry is second in the array.
					return (UnitIndex) i;
				}
			}
			
			// Returned when no entry matches; it is the same value as the none unit at position 0,
			// so a caller cannot tell a miss from a genuine none unit by the result alone.
			return UnitIndex.None;
		                                            }
		
		/// <summary>
		/// Positional lookup like DimensionAt, with the same IndexOutOfRangeException on an
		/// out-of-range value. The returned object may be one of the subclasses built in the table,
		/// such as CurrencyBasedUnit or DrainageCoefficientUnit.
		/// </summary>
		public Unit									UnitAt(UnitIndex aunitindex)
		                                            {
			return m_rgunit[(int)aunitindex];												        // converts UnitIndex to an int (which is the type for an array index)
		                                            }
		
		/// <summary>
		/// Positional lookup into the four unit systems, with no range check.
		/// </summary>
		public UnitSystem							UnitSystemAt(UnitSystemIndex aunitsystemindex)
		                                            {
			return m_rgunitsystem[(int)aunitsystemindex];											// converts UnitSystemIndex to an int (which is the type for an array index)
		                                            }

		
		/// <summary>
		/// Each entry passes a name string, an integer and, for most, a code string such as
		/// L3_PER_T; entries without the code string use a shorter constructor. Energy and torque
		/// share M_L2_PER_T2, and pressure, energyperunitvolume and calorificValue share
		/// M_PER_L_T2, so the code string alone does not single out a dimension; the object at its
		/// position does.
		/// </summary>
		protected void								InitializeDimensions()
		                                            {
			// The entry at each position is what DimensionAt returns for the DimensionIndex with
			// that value; an entry slipped in out of step would hand every later dimension to the
			// wrong enum member, and the units built afterwards would be attached to those wrong
			// Dimension objects without any error.
			m_rgdimension = new Dimension[] {
				new Dimension("none",			0, 			"ONE"),
				new Dimension("angle",			16, 			"PA"),
				new Dimension("area",			2, 			"L2"),
				new Dimension("concentration",	10, 	"M_PER_L3"),
				new Dimension("currency",		26, 		"ONE"),
				new Dimension("currencyperenergy",	23, 	"T2_PER_M_L2"),
				new Dimension("currencyperlength",	34, 	"ONE_PER_L"),
				new Dimension("diffusivity",	12, 	"L2_PER_T"),
				new Dimension("electricalFrequency",
													102, "ONE_PER_T"),
				new Dimension("emittercoefficient",	33),
				new Dimension("energy",			28, 			"M_L2_PER_T2"),
				new Dimension("flow",			4, 			"L3_PER_T"),
				new Dimension("flowdensityperarea",
													25, 	"L_PER_T"),
				new Dimension("flowpercapita",	31, 	"L3_PER_T"),
				new Dimension("infiltrationrate",	17, 	"L_PER_T"),
				new Dimension("length",			1, 			"L"),
				new Dimension("mass",			3, 			"M"),
				new Dimension("massrate",		29, 		"M_PER_T"),
				new Dimension("nthorderbulkreactionrate",
													20),
				new Dimension("percent",		5, 		"ONE"),
				new Dimension("population",		27, 		"ONE"),
				new Dimension("populationdensityperarea",
								32, 	"ONE_PER_L2"),
				new Dimension("power",			14, 			"M_L2_PER_T3"),
				new Dimension("pressure",		9, 		"M_PER_L_T2"),
				new Dimension("rainfallintensity",
													15, 	"L_PER_T"),
				new Dimension("reactionrate",	7, 	"ONE_PER_T"),
				new Dimension("rotationalfrequency",
												103, "ONE_PER_T"),
				new Dimension("scaleDimension",	19,			"ONE"),
				new Dimension("slope",			24,			"ONE"),
				new Dimension("specificweight",	30,	"M_PER_L2_T2"),
				new Dimension("surfacereactionrate",
													8,	"L_PER_T"),
				new Dimension("temperature",	13,		"K"),
				new Dimension("time",			6,			"T"),
				new Dimension("unitless",		35,		"ONE"),
				new Dimension("velocity",		18,		"L_PER_T"),
				new Dimension("volume",			11,			"L3"),
				new Dimension("weircoefficient",104,	"ONE"),
				new Dimension("zeroordersurfacereactionrate",
													21,
																					"M_PER_L2_T"),
				new Dimension("diameterLength",	105,	"L2"),
				new Dimension("massPerArea",	106,		"M_PER_L2"),
				new Dimension("inertia",		108,			"M_L3_PER_T2"),
				new Dimension("currencyPerPower", 22, "T3_PER_M_L2"),
				new Dimension("costperunitvolume", 109, "ONE_PER_L3"),
				new Dimension("energyperunitvolume", 110, "M_PER_L_T2"),
				new Dimension("torque",			111,			"M_L2_PER_T2"),
				new Dimension("springconstant",	112,	"M_PER_T2"),
				new Dimension("force",			113,			"M_L_PER_T2"),
				new Dimension("density", 		114,			"M_PER_L3"),
				new Dimension("dischargeperpressuredrop", 115, "SQRT_L7_PER_SQRT_M"),
				new Dimension("volumeperlength",116,	"L2"),
				new Dimension("sideweircoefficient", 117,	"ONE"),
				new Dimension("infiltrationperunitdepth", 118),
				new Dimension("pressurePerLength", 119, "M_PER_L2_T2"),
				new Dimension("massPerLength", 120, "M_PER_L"),
				new Dimension("perLength", 121, "ONE_PER_L"),
				new Dimension("perPressure", 122, "L_T2_PER_M"),
				new Dimension("dynamicViscosity", 123, "M_PER_L_T"),
				new Dimension("calorificValue", 124, "M_PER_L_T2"),
				new Dimension("weirCoefficientParameterized",	125),
				new Dimension("snowMeltCoefficient",	126),
				new Dimension("breakRate",	127, "ONE_PER_L"),
				new Dimension("massPerEnergy",	128),
				new Dimension("valveOpenCloseRateCoefficient",	129),
				new Dimension("energyPerPower",	130),
			    new Dimension("drainCoefficientUnit", 131),
			    new Dimension("numberPerVolume", 132),
				new Dimension("numberPerArea", 133),
				new Dimension("molesPerVolume", 134),
				new Dimension("molesPerArea", 135)
					
			};     // new dimensions are appended to the end of the list (and of the enum)
		} //InitializeDimensions()

		/// <summary>
		/// Builds every Unit in UnitIndex order. Each entry gives a name string, its Dimension, its
		/// UnitSystem, then either a double factor or an IUnitConverter, an integer and usually a
		/// code string. Within a dimension the entry with factor 1 is the base, and other factors
		/// count how many of the unit make one base unit, matching how the emitter converters
		/// multiply by their flow factor when leaving the base: Meters carries 1 and Centimeters
		/// 100, so 2.5 m reads as 250 cm.
		/// </summary>
		protected void								InitializeUnits()
		                                            {
			// The array initializer is evaluated in full before the assignment, so m_rgunit stays
			// null while entries are built and none of them can be reached through UnitAt yet.
			// Factor expressions made only of int literals, such as 6*24 or 60*60*1000, are
			// computed in int and then widened to double; a division among them would truncate,
			// which is why fractional ones like 6.0/60 and 1.0/12.0 carry a .0 literal.
			m_rgunit = new Unit[] {
				new Unit(
					"none", 
					DimensionAt(DimensionIndex.None), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					0, "NONE"),

				new Unit(
					"acreFeet", 
					DimensionAt(DimensionIndex.Volume), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.00081071319, 
					10, "ACRE_FOOT"),

				new Unit(
					"acreFeetPerDay", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					70.04561962, 
					25, "ACRE_FOOT_PER_DAY"),

				new Unit(
					"acreFeetPerHour", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					2.918567484, 
					24, "ACRE_FOOT_PER_HOUR"),
				
				new Unit(
					"acreFeetPerMinute", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.0486427914,
					13, "ACRE_FOOT_PER_MINUTE"),
                
				new Unit(
					"acreInches", 
					DimensionAt(DimensionIndex.Volume), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.009728558,
					9, "ACRE_INCH"),
                
				new Unit(
					"acreInchPerHour", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					35.022809808,
					23, "ACRE_INCH_PER_HOUR"),
                
				new Unit(
					"acreInchPerMinute", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.5837134968,
					22, "ACRE_INCH_PER_MINUTE"),
                
				new Unit(
					"acres", 
					DimensionAt(DimensionIndex.Area), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.000247105381,
					10, "ACRE"),

				new Unit(
					"angleDegrees", 
					DimensionAt(DimensionIndex.Angle),
					UnitSystemAt(UnitSystemIndex.None), 
					57.295779,
					2, "DEGREE"),

				new Unit(
					"angleMinutes", 
					DimensionAt(DimensionIndex.Angle), 
					UnitSystemAt(UnitSystemIndex.None), 
					3437.7468,
					3, "ANGLE_MINUTE"),

				new Unit(
					"angleQuadrants", 
					DimensionAt(DimensionIndex.Angle), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.63661977,
					5, "ANGLE_QUADRANT"),

				new Unit(
					"angleRadians", 
					DimensionAt(DimensionIndex.Angle), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 													// base unit
					1, "RADIAN"),

				new Unit(
					"angleRevolutions", 
					DimensionAt(DimensionIndex.Angle), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.15915494,
					6, "REVOLUTION"),

				new Unit(
					"angleSeconds", 
					DimensionAt(DimensionIndex.Angle), 
					UnitSystemAt(UnitSystemIndex.None), 
					206264.81,
					4, "ANGLE_SECOND"),

				new Unit(
					"atmospheres", 
					DimensionAt(DimensionIndex.Pressure), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.00986923267,
					11, "ATMOSPHERE"),

				new Unit(
					"bars", 
					DimensionAt(DimensionIndex.Pressure), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.01,
					6, "BAR"),

				new Unit(
					"capita", 
					DimensionAt(DimensionIndex.Population),
					UnitSystemAt(UnitSystemIndex.None), 
					1,
					1, "CAPITA"),

				new Unit(
					"celsius", 
					DimensionAt(DimensionIndex.Temperature), 
					UnitSystemAt(UnitSystemIndex.Si), 
					new BaseUnitConverter(), 
					1, "DEGREE_CELSIUS"),

				new Unit(
					"centimeterPerMeter", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None), 
					100, 
					3, "CENTIMETRE_PER_METRE"),

				new Unit(
					"centimeters", 
					DimensionAt(DimensionIndex.Length), 
					UnitSystemAt(UnitSystemIndex.Si),
					100, 
					3, "CENTIMETRE"),

				new Unit(
					"centimetersPerDay", 
					DimensionAt(DimensionIndex.RainfallIntensity),
					UnitSystemAt(UnitSystemIndex.None), 
					6*24,
					7, ""),
                
				new Unit( 
					"centimetersPerHour",
					DimensionAt(DimensionIndex.RainfallIntensity), 
					UnitSystemAt(UnitSystemIndex.None), 
					6, 
					9, "CENTIMETRE_PER_HOUR"),
                
				new Unit(
					"centimetersPerMinute", 
					DimensionAt(DimensionIndex.RainfallIntensity),	
					UnitSystemAt(UnitSystemIndex.None), 
					6.0/60, 
					2, "CENTIMETRE_PER_MINUTE"),
                
				new Unit(
					"centistokes",
					DimensionAt(DimensionIndex.Diffusivity), 
					UnitSystemAt(UnitSystemIndex.None), 
					10000*100, 
					4, "CENTISTOKE"),
                
				new Unit("cfm", 
						DimensionAt(DimensionIndex.Flow), 
						UnitSystemAt(UnitSystemIndex.None), 
						2118.88002, 
						18, "FOOT_CUBED_PER_MINUTE"),
				
				new Unit(
					"cfmPerPSI", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterUS(2118.88002),
					17, ""),
				
				new Unit(
					"cfs", 
					DimensionAt(DimensionIndex.Flow),
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					35.314667, 
					16, "FOOT_CUBED_PER_SECOND"),
                
				new Unit(
					"cfsPerPSI", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterUS(35.314667),
					15, ""),
                
				new Unit(
					"cfsPerAcres", 
					DimensionAt(DimensionIndex.FlowDensityPerArea),
					UnitSystemAt(UnitSystemIndex.None),	
					0.0016540967, 
					2, "FOOT_CUBED_PER_ACRE_PER_SECOND"),
                
				new Unit(
					"cfsPerSquareFeet", 
					DimensionAt(DimensionIndex.FlowDensityPerArea), 
					UnitSystemAt(UnitSystemIndex.None), 
					3.797265e-08, 
					1, "FOOT_CUBED_PER_FOOT_SQUARED_PER_SECOND"),
                
				new Unit(
					"cfsPerSquareMiles",
					DimensionAt(DimensionIndex.FlowDensityPerArea), 
					UnitSystemAt(UnitSystemIndex.None), 
					1.05861767, 
					3, "FOOT_CUBED_PER_MILE_SQUARED_PER_SECOND"),
			
				new Unit(
					"cubicCentimeters", 
					DimensionAt(DimensionIndex.Volume), 
					UnitSystemAt(UnitSystemIndex.None), 
					1e+06,
					1, "CENTIMETRE_CUBED"),
                
				new Unit(
					"cubicFeet", 
					DimensionAt(DimensionIndex.Volume),
					UnitSystemAt(UnitSystemIndex.None),
					35.314667,
					7, "FOOT_CUBED"),
                
				new Unit(
					"cubicFeetPerDay", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					3.051187229e+06, 
					12, "FOOT_CUBED_PER_DAY"),
                
				new Unit(
					"cubicFeetPerDayPerPSI", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterUS(3.051187229e+06),
					12, ""),         
				
				new Unit(
					"cubicFeetPerMinute", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					2118.88002, 
					17, "FOOT_CUBED_PER_MINUTE"),
                
				new Unit(
					"cubicFeetPerMinutePerPSI", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterUS(2118.88002),
					16, ""),
                
				new Unit(
					"cubicFeetPerSecond", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None),	
					35.314667, 
					11, "FOOT_CUBED_PER_SECOND"),
                
				new Unit(
					"cubicFeetPerSecondPerPSI", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None),	
					new EmitterCoefficientConverterUS(35.314667),
					11, ""),
                
				new Unit(
					"cubicInches", 
					DimensionAt(DimensionIndex.Volume), 
					UnitSystemAt(UnitSystemIndex.None), 
					61023.74, 
					4, "INCH_CUBED"),
                
				new Unit(
					"cubicMeters", 
					DimensionAt(DimensionIndex.Volume), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					3, "METRE_CUBED"),
                
				new Unit(
					"cubicMetersPerDay", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					86400, 
					6, "METRE_CUBED_PER_DAY"),
                
				new Unit(
					"cubicMetersPerDayPerMetersOfH2O", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterSI(86400),
					6, ""),
            
				new Unit(
					"cubicMetersPerHour", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None),	
					3600, 
					5, "METRE_CUBED_PER_HOUR"),
                
				new Unit(
					"cubicMetersPerHourPerMetersOfH2O", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterSI(3600),
					5, ""),
			
				new Unit(
					"cubicMetersPerMinute", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None),	
					60, 
					15, "METRE_CUBED_PER_MINUTE"),
                
				new Unit(
					"cubicMetersPerMinutePerMetersOfH2O", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterSI(60),
					14, ""),
                
				new Unit(
					"cubicMetersPerSecond", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					4, "METRE_CUBED_PER_SECOND"), 
                
				new Unit(
					"cubicMetersPerSecondPerMetersOfH2O", 
					DimensionAt(DimensionIndex.EmitterCoefficient),	
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterSI(1),
					4, ""),
                
				new Unit(
					"cubicMetersPerHectaresPerDay", 
					DimensionAt(DimensionIndex.FlowDensityPerArea), 
					UnitSystemAt(UnitSystemIndex.None),	
					10,
					15, "METRE_CUBED_PER_HECTARE_PER_DAY"),
                
				new Unit(
					"cubicMetersPerSquareKilometerPerDay", 
					DimensionAt(DimensionIndex.FlowDensityPerArea),
					UnitSystemAt(UnitSystemIndex.None),	
					1000,
					14, "METRE_CUBED_PER_KILOMETRE_SQUARED_PER_DAY"),
			
				new Unit(
					"cubicMetersPerSquareMeterPerDay", 
					DimensionAt(DimensionIndex.FlowDensityPerArea), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.001, 
					13, "METRE_CUBED_PER_METRE_SQUARED_PER_DAY"),
			                
				new Unit(
					"cubicYards", 
					DimensionAt(DimensionIndex.Volume),
					UnitSystemAt(UnitSystemIndex.None),
					1.3079506,
					8, "YARD_CUBED"),
			
				new Unit(
					"customer", 
					DimensionAt(DimensionIndex.Population),
					UnitSystemAt(UnitSystemIndex.None),	
					1, 
					4, "CUSTOMER"),
				
				new Unit(
					"days", 
					DimensionAt(DimensionIndex.Time), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.041666666666666664, 
					4, "DAY"),
			
				new Unit(
					"decimeters", 
					DimensionAt(DimensionIndex.Length), 
					UnitSystemAt(UnitSystemIndex.Si), 
					10, 
					11, "DECIMETRE"),
                
                new CurrencyBasedUnit(
					"dollars", 
					DimensionAt(DimensionIndex.Currency), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					1, "DOLLAR"),
                
				new CurrencyBasedUnit(
					"dollarsPerFoot", 
					DimensionAt(DimensionIndex.CurrencyPerLength), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					0.3048, 
					0, "ONE_PER_FOOT"),
                
				new CurrencyBasedUnit(
					"dollarsPerMeter", 
					DimensionAt(DimensionIndex.CurrencyPerLength), 
					UnitSystemAt(UnitSystemIndex.Si),
					1, 
					1, "ONE_PER_METRE"),
                
				new CurrencyBasedUnit(
					"dollarsPerKiloWattHour", 
					DimensionAt(DimensionIndex.CurrencyPerEnergy), 
					UnitSystemAt(UnitSystemIndex.Both), 
					1, 
					1, "ONE_PER_KILOWATT_HOUR"),

				new Unit(
					"employee", 
					DimensionAt(DimensionIndex.Population), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					5, "EMPLOYEE"),
				
				new Unit(
					"fahrenheit", 
					DimensionAt(DimensionIndex.Temperature), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					new DegreesFahrenheitConverter(), 
					2, "DEGREE_FAHRENHEIT"),
			
				new Unit(
					"feet", 
					DimensionAt(DimensionIndex.Length), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					3.280839895, 
					5, "FOOT"),
                
				new Unit(
					"feetOfH2O", 
					DimensionAt(DimensionIndex.Pressure), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.33455255, 
					8, "FOOT_OF_H2O_CONVENTIONAL"),

				new Unit(
					"feetPerDay", 
					DimensionAt(DimensionIndex.SurfaceReactionRate), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					283464.56736, 
					3, ""),
			
				new Unit(
					"feetPerInch", 
					DimensionAt(DimensionIndex.Scale),
					UnitSystemAt(UnitSystemIndex.None), 
					8.333333333, 
					2, "FOOT_PER_INCH"),
			
			    new Unit(
					"footHorizontalPerFootVertical", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None), 
					new SlopeConverter(), 
					7, "FOOT_HORIZONTAL_PER_FOOT_VERTICAL"),
                
				new Unit(
					"footPer1000Feet", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None),	
					1000, 
					4, "FOOT_PER_1000_FOOT"),
			
				new Unit(
					"footPerFoot", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None),  
					new BaseUnitConverter(),
					5, "FOOT_PER_FOOT"),
			
				new Unit(
					"footPerMile", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None),
					5280, 
					8, "FOOT_PER_MILE"),
                
				new Unit(
					"footPoundals", 
					DimensionAt(DimensionIndex.Energy), 
					UnitSystemAt(UnitSystemIndex.None),	
					23.73, 
					4, "FOOT_POUNDAL"),                    

				new Unit(
					"footVerticalPerFootHorizontal", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None), 
					new BaseUnitConverter(),
					6, "FOOT_VERTICAL_PER_FOOT_HORIZONTAL"),
                
				new Unit(
					"gallons", 
					DimensionAt(DimensionIndex.Volume), 
					UnitSystemAt(UnitSystemIndex.None), 
					264.17205, 
					5, "GALLON"),
                
				new Unit(
					"gallonsPerDay", 
					DimensionAt(DimensionIndex.Flow),
					UnitSystemAt(UnitSystemIndex.None), 
					2.282446512e+07, 
					8, "GALLON_PER_DAY"),
                
				new Unit(
					"gallonsPerDayPerPSI", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterUS(2.282446512e+07),
					8, ""),
                
				new Unit(
					"gallonsPerMinute", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None),	
					15850.323, 
					19, "GALLON_PER_MINUTE"),
                
				new Unit(
					"gallonsPerMinutePerPSI", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterUS(15850.323),
					18, ""),
			
				new Unit(
					"gallonsPerSecond", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None),	
					264.17205, 
					7, "GALLON_PER_SECOND"),
                
				new Unit(
					"gallonsPerSecondPerPSI", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None),	
					new EmitterCoefficientConverterUS(264.17205),
					7, ""),
                
				new Unit(
					"gpdPerAcres",
					DimensionAt(DimensionIndex.FlowDensityPerArea), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					1069.070643, 
					8, "GALLON_PER_ACRE_PER_DAY"),

				new Unit(
					"gpdPerCapita", 
					DimensionAt(DimensionIndex.FlowDensityPerCapita),
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					0.264172, 
					1, ""),
                
				new Unit(
					"gpdPerSquareFeet", 
					DimensionAt(DimensionIndex.FlowDensityPerArea),
					UnitSystemAt(UnitSystemIndex.None), 
					0.0245423867, 
					7, "GALLON_PER_FOOT_SQUARED_PER_DAY"),
                
				new Unit(
					"gpdPerSquareMiles", 
					DimensionAt(DimensionIndex.FlowDensityPerArea),
					UnitSystemAt(UnitSystemIndex.None), 
					684202.474691, 
					9, "GALLON_PER_MILE_SQUARED_PER_DAY"),
                
				new Unit(
					"gpm", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					15850.323, 
					20, "GALLON_PER_MINUTE"),
                
				new Unit(
					"gpmPerAcres", 
					DimensionAt(DimensionIndex.FlowDensityPerArea), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.742410169, 
					5, "GALLON_PER_ACRE_PER_MINUTE"),
                
				new Unit(
					"gpmPerPSI", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					new EmitterCoefficientConverterUS(15850.323),
					19, ""),
                
				new Unit(
					"gpmPerSquareFeet",
					DimensionAt(DimensionIndex.FlowDensityPerArea), 
					UnitSystemAt(UnitSystemIndex.None), 
					1.7043324e-05, 
					4, "GALLON_PER_FOOT_SQUARED_PER_MINUTE"),
                
				new Unit(
					"gpmPerSquareMiles", 
					DimensionAt(DimensionIndex.FlowDensityPerArea),	
					UnitSystemAt(UnitSystemIndex.None), 
					475.1406074, 
					6, "GALLON_PER_MILE_SQUARED_PER_MINUTE"),

				new Unit(
					"gram", 
					DimensionAt(DimensionIndex.Mass), 
					UnitSystemAt(UnitSystemIndex.None), 
					1e+03, 
					2, "GRAM"),

				new Unit(
					"gramsPerDay", 
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					86.4, 
					18, "GRAM_PER_DAY"),
                
				new Unit(
					"gramsPerHour", 
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					3.6, 
					13, "GRAM_PER_HOUR"),
                
				new Unit(
					"gramsPerMinute", 
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None),	
					0.06, 
					8, "GRAM_PER_MINUTE"),
                
				new Unit(
					"gramsPerSecond", 
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.001, 
					3, "GRAM_PER_SECOND"),

				new Unit(
					"guest", 
					DimensionAt(DimensionIndex.Population), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					8, "GUEST"),
                
				new Unit(
					"hectares", 
					DimensionAt(DimensionIndex.Area), 
					UnitSystemAt(UnitSystemIndex.None), 
					1e-04, 
					4, "HECTARE"),
                
				new Unit(
					"hertz", 
					DimensionAt(DimensionIndex.ElectricalFrequency), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					1, "HERTZ"),
                
				new Unit(
					"horizontalPerVertical", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None),	
					new SlopeConverter(), 
					9, "HORIZONTAL_PER_VERTICAL"),
            
				new Unit(
					"horsepower", 
					DimensionAt(DimensionIndex.Power), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					1.34124, 
					3, "HORSEPOWER"),
                
				new Unit(
					"hours", 
					DimensionAt(DimensionIndex.Time), 
					UnitSystemAt(UnitSystemIndex.None), 	
					1, 
					3, "HOUR"),
            
				new Unit(
					"hundredCapita", 
					DimensionAt(DimensionIndex.Population),	
					UnitSystemAt(UnitSystemIndex.None), 	
					0.01, 
					3, "HUNDRED_CAPITA"),
            
				new Unit(
					"imperialGallonsPerDay", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None),	
					1.900535616e+07, 
					10, "GALLON_IMPERIAL_PER_DAY"),
                
				new Unit(
					"imperialGallonsPerMinute", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 	
					13198.164, 
					21, "GALLON_IMPERIAL_PER_MINUTE"),
                
				new Unit(
					"imperialGallonsPerSecond", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					219.9694, 
					9, "GALLON_IMPERIAL_PER_SECOND"),
			
				new Unit(
					"impGallons", 
					DimensionAt(DimensionIndex.Volume), 
					UnitSystemAt(UnitSystemIndex.None),	
					219.9694, 
					6, "GALLON_IMPERIAL"),
                
				new Unit(
					"imperialGallonsPerDayPerPSI", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None),
					new EmitterCoefficientConverterUS(1.900535616e+07),
					10, ""),
                
				new Unit(
					"imperialGallonsPerMinutePerPSI", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterUS(13198.164),
					20, ""),
				
				new Unit(
					"imperialGallonsPerSecondPerPSI", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None),	
					new EmitterCoefficientConverterUS(219.9694),
					9, ""),
                
				new Unit(
					"inches", 
					DimensionAt(DimensionIndex.Length), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					39.37007874, 
					8, "INCH"),
                
				new Unit(
					"inchesPerDay", 
					DimensionAt(DimensionIndex.RainfallIntensity), 
					UnitSystemAt(UnitSystemIndex.None), 
					56.69291376, 
					3, ""),
                
				new Unit(
					"inchesPerHour", 
					DimensionAt(DimensionIndex.RainfallIntensity), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					2.36220474, 	
					4, "INCH_PER_HOUR"),
                
				new Unit(
					"inchesPerMinute", 
					DimensionAt(DimensionIndex.RainfallIntensity), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.039370079, 
					5, "INCH_PER_MINUTE"),
                
				new Unit(
					"inchPerFoot", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None), 
					12, 
					11, "INCH_PER_FOOT"),
                
				new Unit(
					"infiltrationRateCentimetersPerDay", 
					DimensionAt(DimensionIndex.InfiltrationRate), 
					UnitSystemAt(UnitSystemIndex.None),
					6*24, 
					7, ""),
                
				new Unit(
					"infiltrationRateCentimetersPerHour",
					DimensionAt(DimensionIndex.InfiltrationRate), 
					UnitSystemAt(UnitSystemIndex.None),
					6, 
					9, "CENTIMETRE_PER_HOUR"),
                
				new Unit(
					"infiltrationRateCentimetersPerMinute",
					DimensionAt(DimensionIndex.InfiltrationRate), 
					UnitSystemAt(UnitSystemIndex.None),
					0.1, 
					2, "CENTIMETRE_PER_MINUTE"),
                
				new Unit(
					"infiltrationRateInchesPerDay",
					DimensionAt(DimensionIndex.InfiltrationRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					56.69291376, 
					3, ""),
                
				new Unit(
					"infiltrationRateInchesPerHour", 
					DimensionAt(DimensionIndex.InfiltrationRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					2.36220474, 
					4, "INCH_PER_HOUR"),
                
				new Unit(
					"infiltrationRateInchesPerMinute", 
					DimensionAt(DimensionIndex.InfiltrationRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.039370079, 
					5, "INCH_PER_MIN"),
                
				new Unit(
					"infiltrationRateMillimetersPerDay", 
					DimensionAt(DimensionIndex.InfiltrationRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					1440, 
					6, ""),
                
				new Unit(
					"infiltrationRateMillimetersPerHour",
					DimensionAt(DimensionIndex.InfiltrationRate), 
					UnitSystemAt(UnitSystemIndex.None), 	
					60, 
					8, ""),
                
				new Unit(
					"infiltrationRateMillimetersPerMinute",
					DimensionAt(DimensionIndex.InfiltrationRate),
					UnitSystemAt(UnitSystemIndex.None),	
					1, 
					1, ""),

				new Unit(
					"joules",
					DimensionAt(DimensionIndex.Energy), 
					UnitSystemAt(UnitSystemIndex.None),  
					1, 
					1, "JOULE"),
			
				new Unit(
					"kilograms", 
					DimensionAt(DimensionIndex.Mass),
					UnitSystemAt(UnitSystemIndex.None),	
					1, 
					1, "KILOGRAM"),
                
				new Unit(
					"kilogramsPerDay",
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.0864, 
					19, "KILOGRAM_PER_DAY"),
                
				new Unit(
					"kilogramsPerHour",
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.0036, 
					14, "KILOGRAM_PER_HOUR"),
                
				new Unit(
					"kilogramsPerMinute", 
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					6e-05, 
					9, "KILOGRAM_PER_MINUTE"),
                
				new Unit(
					"kilogramsPerSecond", 
					DimensionAt(DimensionIndex.MassRate),
					UnitSystemAt(UnitSystemIndex.None), 
					1e-06, 
					4, "KILOGRAM_PER_SECOND"),
            
				new Unit(
					"kilogramsPerSquareCentimeter", 
					DimensionAt(DimensionIndex.Pressure),
					UnitSystemAt(UnitSystemIndex.None), 
					0.01019716, 
					5, "KILOGRAM_FORCE_PER_CENTIMETRE_SQUARED"),
                
				new Unit(
					"kiloJoules",
					DimensionAt(DimensionIndex.Energy), 
					UnitSystemAt(UnitSystemIndex.None), 
					1e-03, 
					2, "KILOJOULE"),
                
				new Unit(
					"kilometers", 
					DimensionAt(DimensionIndex.Length), 
					UnitSystemAt(UnitSystemIndex.Si),
					1e-03, 
					2, "KILOMETRE"),
                
				new Unit(
					"kiloNewtonsPerCubicMeter", 
					DimensionAt(DimensionIndex.SpecificWeight), 
					UnitSystemAt(UnitSystemIndex.None), 
					1e-03, 
					2, "KILONEWTON_PER_METRE_CUBED"),
                
				new Unit(
					"kiloPascals", 
					DimensionAt(DimensionIndex.Pressure), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					3, "KILOPASCAL"),

				new Unit(
					"kiloWattHours", 
					DimensionAt(DimensionIndex.Energy), 
					UnitSystemAt(UnitSystemIndex.Both), 
					2.7777777777777776e-07, 
					3, "KILOWATT_HOUR"),
                    
				new Unit(
					"kilowatts", 
					DimensionAt(DimensionIndex.Power), 	
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					2, "KILOWATT"),
                    
				new Unit(
					"liters", 
					DimensionAt(DimensionIndex.Volume), 
					UnitSystemAt(UnitSystemIndex.None), 
					1000, 
					2, "LITRE"),
                    
				new Unit(
					"litersPerCapitaPerDay", 
					DimensionAt(DimensionIndex.FlowDensityPerCapita), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1, 
					2, "LITRE_PER_DAY"),
                    
				new Unit(
					"litersPerDay", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					8.64e+07, 
					1, "LITRE_PER_DAY"),
                    
				new Unit(
					"litersPerDayPerMetersOfH2O",
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterSI(8.64e+07), 
					1, ""),
                    
				new Unit(
					"litersPerMinute",
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					60000, 
					14, "LITRE_PER_MINUTE"),
                    
				new Unit(
					"litersPerMinutePerMetersOfH2O",
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterSI(60000), 
					13, ""),
			
				new Unit(
					"litersPerSecond", 
					DimensionAt(DimensionIndex.Flow),
					UnitSystemAt(UnitSystemIndex.Si),
					1000, 
					3, "LITRE_PER_SECOND"),
                    
				new Unit(
					"litersPerSecondPerMetersOfH2O", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1000, 
					3, ""),
                    
				new Unit(
					"litersPerHectaresPerDay", 
					DimensionAt(DimensionIndex.FlowDensityPerArea), 
					UnitSystemAt(UnitSystemIndex.None), 
					10000, 
					12, "LITRE_PER_HECTARE_PER_DAY"),
                    
				new Unit(
					"litersPerSquareKilometerPerDay", 
					DimensionAt(DimensionIndex.FlowDensityPerArea), 
					UnitSystemAt(UnitSystemIndex.None), 
					1e+06, 
					11, "LITRE_PER_KILOMETRE_SQUARED_PER_DAY"),
                    
				new Unit(
					"litersPerSquareMeterPerDay", 
					DimensionAt(DimensionIndex.FlowDensityPerArea), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1, 
					10, "LITRE_PER_METRE_SQUARED_PER_DAY"),

				new Unit(
					"megaLitersPerDay", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					86.4, 
					2, "MEGA_LITRE_PER_DAY"),
                    
				new Unit(
					"megaLitersPerDayPerMetersOfH2O",
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterSI(86.4), 
					2, ""),              
					
				new Unit(
					"meterHorizontalPerMeterVertical", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None), 
					new SlopeConverter(), 
					15, "METRE_HORIZONTAL_PER_METRE_VERTICAL"),

				new Unit(
					"meterPerKilometer",
					DimensionAt(DimensionIndex.Slope),
					UnitSystemAt(UnitSystemIndex.None), 	
					1000, 
					12, "METRE_PER_KILOMETRE"),
			
				new Unit(
					"meterPerMeter", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None), 
					new BaseUnitConverter(), 
					13, "METRE_PER_METRE"),
                    
				new Unit(
					"meters", 
					DimensionAt(DimensionIndex.Length), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1, 
					1, "METRE"),
                    
				new Unit(
					"metersOfH2O", 
					DimensionAt(DimensionIndex.Pressure), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.101972, 
					4, "METRE_OF_H2O_CONVENTIONAL"),
                    
				new Unit(
					"metersPerCm", 
					DimensionAt(DimensionIndex.Scale), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					1, "METRE_PER_CENTIMETRE"),
                    
				new Unit(
					"metersPerDay",
					DimensionAt(DimensionIndex.SurfaceReactionRate), 
					UnitSystemAt(UnitSystemIndex.Si), 
					60*60*24, 
					2, ""),
                    
				new Unit(
					"metersPerSecond", 
					DimensionAt(DimensionIndex.SurfaceReactionRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					1, "METRE_PER_SECOND"),
                    
				new Unit(
					"meterVerticalPerMeterHorizontal", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None), 
					new BaseUnitConverter(), 
					14, "METRE_VERTICAL_PER_METRE_HORIZONTAL"),
                    
				new Unit(
					"mfeet", 
					DimensionAt(DimensionIndex.Length), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					3280.839895, 
					6, "MILLIFOOT"),
                    
				new Unit(
					"mgd", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					22.82446512, 
					26, "MILLION_GALLON_PER_DAY"),
                    
				new Unit(
					"mgdPerPSI", 
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterUS(22.82446512),
					21, ""),
                    
				new Unit(
					"mgdImperial",
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					19.00535616, 
					27, "MILLION_GALLON_IMPERIAL_PER_DAY"),
                    
				new Unit(
					"mgdImperialPerPSI",
					DimensionAt(DimensionIndex.EmitterCoefficient), 
					UnitSystemAt(UnitSystemIndex.None), 
					new EmitterCoefficientConverterUS(19.00535616),
					22, ""),
                    
				new Unit(
					"microgramsPerDay",
					DimensionAt(DimensionIndex.MassRate),
					UnitSystemAt(UnitSystemIndex.None), 
					8.64e+07, 
					16, "MICROGRAM_PER_DAY"),
					
				new Unit(
					"microgramsPerHour",
					DimensionAt(DimensionIndex.MassRate),
					UnitSystemAt(UnitSystemIndex.None), 
					3.6e+06, 
					11, "MICROGRAM_PER_HOUR"),
                    
				new Unit(
					"microgramsPerLiter", 
					DimensionAt(DimensionIndex.Concentration), 
					UnitSystemAt(UnitSystemIndex.None), 
					1000, 
					1, "MICROGRAM_PER_LITRE"),
                    
				new Unit(
					"microgramsPerLiterNPerDay",
					DimensionAt(DimensionIndex.NthOrderBulkReactionRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					8.64e+07, 
					2, ""),
                    
				new Unit(
					"microgramsPerLiterNPerSecond",
					DimensionAt(DimensionIndex.NthOrderBulkReactionRate), 
					UnitSystemAt(UnitSystemIndex.None),
					1000,
					1, ""),

				new Unit(
					"microgramsPerMinute", 
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					60000, 
					6, "MICROGRAM_PER_MINUTE"),
			
				new Unit(
					"microgramsPerSecond", 
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None),
					1000, 
					1, "MICROGRAM_PER_SECOND"),
                    
				new Unit(
					"microgramsPerSquareFeetPerDay", 
					DimensionAt(DimensionIndex.ZeroOrderSurfaceReactionRate),
					UnitSystemAt(UnitSystemIndex.None), 
					8.026822967e+06, 
					3, ""),
                    
				new Unit(
					"microgramsPerSquareMeterPerDay",
					DimensionAt(DimensionIndex.ZeroOrderSurfaceReactionRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					8.64e+07, 
					2, ""),
                    
				new Unit(
					"microgramsPerSquareMeterPerSecond", 
					DimensionAt(DimensionIndex.ZeroOrderSurfaceReactionRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					1000, 
					1, ""),
                    
				new Unit(
					"miles", 
					DimensionAt(DimensionIndex.Length),
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					0.0006213711922, 
					10, "MILE"),
                    
				new Unit(
					"millifeet", 
					DimensionAt(DimensionIndex.Length), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					3280.839895, 
					7, "MILLIFOOT"),
                    
				new Unit(
					"milligram", 
					DimensionAt(DimensionIndex.Mass), 
					UnitSystemAt(UnitSystemIndex.None), 
					1000000.0, 
					3, "MILLIGRAM"),
                    
				new Unit(
					"milliGramsPerDay", 
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					86400, 
					17, "MILLIGRAM_PER_DAY"),
                    
				new Unit(
					"milliGramsPerHour", 
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					3600, 
					12, "MILLIGRAM_PER_HOUR"),
                    
				new Unit(
					"milliGramsPerLiter", 
					DimensionAt(DimensionIndex.Concentration), 
					UnitSystemAt(UnitSystemIndex.Both), 
					1, 
					3, "MILLIGRAM_PER_LITRE"),
                    
				new Unit(
					"milliGramsPerLiterNPerDay",
					DimensionAt(DimensionIndex.NthOrderBulkReactionRate), 
					UnitSystemAt(UnitSystemIndex.Si), 
					86400, 
					6, ""),
			
				new Unit(
					"milliGramsPerLiterNPerSecond", 
					DimensionAt(DimensionIndex.NthOrderBulkReactionRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					5, ""),
                    
				new Unit(
					"milliGramsPerMinute", 
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					60, 
					7, "MILLIGRAM_PER_MINUTE"),
                    
				new Unit(
					"milliGramsPerSecond", 
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.Both), 
					1, 
					2, "MILLIGRAM_PER_SECOND"),
                    
				new Unit(
					"milliGramsPerSquareFeetPerDay", 
					DimensionAt(DimensionIndex.ZeroOrderSurfaceReactionRate),
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					8026.822967,
					6, ""),
                    
				new Unit(
					"milliGramsPerSquareMeterPerDay", 
					DimensionAt(DimensionIndex.ZeroOrderSurfaceReactionRate), 
					UnitSystemAt(UnitSystemIndex.Si), 
					86400, 
					5, ""),
                    
				new Unit(
					"milliGramsPerSquareMeterPerSecond", 
					DimensionAt(DimensionIndex.ZeroOrderSurfaceReactionRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					4, ""),
			
				new Unit(
					"millimeterHorizontalPerMeterVertical",
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None), 
					1000*100, 
					18, "MILLIMETRE_HORIZONTAL_PER_METRE_VERTICAL"),
			
				new Unit(
					"millimeterPerMeter", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None), 
					1000, 
					16, "MILLIMETRE_PER_METRE"),
                    
				new Unit(
					"millimeters",
					DimensionAt(DimensionIndex.Length), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1000, 
					4, "MILLIMETRE"),
                    
				new Unit(
					"millimetersOfH2O", 
					DimensionAt(DimensionIndex.Pressure), 
					UnitSystemAt(UnitSystemIndex.None), 
					101.972, 
					2, "MILLIMETRE_OF_H2O_CONVENTIONAL"),
                    
				new Unit(
					"milliMetersPerDay",
					DimensionAt(DimensionIndex.RainfallIntensity), 
					UnitSystemAt(UnitSystemIndex.None), 
					1440, 
					6, ""),
                    
				new Unit(
					"milliMetersPerHour",
					DimensionAt(DimensionIndex.RainfallIntensity), 
					UnitSystemAt(UnitSystemIndex.Si), 
					60, 
					8, ""),
                    
				new Unit(
					"milliMetersPerMinute", 
					DimensionAt(DimensionIndex.RainfallIntensity),
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					1, ""),
                    
				new Unit(
					"millimeterVerticalPerMeterHorizontal", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None), 
					1000, 
					17, "MILLIMETRE_VERTICAL_PER_METRE_HORIZONTAL"),
                    
				new Unit(
					"millionGallons", 
					DimensionAt(DimensionIndex.Volume), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.00026417205, 
					11, "MILLION_GALLON"),

				new Unit(
					"millionLiters",
					DimensionAt(DimensionIndex.Volume), 
					UnitSystemAt(UnitSystemIndex.None), 
					1.000000000e-03, 
					14, "MILLION_LITRE"),
			
				new Unit(
					"minutes", 
					DimensionAt(DimensionIndex.Time), 
					UnitSystemAt(UnitSystemIndex.None),
					60, 
					2, "MINUTE"),
                    
				new Unit(
					"newtonsPerCubicMeter", 
					DimensionAt(DimensionIndex.SpecificWeight), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1, 
					1, "NEWTON_PER_METRE_CUBED"),

				new Unit(
					"newtonsPerSquareMeter", 
					DimensionAt(DimensionIndex.Pressure), 
					UnitSystemAt(UnitSystemIndex.None), 
					1000, 
					1, "NEWTON_PER_METRE_SQUARED"),
                    
				new Unit(
					"oneOverSlope", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None),	
					new SlopeConverter(), 
					2, "ONE_OVER_SLOPE"),
			
				new Unit(
					"partsPerBillion", 
					DimensionAt(DimensionIndex.Concentration), 
					UnitSystemAt(UnitSystemIndex.None), 
					1000, 
					2, "PARTS_PER_BILLION"),
                    
				new Unit(
					"partsPerBillionNPerDay",
					DimensionAt(DimensionIndex.NthOrderBulkReactionRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					(1000*86400), 
					4, ""),
                    
				new Unit(
					"partsPerBillionNPerSecond",
					DimensionAt(DimensionIndex.NthOrderBulkReactionRate), 
					UnitSystemAt(UnitSystemIndex.None),	
					(1000*1), 
					3, ""),
                    
				new Unit(
					"partsPerMillion", 
					DimensionAt(DimensionIndex.Concentration), 
					UnitSystemAt(UnitSystemIndex.None), 
					1,
					4, "PARTS_PER_MILLION"),
                    
				new Unit(
					"partsPerMillionNPerDay",
					DimensionAt(DimensionIndex.NthOrderBulkReactionRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					(1*86400),
					8, ""),
                    
				new Unit(
					"partsPerMillionNPerSecond",
					DimensionAt(DimensionIndex.NthOrderBulkReactionRate),
					UnitSystemAt(UnitSystemIndex.None), 
					(1*1), 
					7, ""),

				new Unit(
					"passenger", 
					DimensionAt(DimensionIndex.Population),
					UnitSystemAt(UnitSystemIndex.None),	
					1, 
					6, "PASSENGER"),
                    
				new Unit(
					"perDay", 
					DimensionAt(DimensionIndex.ReactionRate), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					1*60*60*24, 
					2, ""),
                    
				new Unit(
					"percentPercent", 
					DimensionAt(DimensionIndex.Percent), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					1, "PERCENT_PERCENT"),
                    
				new Unit(
					"percentSlope", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None), 
					100, 
					1, "PERCENT_SLOPE"),
                    
				new Unit(
					"perSecond",
					DimensionAt(DimensionIndex.ReactionRate), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1, 
					1, "HERTZ"),

				new Unit(
					"person",
					DimensionAt(DimensionIndex.Population), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					7, "PERSON"),
                    
				new Unit(
					"personsPerAcre", 
					DimensionAt(DimensionIndex.PopulationDensityPerArea),
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					4046.8564464278, 
					2, "PERSON_PER_ACRE"),
                    
				new Unit(
					"personsPerSquareFeet", 
					DimensionAt(DimensionIndex.PopulationDensityPerArea),
					UnitSystemAt(UnitSystemIndex.None), 
					0.09290304, 
					1, "PERSON_PER_FOOT_SQUARED"),
                    
				new Unit(
					"personsPerSquareKilometer", 
					DimensionAt(DimensionIndex.PopulationDensityPerArea), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1e+06, 
					5, "PERSON_PER_KILOMETRE_SQUARED"),
                    
				new Unit(
					"personsPerHectares", 
					DimensionAt(DimensionIndex.PopulationDensityPerArea),
					UnitSystemAt(UnitSystemIndex.None), 
					10000, 
					6, "PERSON_PER_HECTARE"),
                    
				new Unit(
					"personsPerSquareMeter", 
					DimensionAt(DimensionIndex.PopulationDensityPerArea), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					4, "PERSON_PER_METRE_SQUARED"),
                    
				new Unit(
					"personsPerSquareMile", 
					DimensionAt(DimensionIndex.PopulationDensityPerArea), 
					UnitSystemAt(UnitSystemIndex.None), 
					2.5899881005586707e+06, 
					3, "PERSON_PER_MILE_SQUARED"),
                    
				new Unit(
					"pounds", 
					DimensionAt(DimensionIndex.Mass), 
					UnitSystemAt(UnitSystemIndex.None), 
					2.2046226, 
					4, "POUND"),
                    
				new Unit(
					"poundsForcePerCubicFoot", 
					DimensionAt(DimensionIndex.SpecificWeight), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					0.006365882, 
					3, "POUND_FORCE_PER_FOOT_CUBED"),
					
				new Unit(
					"poundsPerCubicFoot", 
					DimensionAt(DimensionIndex.Concentration), 
					UnitSystemAt(UnitSystemIndex.None), 
					6.242621e-05, 
					5, "POUND_PER_FOOT_CUBED"),
                    
				new Unit(
					"poundsPerCubicFootNPerDay", 
					DimensionAt(DimensionIndex.NthOrderBulkReactionRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					9.11336779, 
					10, ""),
                    
				new Unit(
					"poundsPerCubicFootNPerSecond", 
					DimensionAt(DimensionIndex.NthOrderBulkReactionRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					6.242621e-05, 
					9, ""),
                    
				new Unit(
					"poundsPerDay", 
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.1904793926, 
					20, "POUND_PER_DAY"),
                    
				new Unit(
					"poundsPerHour",
					DimensionAt(DimensionIndex.MassRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.00793664136, 
					15, "POUND_PER_HOUR"),
                    
				new Unit(
					"poundsPerMillionGallons", 
					DimensionAt(DimensionIndex.Concentration), 
					UnitSystemAt(UnitSystemIndex.None), 
					8.3452, 
					6, "POUND_PER_MILLION_GALLON"),
                    
				new Unit(
					"poundsPerMillionGallonsNPerDay", 
					DimensionAt(DimensionIndex.NthOrderBulkReactionRate), 
					UnitSystemAt(UnitSystemIndex.None),
					721025.28, 
					12, ""),
			
				new Unit(
					"poundsPerMillionGallonsNPerSecond", 
					DimensionAt(DimensionIndex.NthOrderBulkReactionRate),
					UnitSystemAt(UnitSystemIndex.None), 
					8.3452, 
					11, ""),
			
				new Unit(
					"poundsPerMinute", 
					DimensionAt(DimensionIndex.MassRate),
					UnitSystemAt(UnitSystemIndex.None), 
					0.000132277356, 
					10, "POUND_PER_MINUTE"),
                    
				new Unit(
					"poundsPerSecond", 
					DimensionAt(DimensionIndex.MassRate),
					UnitSystemAt(UnitSystemIndex.None), 
					2.2046226e-06, 
					5, "POUND_PER_SECOND"),
                    
				new Unit(
					"poundsPerSquareFoot", 
					DimensionAt(DimensionIndex.Pressure), 
					UnitSystemAt(UnitSystemIndex.None), 
					20.8854, 
					7, "POUND_FORCE_PER_FOOT_SQUARED"),
                    
				new Unit(
					"poundsPerSquareInch", 
					DimensionAt(DimensionIndex.Pressure),
					UnitSystemAt(UnitSystemIndex.None), 
					0.145037738, 
					9, "POUND_FORCE_PER_INCH_SQUARED"),
                    
				new Unit(
					"psi", 
					DimensionAt(DimensionIndex.Pressure), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.145037738, 
					10, "POUND_FORCE_PER_INCH_SQUARED"),

				new Unit(
					"resident", 
					DimensionAt(DimensionIndex.Population), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					9, "RESIDENT"),
                    
				new Unit(
					"rpm", 
					DimensionAt(DimensionIndex.RotationalFrequency), 
					UnitSystemAt(UnitSystemIndex.None), 
					1.0000000000000000, 
					1, "REVOLUTION_PER_MINUTE"),
                    
				new Unit(
					"seconds",
					DimensionAt(DimensionIndex.Time), 
					UnitSystemAt(UnitSystemIndex.None), 
					3600, 
					1, "SECOND"),
                    
				new Unit(
					"squareCentimeters", 
					DimensionAt(DimensionIndex.Area), 
					UnitSystemAt(UnitSystemIndex.None), 
					10000, 
					2, "CENTIMETRE_SQUARED"),
                    
				new Unit(
					"squareFeet", 
					DimensionAt(DimensionIndex.Area),
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					10.7639104, 
					7, "FOOT_SQUARED"),
                    
				new Unit(
					"squareFeetPerSecond", 
					DimensionAt(DimensionIndex.Diffusivity), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					10.76391, 
					2, "FOOT_SQUARED_PER_SECOND"),
                    
				new Unit(
					"squareInches",
					DimensionAt(DimensionIndex.Area),
					UnitSystemAt(UnitSystemIndex.None), 
					1550.0031, 
					6, "INCH_SQUARED"),
                    
				new Unit(
					"squareKilometers",
					DimensionAt(DimensionIndex.Area), 
					UnitSystemAt(UnitSystemIndex.None),
					1e-06, 
					5, "KILOMETRE_SQUARED"),
                    
				new Unit(
					"squareMeters",
					DimensionAt(DimensionIndex.Area), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1, 
					3, "METRE_SQUARED"),
                    
				new Unit(
					"squareMetersPerSecond",
					DimensionAt(DimensionIndex.Diffusivity), 
					UnitSystemAt(UnitSystemIndex.Si),
					1, 
					1, "METRE_SQUARED_PER_SECOND"),
                    
				new Unit(
					"squareMiles",
					DimensionAt(DimensionIndex.Area), 
					UnitSystemAt(UnitSystemIndex.None), 
					3.86102159e-07, 
					11, "MILE_SQUARED"),
                    
				new Unit(
					"squareMillimeters", 
					DimensionAt(DimensionIndex.Area), 
					UnitSystemAt(UnitSystemIndex.None), 
					1e+06, 
					1, "MILLIMETRE_SQUARED"),
                    
				new Unit(
					"squareYards", 
					DimensionAt(DimensionIndex.Area), 
					UnitSystemAt(UnitSystemIndex.None), 
					1.19599005, 
					9, "YARD_SQUARED"),
                
				new Unit(
					"stokes", 
					DimensionAt(DimensionIndex.Diffusivity), 
					UnitSystemAt(UnitSystemIndex.None), 
					10000, 
					3, "STOKE"),
                
				new Unit(
					"student", 
					DimensionAt(DimensionIndex.Population), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					10, "STUDENT"),
                
				new Unit(
					"thousandCapita", 
					DimensionAt(DimensionIndex.Population), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.001, 
					2, "THOUSAND_CAPITA"),
                
				new Unit(
					"thousandGallons", 
					DimensionAt(DimensionIndex.Volume), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.26417205, 
					12, "THOUSAND_GALLON"),
                
				new Unit(
					"thousandLiters", 
					DimensionAt(DimensionIndex.Volume), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					13, "THOUSAND_LITRE"),
                
				new Unit(
					"thousandSquareFeet", 
					DimensionAt(DimensionIndex.Area), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.01076391, 
					8, "THOUSAND_FOOT_SQUARED"),
                
				new Unit(
					"unitlessPercent", 
					DimensionAt(DimensionIndex.Percent), 
					UnitSystemAt(UnitSystemIndex.None),	
					0.01, 
					2, "UNITLESS_PERCENT"),

				new Unit(
					"unitlessUnit", 
					DimensionAt(DimensionIndex.Unitless), 
					UnitSystemAt(UnitSystemIndex.None), 
					1, 
					0, "UNITLESS_UNIT"),
                
				new Unit(
					"velocityCentimetersPerHour", 
					DimensionAt(DimensionIndex.Velocity),
					UnitSystemAt(UnitSystemIndex.None), 	
					360000, 
					1, "CENTIMETRE_PER_HOUR"),
                
				new Unit(
					"velocityCentimetersPerMinute", 
					DimensionAt(DimensionIndex.Velocity),
					UnitSystemAt(UnitSystemIndex.None), 
					6000, 
					2, "CENTIMETRE_PER_MINUTE"),
                
				new Unit(
					"velocityCentimetersPerSecond", 
					DimensionAt(DimensionIndex.Velocity),
					UnitSystemAt(UnitSystemIndex.None), 
					100, 
					3, "CENTIMETRE_PER_SECOND"),
                
				new Unit(
					"velocityFeetPerHour", 
					DimensionAt(DimensionIndex.Velocity),
					UnitSystemAt(UnitSystemIndex.None), 	
					11811.0234, 
					9, "FOOT_PER_HOUR"),
                
				new Unit(
					"velocityFeetPerMinute", 
					DimensionAt(DimensionIndex.Velocity), 
					UnitSystemAt(UnitSystemIndex.None), 
					196.85039, 
					11, "FOOT_PER_MINUTE"),
                
				new Unit(
					"velocityFeetPerSecond", 
					DimensionAt(DimensionIndex.Velocity),
					UnitSystemAt(UnitSystemIndex.None), 
					3.2808399, 
					13, "FOOT_PER_SECOND"),
                
				new Unit(
					"velocityInchesPerHour", 
					DimensionAt(DimensionIndex.Velocity),
					UnitSystemAt(UnitSystemIndex.None), 	
					141732.3, 
					8, "INCH_PER_HOUR"),
                
				new Unit(
					"velocityInchesPerMinute", 
					DimensionAt(DimensionIndex.Velocity), 
					UnitSystemAt(UnitSystemIndex.None), 
					2362.20474, 
					10, "INCH_PER_MINUTE"),
                
				new Unit(
					"velocityInchesPerSecond", 
					DimensionAt(DimensionIndex.Velocity),
					UnitSystemAt(UnitSystemIndex.None), 
					39.370079, 
					12, "INCH_PER_SECOND"),
                
				new Unit(
					"velocityKilometersPerHour", 
					DimensionAt(DimensionIndex.Velocity), 
					UnitSystemAt(UnitSystemIndex.None), 	
					3.6, 
					6, "KILOMETRE_PER_HOUR"),
                
				new Unit(
					"velocityKnot", 
					DimensionAt(DimensionIndex.Velocity), 
					UnitSystemAt(UnitSystemIndex.None), 
					1.942606763, 
					16, "KNOT"),
                
				new Unit(
					"velocityKnotInternational", 
					DimensionAt(DimensionIndex.Velocity), 
					UnitSystemAt(UnitSystemIndex.None), 
					1.94384448, 
					15, "KNOT_INTERNATIONAL"),
                
				new Unit(
					"velocityMetersPerHour", 
					DimensionAt(DimensionIndex.Velocity), 
					UnitSystemAt(UnitSystemIndex.None),	
					1000*(60*60) / 1000, 
					4, "METRE_PER_HOUR"),
                
				new Unit(
					"velocityMetersPerMinute", 
					DimensionAt(DimensionIndex.Velocity), 
					UnitSystemAt(UnitSystemIndex.None), 
					1000*(60) / 1000, 
					5, "METRE_PER_MINUTE"),
                
				new Unit(
					"velocityMetersPerSecond", 
					DimensionAt(DimensionIndex.Velocity), 
					UnitSystemAt(UnitSystemIndex.None), 
					1000*(1) / 1000, 
					7, "METRE_PER_SECOND"),
                
				new Unit(
					"velocityMilePerHour", 
					DimensionAt(DimensionIndex.Velocity), 
					UnitSystemAt(UnitSystemIndex.None),	
					2.2369363, 
					14, "MILE_PER_HOUR"),
                
				new Unit(
					"verticalPerHorizontal", 
					DimensionAt(DimensionIndex.Slope), 
					UnitSystemAt(UnitSystemIndex.None), 
					new BaseUnitConverter(), 
					10, "VERTICAL_PER_HORIZONTAL"),
				
				new Unit(
					"watts", 
					DimensionAt(DimensionIndex.Power), 
					UnitSystemAt(UnitSystemIndex.None),	
					1000, 
					1, "WATT"),
                
				new Unit(
					"weircoefficientSi", 
					DimensionAt(DimensionIndex.WeirCoefficient), 
					UnitSystemAt(UnitSystemIndex.Si), 
					0.5520735, 
					1, ""),
                
				new Unit(
					"weircoefficientUs", 
					DimensionAt(DimensionIndex.WeirCoefficient), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					1, 
					2, ""),

				new Unit(
					"yards", 
					DimensionAt(DimensionIndex.Length), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					1.0936133, 
					9, "YARD"),
			
				new Unit(
					"years", 
					DimensionAt(DimensionIndex.Time), 
					UnitSystemAt(UnitSystemIndex.None), 
					0.00011415525114155251, 
					5, "YEAR"),

				new Unit(
					"millionLitersPerDay",
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					86.4,
					28, "MILLION_LITRE_PER_DAY"),

				new Unit(
					"perMinute",
					DimensionAt(DimensionIndex.ReactionRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					1*60, 
					3, ""),
								
				new Unit(
					"inchMiles",
					DimensionAt(DimensionIndex.DiameterLength), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					1,
					1, "INCH_MILE"),

				new Unit(
					"inchFeet",
					DimensionAt(DimensionIndex.DiameterLength), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					5280.0,
					2, "INCH_FOOT"),

				new Unit(
					"footMiles",
					DimensionAt(DimensionIndex.DiameterLength), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					1.0/12.0,
					3, "FOOT_MILE"),

				new Unit(
					"footFeet",
					DimensionAt(DimensionIndex.DiameterLength), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					5280.0/12.0,
					4, "FOOT_FOOT"),

				new Unit(
					"millimeterMeters",
					DimensionAt(DimensionIndex.DiameterLength), 
					UnitSystemAt(UnitSystemIndex.Si),
					40877.3376,
					5, "MILLIMETRE_METRE"),

				new Unit(
					"millimeterKilometers",
					DimensionAt(DimensionIndex.DiameterLength), 
					UnitSystemAt(UnitSystemIndex.Si),
					40.8773376,
					6, "MILLIMETRE_KILOMETRE"),

				new Unit(
					"meterMeters",
					DimensionAt(DimensionIndex.DiameterLength), 
					UnitSystemAt(UnitSystemIndex.Si),
					40.8773376,
					7, "METRE_METRE"),

				new Unit(
					"meterKilometers",
					DimensionAt(DimensionIndex.DiameterLength), 
					UnitSystemAt(UnitSystemIndex.Si),
					0.040877338,
					8, "METRE_KILOMETRE"),

				new Unit(
					"inchMeters",
					DimensionAt(DimensionIndex.DiameterLength), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					1609.344,
					9, "INCH_METRE"),

				new Unit(
					"millimeterMiles",
					DimensionAt(DimensionIndex.DiameterLength), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					25.4,
					10, "MILLIMETRE_MILE"),

				new Unit(
					"poundsPerAcre",
					DimensionAt(DimensionIndex.MassPerArea), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					1,
					1, "POUND_PER_ACRE"),

				new Unit(
					"kilogramsPerHectare",
					DimensionAt(DimensionIndex.MassPerArea), 
					UnitSystemAt(UnitSystemIndex.Si),
					1.12085116518377,
					2, "KILOGRAM_PER_HECTARE"),

				new CurrencyBasedUnit(
					"dollarsPerKiloWatt", 
					DimensionAt(DimensionIndex.CurrencyPerPower), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1, 						                              
					1, "ONE_PER_KILOWATT"),

				new Unit(
					"poundSquareFeet",
					DimensionAt(DimensionIndex.Inertia), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					1,
					1, "POUND_FORCE_FOOT_SQUARED"),

				new Unit(
					"newtonSquareMeters",
					DimensionAt(DimensionIndex.Inertia), 
					UnitSystemAt(UnitSystemIndex.Si),
					0.41325322,
					2, "NEWTON_METRE_SQUARED"),

				new CurrencyBasedUnit( 
					"dollarsPerHorsepower",
					DimensionAt(DimensionIndex.CurrencyPerPower), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					0.745699872, 
					2, "ONE_PER_HORSEPOWER"),

				new CurrencyBasedUnit(
					"dollarsPerCubicCentimeters", 
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1e-06, 
					1, "ONE_PER_CENTIMETRE_CUBED"),
                
				new CurrencyBasedUnit(
					"dollarsPerLiters", 
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1e-03, 
					2, "ONE_PER_LITRE"),

				new CurrencyBasedUnit(
					"dollarsPerCubicMeters", 
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1, 
					3, "ONE_PER_METRE_CUBED"),

				new CurrencyBasedUnit(
					"dollarsPerCubicInches", 
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1.6387065099582555e-05, 
					4, "ONE_PER_INCH_CUBED"),

				new CurrencyBasedUnit(
					"dollarsPerGallons", 
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si), 
					0.003785411817790716, 
					5, "ONE_PER_GALLON"),

				new CurrencyBasedUnit(
					"dollarsPerImpGallons", 
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si), 
					0.004546086864809378, 
					6, "ONE_PER_IMPERIAL_GALLON"),

				new CurrencyBasedUnit(
					"dollarsPerCubicFeet", 
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si), 
					0.028316846368677356, 
					7, "ONE_PER_FOOT_CUBED"),

				new CurrencyBasedUnit(
					"dollarsPerCubicYards", 
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si), 
					0.7645548692741148,
					8, "ONE_PER_YARD_CUBED"),

				new CurrencyBasedUnit(
					"dollarsPerAcreInches", 
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si), 
					102.78971280554242, 
					9, "ONE_PER_ACRE_INCH"), 

				new CurrencyBasedUnit(
					"dollarsPerAcreFeet", 
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1233.5019119279634,
					10, "ONE_PER_ACRE_FOOT"),

				new CurrencyBasedUnit( 
					"dollarsPerMillionGallons",
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si),
					3785.0113550340648,
					11, "ONE_PER_MILLION_GALLON"),

				new CurrencyBasedUnit( 
					"dollarsPerThousandGallons",
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si),			
					3.78541110132372,
					12, "ONE_PER_THOUSAND_GALLON"),

				new CurrencyBasedUnit( 
					"dollarsPerThousandLiters", 
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si),
					1,
					13, "ONE_PER_THOUSAND_LITRE"),

				new CurrencyBasedUnit(
					"dollarsPerMillionLiters",  
					DimensionAt(DimensionIndex.CostPerUnitVolume), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1000,
					14, "ONE_PER_MILLION_LITRE"),

				new Unit(
					"kilogramsPerSquareMeter",
					DimensionAt(DimensionIndex.Pressure), 
					UnitSystemAt(UnitSystemIndex.None), 
					101.971621,
					12, "KILOGRAM_FORCE_PER_METRE_SQUARED"),

				new Unit(
					"kiloWattHourPerMillionGallons",
					DimensionAt(DimensionIndex.EnergyPerUnitVolume),
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					3785.0113550340648,
					1, "KILOWATT_HOUR_PER_MILLION_GALLON"),

				new Unit(
					"kiloWattHourPerMillionLiters",
					DimensionAt(DimensionIndex.EnergyPerUnitVolume),
					UnitSystemAt(UnitSystemIndex.Si),
					1000,
					2, "KILOWATT_HOUR_PER_MILLION_LITRE"),
                        
				new Unit(
					"kiloWattHourPerCubicMeters",
					DimensionAt(DimensionIndex.EnergyPerUnitVolume),
					UnitSystemAt(UnitSystemIndex.Si),
					1,
					3, "KILOWATT_HOUR_PER_METRE_CUBED"),

				new Unit(
					"kiloWattHourPerCubicFeet",
					DimensionAt(DimensionIndex.EnergyPerUnitVolume),
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					0.028316846368677356,
					4, ""),

				new Unit(
					"perHour",
					DimensionAt(DimensionIndex.ReactionRate), 
					UnitSystemAt(UnitSystemIndex.None), 
					1*60*60, 
					4, ""),

				new Unit(
					"newtonMeters",
					DimensionAt(DimensionIndex.Torque), 
					UnitSystemAt(UnitSystemIndex.Si), 
					1, 
					1, "NEWTON_METRE"),

				new Unit(
					"poundFeet",
					DimensionAt(DimensionIndex.Torque), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					0.737562, 
					2, "POUND_FOOT"),

				new Unit(
					"poundPerInch",
					DimensionAt(DimensionIndex.SpringConstant), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					1, 
					1, "POUND_FORCE_PER_INCH"),

				new Unit(
					"newtonPerMillimeter",
					DimensionAt(DimensionIndex.SpringConstant), 
					UnitSystemAt(UnitSystemIndex.Si), 
					0.175126797,
					2, "NEWTON_PER_MILLIMETRE"),

				new Unit(
					"poundForce",
					DimensionAt(DimensionIndex.Force), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					1, 
					1, "POUND_FORCE"),

				new Unit(
					"kiloPoundForce",
					DimensionAt(DimensionIndex.Force), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					0.001, 
					2, "KILOPOUND_FORCE"),

				new Unit(
					"newton",
					DimensionAt(DimensionIndex.Force), 
					UnitSystemAt(UnitSystemIndex.Si), 
					4.4488222, 
					3, "NEWTON"),
			
				new Unit(
					"kiloNewton",
					DimensionAt(DimensionIndex.Force), 
					UnitSystemAt(UnitSystemIndex.Si), 
					0.0044488222,
					4, "KILONEWTON"),

				new Unit(
					"slugPerCubicFoot",
					DimensionAt(DimensionIndex.Density), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					1, 
					1, "SLUG_PER_FOOT_CUBED"),

				new Unit(
					"poundPerCubicFoot",
					DimensionAt(DimensionIndex.Density), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					32.174054, 
					2, "POUND_PER_FOOT_CUBED"),
                        
				new Unit(
					"kilogramPerCubicMeter",
					DimensionAt(DimensionIndex.Density), 
					UnitSystemAt(UnitSystemIndex.Si), 
					515.3788,
					3, "KILOGRAM_PER_METRE_CUBED"),

				new Unit(
					"cfsPerSquareRootFooH20",
					DimensionAt(DimensionIndex.DischargePerPressureDrop), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					19.5,
					1, "FOOT_CUBED_PER_SECOND_PER_SQUARE_ROOT_FOOT_H20"),

				new Unit(
					"cmsPerSquareRootMeterH20",
					DimensionAt(DimensionIndex.DischargePerPressureDrop), 
					UnitSystemAt(UnitSystemIndex.Si),
					1,
					2, "METRE_CUBED_PER_SECOND_PER_SQUARE_ROOT_METRE_H20"),

				new Unit(
					"lPerSecPerSquareRootKpa",
					DimensionAt(DimensionIndex.DischargePerPressureDrop), 
					UnitSystemAt(UnitSystemIndex.Si),
					319.3305497,
					3, "LITRE_PER_SEC_PER_SQUARE_ROOT_KPA"),

				new Unit(
					"gpmPerSquareRootPsi",
					DimensionAt(DimensionIndex.DischargePerPressureDrop), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					13290.37762,
					4, "GALLON_PER_MINUTE_PER_SQUARE_ROOT_PSI"),

				new Unit(
					"milliseconds",
					DimensionAt(DimensionIndex.Time), 
					UnitSystemAt(UnitSystemIndex.None), 
                    60*60*1000,													// consistent with seconds unit
					6, "MILLISECOND"),

				new Unit(
					"kilogramSquareMeters",
					DimensionAt(DimensionIndex.Inertia), 
					UnitSystemAt(UnitSystemIndex.Si),
					0.04214011,
					3, ""),

				new Unit(
					"pascals",
					DimensionAt(DimensionIndex.Pressure), 
					UnitSystemAt(UnitSystemIndex.Si),
					1000,
					13, "PASCAL"),

				new Unit(
					"gpd",
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					2.282446512e+07, 	// same as gallonsPerDay unit
					29, "GALLON_PER_DAY"),

				new Unit(
					"sideWeirCoefficientSi",
					DimensionAt(DimensionIndex.SideWeirCoefficient), 
					UnitSystemAt(UnitSystemIndex.Si), 
					0.672984385, 
					1, ""),
                
				new Unit(
					"sideWeirCoefficientUs",
					DimensionAt(DimensionIndex.SideWeirCoefficient), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					1, 
					2, ""),

				new Unit(
					"cubicFeetPerFoot",
					DimensionAt(DimensionIndex.VolumePerLength), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					10.7639104,
					1, ""),

				new Unit(
					"cubicMetersPerMeter",
					DimensionAt(DimensionIndex.VolumePerLength), 
					UnitSystemAt(UnitSystemIndex.Si),
					1 * 1,
					2, ""),

				new InfiltrationPerUnitDepthUnit(
					"inchesPerHourPerFeetToKexp",
					DimensionAt(DimensionIndex.InfiltrationPerUnitDepth), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					new InfiltrationPerUnitDepthConverter(UnitIndex.InfiltrationRateInchesPerHour, UnitIndex.Feet),
					1, ""),

				new InfiltrationPerUnitDepthUnit(
					"centimeterPerHourPerMeterToKexp",
					DimensionAt(DimensionIndex.InfiltrationPerUnitDepth), 
					UnitSystemAt(UnitSystemIndex.Si),
					new InfiltrationPerUnitDepthConverter(UnitIndex.InfiltrationRateCentimetersPerHour, UnitIndex.Meters),
					2, ""),

				new Unit(
					"hektoPascals",
					DimensionAt(DimensionIndex.Pressure),
					UnitSystemAt(UnitSystemIndex.Si),
					10,
					14, ""),

				new Unit(
					"megaPascals",
					DimensionAt(DimensionIndex.Pressure),
					UnitSystemAt(UnitSystemIndex.Si),
					1.0/1000.0,
					15, "MEGAPASCAL"),

				new Unit(
					"milliBars",
					DimensionAt(DimensionIndex.Pressure),
					UnitSystemAt(UnitSystemIndex.Si),
					10,
					16, ""),

				new Unit(
					"kelvin", 
					DimensionAt(DimensionIndex.Temperature), 
					UnitSystemAt(UnitSystemIndex.None), 
					new KelvinConverter(), 
					3, "DEGREE_KELVIN"),

				new Unit(
					"litersPerHour", 
					DimensionAt(DimensionIndex.Flow), 
					UnitSystemAt(UnitSystemIndex.None), 
					3.6e+06,
					30, ""),        

				new Unit(
					"tons",
					DimensionAt(DimensionIndex.Mass),
					UnitSystemAt(UnitSystemIndex.Si),
					1.0/1000.0,
					5, "LONG_TON"),

				new Unit(
					"megaWatts",
					DimensionAt(DimensionIndex.Power),
					UnitSystemAt(UnitSystemIndex.None),
					1.0/1000.0,
					4, ""),

				new Unit(
					"gigaWatts",
					DimensionAt(DimensionIndex.Power),
					UnitSystemAt(UnitSystemIndex.None),
					1.0/1000000.0,
					5, ""),
                
				new Unit(
					"megaJoules",
					DimensionAt(DimensionIndex.Energy),
					UnitSystemAt(UnitSystemIndex.None),
					1.0/1000000.0,
					5, ""),
                
				new Unit(
					"gigaJoules",
					DimensionAt(DimensionIndex.Energy),
					UnitSystemAt(UnitSystemIndex.None),
					1.0/1000000000.0,
					6, ""),

				new Unit(
					"wattSeconds",
					DimensionAt(DimensionIndex.Energy),
					UnitSystemAt(UnitSystemIndex.None),
					1.0, 															// a conversion of a unit to itself is 1
					7, ""),

				new Unit(
					"megaWattHours",
					DimensionAt(DimensionIndex.Energy),
					UnitSystemAt(UnitSystemIndex.None),
					2.7777777777777777e-10,
					8, ""),

				new Unit(
					"gigaWattHours",
					DimensionAt(DimensionIndex.Energy),
					UnitSystemAt(UnitSystemIndex.None),
					2.777777777777778e-13,
					9, ""),

				new Unit(
					"kilogramsPerMeterPerSecond",
					DimensionAt(DimensionIndex.DynamicViscosity),
					UnitSystemAt(UnitSystemIndex.Si),
					1.0, 															// a conversion of a unit to itself is 1
					1, ""),

				new Unit(
					"perPascals",
					DimensionAt(DimensionIndex.PerPressure),
					UnitSystemAt(UnitSystemIndex.None),
					1,																// a conversion of a unit to itself is 1
					1, ""),

				new Unit(
					"perBars",
					DimensionAt(DimensionIndex.PerPressure),
					UnitSystemAt(UnitSystemIndex.None),
					100000.0,
					2, ""),

				new Unit(
					"perMeter",
					DimensionAt(DimensionIndex.PerLength), 
					UnitSystemAt(UnitSystemIndex.None),
					1, 																// a conversion of a unit to itself is 1
					1, "ONE_PER_METRE"),

				new Unit(
					"perMillimeter",
					DimensionAt(DimensionIndex.PerLength), 
					UnitSystemAt(UnitSystemIndex.None),
					1.0/1000.0,
					2, ""),

				new Unit(
					"kilogramsPerMeter",
					DimensionAt(DimensionIndex.MassPerLength),
					UnitSystemAt(UnitSystemIndex.Si),
					1.0, 															// a conversion of a unit to itself is 1
					1, "KILOGRAM_PER_METRE"),

				new Unit(
					"pascalsPerMeter",
					DimensionAt(DimensionIndex.PressurePerLength),
					UnitSystemAt(UnitSystemIndex.Si),
					1.0, 															// a conversion of a unit to itself is 1
					1, ""),

				new Unit(
					"barsPerKilometer",
					DimensionAt(DimensionIndex.PressurePerLength),
					UnitSystemAt(UnitSystemIndex.Si),
					0.01,
					2, ""),

				new Unit(
					"joulesPerCubicMeters",
					DimensionAt(DimensionIndex.CalorificValue),
					UnitSystemAt(UnitSystemIndex.None),
					1.0,															// a conversion of a unit to itself is 1
					1, ""),

				new Unit(
					"kiloJoulesPerCubicMeters",
					DimensionAt(DimensionIndex.CalorificValue),
					UnitSystemAt(UnitSystemIndex.None),
					1.0/1000.0,
					2, ""),

				new Unit(
					"megaJoulesPerCubicMeters",
					DimensionAt(DimensionIndex.CalorificValue),
					UnitSystemAt(UnitSystemIndex.None),
					1.0/1000000.0,
					3, ""),

				new Unit(
					"kiloWattHoursPerCubicMeters",
					DimensionAt(DimensionIndex.CalorificValue),
					UnitSystemAt(UnitSystemIndex.None),
					2.7777777777777776e-07,
					4, ""),

				new WeirCoefficientParameterized(
					"weirCoefficientParameterizedUS", 
					DimensionAt(DimensionIndex.WeirCoefficientParameterized), 
					UnitSystemAt(UnitSystemIndex.UsCustomary), 
					new WeirCoefficientParameterizedUnitConverter(UnitSystemIndex.UsCustomary),				 		
					1, ""),

				new WeirCoefficientParameterized(
					"weirCoefficientParameterizedSI", 
					DimensionAt(DimensionIndex.WeirCoefficientParameterized), 
					UnitSystemAt(UnitSystemIndex.Si), 
					new WeirCoefficientParameterizedUnitConverter(UnitSystemIndex.Si),				 		
					2, ""),

				new Unit(
					"millimetersPerHourPerDegreeCelsius", 
					DimensionAt(DimensionIndex.SnowMeltCoefficient), 
					UnitSystemAt(UnitSystemIndex.Si),
					1,
					1, ""),

				new Unit(
					"inchesPerHourPerDegreeFahrenheit", 
					DimensionAt(DimensionIndex.SnowMeltCoefficient), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					1.0/25.4/1.8,
					2, ""),

                new Unit(
                    "breakRatePerKm",
                    DimensionAt(DimensionIndex.BreakRate),
                    UnitSystemAt(UnitSystemIndex.Si),
                    1,
                    1, ""),

                new Unit(
                    "breakRatePerMi",
                    DimensionAt(DimensionIndex.BreakRate),
                    UnitSystemAt(UnitSystemIndex.UsCustomary),
                    1.609344,
                    2, ""),

                new Unit(
                    "breakRatePer1000Ft",
                    DimensionAt(DimensionIndex.BreakRate),
                    UnitSystemAt(UnitSystemIndex.UsCustomary),
                    0.3048,
                    3, ""),

                new Unit(
                    "usSurveyFoot",
                    DimensionAt(DimensionIndex.Length),
                    UnitSystemAt(UnitSystemIndex.UsCustomary),
                    3.2808333333333333,
                    12),

				new Unit(
					"poundSecondPerSquareFoot", 
					DimensionAt(DimensionIndex.DynamicViscosity), 
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					1.0/47.8831726,
					2, ""),

				new Unit(
					"poundsPerFoot", 
					DimensionAt(DimensionIndex.MassPerLength),
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					0.6719689685,
					2, "Pounds_PER_Foot"),

				new Unit(
					"PSIPerFoot", 
					DimensionAt(DimensionIndex.PressurePerLength),
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					4.42075e-05,
					3, ""),

				new Unit(
					"PSIPerInch", 
					DimensionAt(DimensionIndex.PressurePerLength),
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					3.68396e-06,
					4, ""),

				new Unit(
					"perPSI", 
					DimensionAt(DimensionIndex.PerPressure), 
					UnitSystemAt(UnitSystemIndex.None),
					6894.75728,
					3, ""),

				new Unit(
					"breakRatePer100Mi",
					DimensionAt(DimensionIndex.BreakRate),
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					160.9344,
					4, ""),

				new Unit(
					"poundsPerKilowattHour",
					DimensionAt(DimensionIndex.MassPerEnergy),
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					1,
					1),

				new Unit(
					"kilogramsPerKilowattHour",
					DimensionAt(DimensionIndex.MassPerEnergy),
					UnitSystemAt(UnitSystemIndex.Si),
					0.45359237,
					2),

				new Unit(
					"tonnesPerMegaJoule",
					DimensionAt(DimensionIndex.MassPerEnergy),
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					0.00012599788,
					3),

				new Unit(
					"tonnesPerYear",
					DimensionAt(DimensionIndex.MassRate),
					UnitSystemAt(UnitSystemIndex.None),
					0.031556926,
					21),

				new Unit(
					"percentPerSecondPerMeterH2O",
					DimensionAt(DimensionIndex.ValveOpenCloseRateCoefficient),
					UnitSystemAt(UnitSystemIndex.Si),
					9.806613580198487,
					1, ""),

				new Unit(
					"percentPerSecondPerFtH2O",
					DimensionAt(DimensionIndex.ValveOpenCloseRateCoefficient),
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					2.9890898221491553,
					2, ""),

				new Unit(
					"percentPerSecondPerKiloPascal",
					DimensionAt(DimensionIndex.ValveOpenCloseRateCoefficient),
					UnitSystemAt(UnitSystemIndex.Si),
					1,
					3, ""),

				new Unit(
					"percentPerSecondPerPSI",
					DimensionAt(DimensionIndex.ValveOpenCloseRateCoefficient),
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					6.89475908677537,
					4, ""),

				new Unit(
					"kilowattHoursPerKilowatt",
					DimensionAt(DimensionIndex.EnergyPerPower),
					UnitSystemAt(UnitSystemIndex.None),
					3600000.0/3600000.0,
					1),

				new DrainageCoefficientUnit(
					"drainCoeffInchesPerHour",
					DimensionAt(DimensionIndex.DrainCoefficientUnit),
					UnitSystemAt(UnitSystemIndex.UsCustomary),
					new DrainageCoefficientUnitConverter(UnitIndex.InfiltrationRateInchesPerHour),
					1, ""),

				new DrainageCoefficientUnit(
					"drainCoeffMMPerHour",
					DimensionAt(DimensionIndex.DrainCoefficientUnit),
					UnitSystemAt(UnitSystemIndex.Si),
					new DrainageCoefficientUnitConverter(UnitIndex.InfiltrationRateMillimetersPerHour),
					2, ""),

				new Unit("milligramsPerSquareFeet",
					DimensionAt(DimensionIndex.MassPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					0.010413048,
					3, ""),
				new Unit("microgramsPerSquareFeet",
					DimensionAt(DimensionIndex.MassPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					10.41304806,
					4, ""),
				new Unit("milligramsPerSquareMeter",
					DimensionAt(DimensionIndex.MassPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					0.1120851165,
					5, ""),
				new Unit("microgramsPerSquareMeter",
					DimensionAt(DimensionIndex.MassPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					112.0851165,
					6, ""),
				new Unit("milligramsPerSquareCentimeter",
					DimensionAt(DimensionIndex.MassPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					1120.851165,
					7, ""),
				new Unit("microgramsPerSquareCentimeter",
					DimensionAt(DimensionIndex.MassPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					1.120851165e+06,
					8, ""),
				new Unit("numbersPerLiter",
					DimensionAt(DimensionIndex.NumberPerVolume),
					UnitSystemAt(UnitSystemIndex.None),
					1,
					1, ""),
				new Unit("thousandNumbersPerLiter",
					DimensionAt(DimensionIndex.NumberPerVolume),
					UnitSystemAt(UnitSystemIndex.None),
					1.0/1000.0,
					2, ""),
				new Unit("millionNumbersPerLiter",
					DimensionAt(DimensionIndex.NumberPerVolume),
					UnitSystemAt(UnitSystemIndex.None),
					1/1000000.0,
					3, ""),
				new Unit("numbersPerSquareMeter",
					DimensionAt(DimensionIndex.NumberPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					1,
					1, ""),
				new Unit("thousandNumbersPerSquareMeter",
					DimensionAt(DimensionIndex.NumberPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					1.0/1000.0,
					2, ""),
				new Unit("millionNumbersPerSquareMeter",
					DimensionAt(DimensionIndex.NumberPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					1/1000000.0,
					3, ""),
				new Unit("numbersPerSquareFeet",
					DimensionAt(DimensionIndex.NumberPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					0.09290304,
					4, ""),
				new Unit("thousandNumbersPerSquareFeet",
					DimensionAt(DimensionIndex.NumberPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					9.290304e-05,
					5, ""),
				new Unit("millionNumbersPerSquareFeet",
					DimensionAt(DimensionIndex.NumberPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					9.290304e-08,
					6, ""),
				new Unit("numbersPerSquareCentimeter",
					DimensionAt(DimensionIndex.NumberPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					0.0001,
					7, ""),
				new Unit("thousandNumbersPerSquareCentimeter",
					DimensionAt(DimensionIndex.NumberPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					1e-07,
					8, ""),
				new Unit("millionNumbersPerSquareCentimeter",
					DimensionAt(DimensionIndex.NumberPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					1e-10,
					9, ""),
				new Unit("molesPerLiter",
					DimensionAt(DimensionIndex.MolesPerVolume),
					UnitSystemAt(UnitSystemIndex.None),
					1,
					1, ""),
				new Unit("milliMolesPerLiter",
					DimensionAt(DimensionIndex.MolesPerVolume),
					UnitSystemAt(UnitSystemIndex.None),
					1000,
					2, ""),
				new Unit("molesPerSquareMeter",
					DimensionAt(DimensionIndex.MolesPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					1,
					1, ""),
				new Unit("milliMolesPerSquareMeter",
					DimensionAt(DimensionIndex.MolesPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					1000,
					2, ""),
				new Unit("molesPerSquareFeet",
					DimensionAt(DimensionIndex.MolesPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					0.09290304,
					3, ""),
				new Unit("milliMolesPerSquareFeet",
					DimensionAt(DimensionIndex.MolesPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					92.90304,
					4, ""),
				new Unit("molesPerSquareCentimeter",
					DimensionAt(DimensionIndex.MolesPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					0.0001,
					5, ""),
				new Unit("milliMolesPerSquareCentimeter",
					DimensionAt(DimensionIndex.MolesPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					0.1,
					6, ""),
				// The storm-sewer volume readers' (090) locked unit: factor 1, so stored values pass
				// unconverted; in the none dimension, so no unit choice lists it.
				new Unit("lockedUnitArea",
					DimensionAt(DimensionIndex.None),
					UnitSystemAt(UnitSystemIndex.None),
					1,
					90, ""),
				// 076's SewerGEMS unit loads: 1 L/s/ha = 86400 L/ha/day, so the factor is 10000 / 86400.
				new Unit("litersPerSecondPerHa",
					DimensionAt(DimensionIndex.FlowDensityPerArea),
					UnitSystemAt(UnitSystemIndex.None),
					0.115740740740741,
					16, "LITRE_PER_HECTARE_PER_SECOND"),
				// The SewerGEMS dynamic engine's (076) working flow unit: the cfs factor, in the none
				// dimension so no unit choice lists it.
				new Unit("modifiedDimensionlessDynamics",
					DimensionAt(DimensionIndex.None),
					UnitSystemAt(UnitSystemIndex.None),
					35.314667,
					91, "")
			};   // new units are appended to the end of the list (and of the enum)
		}
		
		/// <summary>
		/// Creates one UnitSystem per UnitSystemIndex member; the lowercase names are labels only,
		/// since lookup goes through position.
		/// </summary>
		protected void								InitializeUnitSystems()
		                                            {
			// Each unit entry receives one of these four objects, so all units in the same system
			// hold the same UnitSystem reference.
			m_rgunitsystem = new UnitSystem[] {
				  new UnitSystem("none")
				, new UnitSystem("si")
				, new UnitSystem("usCustomary")
				, new UnitSystem("both")
			};
		}
		
		/// <summary>
		/// Identity converter, used where a unit is the base of its dimension but is built with a
		/// converter rather than a factor, as for Celsius and the rise-over-run slope units. It
		/// holds no state, so the separate instances created per entry behave alike.
		/// </summary>
		private class BaseUnitConverter : IUnitConverter
		{
			public double FromBaseUnit(double adouble)
			{
				return adouble;
			}
		
			public double ToBaseUnit(double adouble)
			{
				return adouble;
			}
		}

		/// <summary>
		/// Converts between the Celsius base and degrees Fahrenheit with a linear formula; the two
		/// methods are inverses of each other apart from floating-point rounding.
		/// </summary>
		private class DegreesFahrenheitConverter : IUnitConverter
		{
			public double FromBaseUnit(double adoubleCelsius)
			{
				// 9.0 / 5.0 is the double 1.8; written as 9 / 5 it would be int division giving 1.
				// Example: 100 °C gives 1.8 × 100 + 32 = 212, and -40 maps to -40.
				return 9.0 / 5.0 * adoubleCelsius + 32.0;
			}
		
			public double ToBaseUnit(double adoubleFahrenheit)
			{
				// The 32 is subtracted before scaling, undoing FromBaseUnit in reverse order: 212
				// gives 5/9 × 180 = 100.
				return 5.0 / 9.0 * (adoubleFahrenheit - 32.0);
			}
		}
		
		/// <summary>
		/// Shifts between the Celsius base and kelvins by a fixed offset; no check rejects values
		/// below absolute zero.
		/// </summary>
		private class KelvinConverter : IUnitConverter
		{
			public double FromBaseUnit(double adoubleCelsius)
			{
				// 0 °C gives 273.15 K.
				return adoubleCelsius + 273.15;
			}
		
			public double ToBaseUnit(double adoubleKelvin)
			{
				// 300 K gives 26.85 °C.
				return adoubleKelvin - 273.15;
			}

		}

		/// <summary>
		/// Reciprocal converter for the run-over-rise slope units, whose base is rise over run;
		/// taking the reciprocal is its own inverse, so both directions share one formula.
		/// </summary>
		private class SlopeConverter : IUnitConverter
		{
			public double FromBaseUnit(double adouble)
			{
				// Zero maps to zero; without this branch the double division 1.0 / 0 would give
				// positive infinity rather than throw, so a flat slope is reported as 0 instead.
				if (adouble == 0)
				{
					return 0;
				}
				else
				{
					// A base slope of 0.02 gives 1.0 / 0.02 = 50 horizontal per vertical; a
					// negative slope keeps its sign.
					return 1.0 / adouble;
				}
			}
		
			/// <summary>
			/// Same rule going back: 50 gives 0.02, and 0 stays 0.
			/// </summary>
			public double ToBaseUnit(double adouble)
			{
				if (adouble == 0)
				{
					return 0;
				}
				else
				{
					return 1.0 / adouble;
				}
			}
		}

		/// <summary>
		/// Converts emitter coefficients between the base and a unit described by a flow factor and
		/// a pressure factor, where the pressure factor enters raised to the shared
		/// EmitterExponent. The flow factor is the number the matching Flow unit carries, and the
		/// pressure factor comes from TARGET_UNIT_PRESSURE_FACTOR, which the SI subclass overrides.
		/// </summary>
		private class EmitterCoefficientConverterUS : IUnitConverter
		{
			/// <summary>
			/// Set once by the constructor and never changed afterwards.
			/// </summary>
			private double m_TargetUnitFlowFactor;

			public EmitterCoefficientConverterUS(double aTargetUnitFlowFactor)
			{
				m_TargetUnitFlowFactor = aTargetUnitFlowFactor;
			}

			/// <summary>
			/// Multiplies by the unit's flow factor and divides by the pressure factor raised to
			/// the shared exponent. For cfsPerPSI with EmitterExponent 0.5, 1 in base gives
			/// 35.314667 / 1.422334^0.5 ≈ 35.314667 / 1.19262 ≈ 29.61; with exponent 0 it gives
			/// 35.314667.
			/// </summary>
			public double FromBaseUnit(double aDouble)
			{
				// Zero returns 0 straight away, before Math.Pow is evaluated.
				if (aDouble == 0)
				{
					return 0;
				}
				else
				{
					return aDouble * m_TargetUnitFlowFactor / Math.Pow(TARGET_UNIT_PRESSURE_FACTOR, m_EmitterExponent);
				}
			}
		
			/// <summary>
			/// Inverse of FromBaseUnit: 29.61 cfsPerPSI with exponent 0.5 gives 29.61 × 1.19262 /
			/// 35.314667 ≈ 1. Both directions read m_EmitterExponent at call time, so a value
			/// converted out under one exponent and back under another does not return to where it
			/// started.
			/// </summary>
			public double ToBaseUnit(double aDouble)
			{
				if (aDouble == 0)
				{
					return 0;
				}
				else
				{
					return aDouble * Math.Pow(TARGET_UNIT_PRESSURE_FACTOR, m_EmitterExponent) / m_TargetUnitFlowFactor;
				}
			}

			/// <summary>
			/// Pressure factor for the US emitter units; virtual so EmitterCoefficientConverterSI
			/// can replace it while keeping both conversion formulas.
			/// </summary>
			protected virtual double TARGET_UNIT_PRESSURE_FACTOR
			                                            {
				get	
				{
					return 1.422334;
				}
			                                            }
		}

		/// <summary>
		/// SI variant: reuses the US formulas and the flow factor but overrides the pressure
		/// factor.
		/// </summary>
		private class EmitterCoefficientConverterSI : EmitterCoefficientConverterUS
		{
			/// <summary>
			/// Only forwards the flow factor; SI entries pass numbers such as 3600 or 8.64e+07, the
			/// factors of their flow twins.
			/// </summary>
			public EmitterCoefficientConverterSI(double aTargetUnitFlowFactor) : base(aTargetUnitFlowFactor)
			{
			}

			protected override double TARGET_UNIT_PRESSURE_FACTOR
			                                            {
				get	
				{
					// With 1 as the pressure factor, Math.Pow(1, exponent) is 1 for any finite
					// exponent, so SI emitter conversions reduce to multiplying or dividing by the
					// flow factor: 0.002 in base is 7.2 in cubicMetersPerHourPerMetersOfH2O
					// whatever EmitterExponent holds.
					return 1;
				}
			                                            }
		}
		
		/// <summary>
		/// Indexed by DimensionIndex value; null until InitializeDimensions runs, which the
		/// constructor does first.
		/// </summary>
		private Dimension[]							m_rgdimension;
		
		/// <summary>
		/// Indexed by UnitIndex value and scanned by UnitIndexFor; assigned in one step once the
		/// whole InitializeUnits initializer has been evaluated.
		/// </summary>
		private Unit[]								m_rgunit;
		
		/// <summary>
		/// Indexed by UnitSystemIndex value; every Unit holds one of its four entries.
		/// </summary>
		private UnitSystem[]						m_rgunitsystem;									// use the word "none" instead of null
		
		/// <summary>
		/// Static backing field for EmitterExponent, read directly by the nested converter classes,
		/// which can reach the enclosing class's private static members.
		/// </summary>
		private static double						m_EmitterExponent;
	}
}
