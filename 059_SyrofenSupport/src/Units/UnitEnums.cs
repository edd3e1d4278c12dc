/*
 * Declares the unit choices for physical and engineering quantities as separate enums, one per
 * quantity, so a unit of one quantity cannot be passed where another quantity's unit is expected
 * without an explicit cast. Every member carries an explicit integer starting at 1, so no enum
 * here has a named member for 0 and a default-initialised value matches no member. Within each
 * enum the numbers follow declaration order, not the size of the unit.
 */
namespace Syrofen.Support.Units
{
    /// <summary>
    /// Values are fixed explicitly, so inserting or reordering members in source does not change
    /// the integer any existing member casts to.
    /// </summary>
    public enum PerPressureUnit
    {
        PerPascals = 1,
        PerBars = 2,
        PerPSI = 3,
    }

    public enum PercentUnit
    {
        Percent = 1,
        Unitless = 2,
    }

    public enum PopulationDensityPerAreaUnit
    {
        PersonsPerSquareFeet = 1,
        PersonsPerAcre = 2,
        PersonsPerSquareMile = 3,
        PersonsPerSquareMeter = 4,
        PersonsPerSquareKilometer = 5,
        PersonsPerHectares = 6,
    }

    public enum PopulationUnit
    {
        Capita = 1,
        ThousandCapita = 2,
        HundredCapita = 3,
        Customer = 4,
        Employee = 5,
        Passenger = 6,
        Person = 7,
        Guest = 8,
        Resident = 9,
        Student = 10,
    }

    /// <summary>
    /// MegaWatts and GigaWatts come after HorsePower, so comparing the integers does not rank units
    /// by magnitude; for example MegaWatts is 4 while HorsePower is 3.
    /// </summary>
    public enum PowerUnit
    {
        Watts = 1,
        Kilowatts = 2,
        HorsePower = 3,
        MegaWatts = 4,
        GigaWatts = 5,
    }

    public enum PressurePerLengthUnit
    {
        PascalsPerMeter = 1,
        BarsPerKiloMeter = 2,
        PSIPerFoot = 3,
        PSIPerInch = 4,
    }

    /// <summary>
    /// PoundsPerSquareInch (9) and PSI (10) are distinct members, so an equality check or switch
    /// sees them as different values and must handle each one separately.
    /// </summary>
    public enum PressureUnit
    {
        NewtonsPerSquareMeter = 1,
        MillimetersOfH2O = 2,
        KiloPascals = 3,
        MetersOfH2O = 4,
        KilogramsPerSquareCentimeter = 5,
        Bars = 6,
        PoundsPerSquareFoot = 7,
        FeetOfH2O = 8,
        PoundsPerSquareInch = 9,
        PSI = 10,
        Atmospheres = 11,
        KilogramsPerSquareMeter = 12,
        Pascals = 13,
        HektoPascals = 14,
        MegaPascals = 15,
        MilliBars = 16,
    }

    public enum RainfallIntensityUnit
    {
        MillimetersPerMinute = 1,
        CentimetersPerMinute = 2,
        InchesPerDay = 3,
        InchesPerHour = 4,
        InchesPerMinute = 5,
        MillimetersPerDay = 6,
        CentimetersPerDay = 7,
        MillimetersPerHour = 8,
        CentimetersPerHour = 9,
    }

    public enum ReactionRateUnit
    {
        PerSecond = 1,
        PerDay = 2,
        PerMinute = 3,
        PerHour = 4,
    }

    /// <summary>
    /// With a single member, RPM is the only defined value; an integer other than 1 cast to this
    /// type matches no member.
    /// </summary>
    public enum RotationalFrequencyUnit
    {
        RPM = 1,
    }

    public enum ScaleUnit
    {
        MetersPerCm = 1,
        FeetPerInch = 2,
    }

    /// <summary>
    /// SideWeirCoefficientUnit, WeirCoefficientParameterizedUnit and WeirCoefficientUnit each
    /// declare SI = 1 and US = 2, but they are separate types, so moving a value between them needs
    /// an explicit cast, which keeps the number.
    /// </summary>
    public enum SideWeirCoefficientUnit
    {
        SI = 1,
        US = 2,
    }

    /// <summary>
    /// FootPerFoot, FootPerFootVtoH and FootPerFootHtoV are three separate values, as are the
    /// MeterPerMeter forms, so the direction of the ratio is carried only by which member is
    /// chosen.
    /// </summary>
    public enum SlopeUnit
    {
        PercentSlope = 1,
        OneOverS = 2,
        CentimeterPerMeter = 3,
        FeetPer1000Feet = 4,
        FootPerFoot = 5,
        FootPerFootVtoH = 6,
        FootPerFootHtoV = 7,
        FeetPerMile = 8,
        HorizontalToVertical = 9,
        VerticalToHorizontal = 10,
        InchPerFoot = 11,
        MeterPerKilometer = 12,
        MeterPerMeter = 13,
        MeterPerMeterVtoH = 14,
        MeterPerMeterHtoV = 15,
        MilliMeterPerMeter = 16,
        MillimeterVerticalPerMeterHorizontal = 17,
        MilliMeterPerMeterHtoV = 18,
    }

    public enum SnowMeltCoefficientUnit
    {
        MillimetersPerHourPerDegreeCelsius = 1,
        InchesPerHourPerDegreeFahrenheit = 2,
    }

    public enum SpecificWeightUnit
    {
        NewtonsPerCubicMeter = 1,
        KiloNewtonsPerCubicMeter = 2,
        PoundsForcePerCubicFoot = 3,
    }

    public enum SpringConstantUnit
    {
        PoundPerInch = 1,
        NewtonPerMillimeter = 2,
    }

    public enum SurfaceReactionRateUnit
    {
        MetersPerSecond = 1,
        MetersPerDay = 2,
        FeetPerDay = 3,
    }

    public enum TemperatureUnit
    {
        Celsius = 1,
        Fahrenheit = 2,
        Kelvin = 3,
    }

    /// <summary>
    /// Milliseconds is 6, after Years at 5, so numeric order is not the order of duration; md takes
    /// 7.
    /// </summary>
    public enum TimeUnit
    {
        Seconds = 1,
        Minutes = 2,
        Hours = 3,
        Days = 4,
        Years = 5,
        Milliseconds = 6,
        md = 7,
    }

    public enum TorqueUnit
    {
        NewtonMeters = 1,
        PoundFeet = 2,
    }

    public enum ValveOpenCloseRateCoefficientUnit
    {
        percentPerSecondPerMeterH2O = 1,
        percentPerSecondPerFtH2O = 2,
        percentPerSecondPerKiloPascal = 3,
        percentPerSecondPerPSI = 4,
    }

    public enum VelocityUnit
    {
        CentimetersPerHour = 1,
        CentimetersPerMinute = 2,
        CentimetersPerSecond = 3,
        MetersPerHour = 4,
        MetersPerMinute = 5,
        KilometersPerHour = 6,
        MetersPerSecond = 7,
        InchesPerHour = 8,
        FeetPerHour = 9,
        InchesPerMinute = 10,
        FeetPerMinute = 11,
        InchesPerSecond = 12,
        FeetPerSecond = 13,
        MilePerHour = 14,
        KnotInternational = 15,
        Knot = 16,
    }

    public enum VolumeUnit
    {
        CubicCentimeters = 1,
        Liters = 2,
        CubicMeters = 3,
        CubicInches = 4,
        Gallons = 5,
        ImpGallons = 6,
        CubicFeet = 7,
        CubicYards = 8,
        AcreInches = 9,
        AcreFeet = 10,
        MillionGallons = 11,
        ThousandGallons = 12,
        ThousandLiters = 13,
        MillionLiters = 14,
    }

    public enum VolumerPerLength
    {
        CubicFeetPerFoot = 1,
        CubicMetersPerMeter = 2,
    }

    public enum WeirCoefficientParameterizedUnit
    {
        SI = 1,
        US = 2,
    }

    public enum WeirCoefficientUnit
    {
        SI = 1,
        US = 2,
    }

    public enum ZeroOrderSurfaceReactionRateUnit
    {
        MicrogramsPerSquareMeterPerSecond = 1,
        MicrogramsPerSquareMeterPerDay = 2,
        MicrogramsPerSquareFeetPerDay = 3,
        MilliGramsPerSquareMeterPerSecond = 4,
        MilliGramsPerSquareMeterPerDay = 5,
        MilliGramsPerSquareFeetPerDay = 6,
    }
}
