namespace Syrofen.Support.Units
{
    /// <summary>
    /// Contains a list of all known unit enums. Do not use these. Instead use the UnitEnum constant in UnitConstants.UnitX, where X is the unit type string each corresponding enum belongs to.
    /// </summary>
    public enum AccelerationUnit
    {
        /// <summary>
        /// Use UnitConstants.MetersPerSecondSquared instead
        /// </summary>
        MetersPerSquareSecond = 1,
        /// <summary>
        /// Use UnitConstants.FeetPerSecondSquared instead
        /// </summary>
        FeetPerSquareSecond = 2
    }

    /// <summary>
    /// Contains a list of all known unit enums. Do not use these. Instead use the UnitEnum constant in UnitConstants.UnitX, where X is the unit type string each corresponding enum belongs to.
    /// </summary>
    public enum FlowPerUnitLengthUnit
    {
        /// <summary>
        /// Use UnitConstants.CubicFeetPerMilePerSecond instead
        /// </summary>
        CubicFeetPerMilePerSecond   = 0,
        /// <summary>
        /// Use UnitConstants.LitersPerKilometerPerSecond instead
        /// </summary>
        LitersPerKilometerPerSecond = 1,
        /// <summary>
        /// Use UnitConstants.QuadFeetPerSecond instead
        /// </summary>
        QuadFeetPerSecond           = 2,
        /// <summary>
        /// Use UnitConstants.GallonsPerFootPerMinute instead
        /// </summary>
        GallonsPerFootPerMinute     = 3,
        /// <summary>
        /// Use UnitConstants.GallonsPerMilePerMinute instead
        /// </summary>
        GallonsPerMilePerMinute     = 4,
        /// <summary>
        /// Use UnitConstants.QuadMeterPerSecond instead
        /// </summary>
        QuadMeterPerSecond          = 5,
        /// <summary>
        /// Use UnitConstants.CubicMetersPerKilometerPerSecond instead
        /// </summary>
        CubicMetersPerKilometerPerSecond = 6,
        /// <summary>
        /// Use UnitConstants.LitersPerMeterPerSecond instead
        /// </summary>
        LitersPerMeterPerSecond = 7
    }

    /// <summary>
    /// Contains a list of all known unit enums. Do not use these. Instead use the UnitEnum constant in UnitConstants.UnitX, where X is the unit type string each corresponding enum belongs to.
    /// </summary>
    public enum ValveOpenCloseRateCoefficientUnitPerFlow
    {
        /// <summary>
        /// Use UnitConstants.PercentPerSecondPerCubicFeetPerSecond instead
        /// </summary>
        PercentPerSecondPerCubicFeetPerSecond = 1,
        /// <summary>
        /// Use UnitConstants.PercentPerSecondPerCubicFeetPerMinute instead
        /// </summary>
        PercentPerSecondPerCubicFeetPerMinute = 2,
        /// <summary>
        /// Use UnitConstants.PercentPerSecondPerCubicMeterPerSecond instead
        /// </summary>
        PercentPerSecondPerCubicMeterPerSecond = 3,
        /// <summary>
        /// Use UnitConstants.PercentPerSecondPerCubicMeterPerMinute instead
        /// </summary>
        PercentPerSecondPerCubicMeterPerMinute = 4,
        /// <summary>
        /// Use UnitConstants.PercentPerSecondPerLiterPerSecond instead
        /// </summary>
        PercentPerSecondPerLiterPerSecond = 5,
        /// <summary>
        /// Use UnitConstants.PercentPerSecondPerLiterPerMinute instead
        /// </summary>
        PercentPerSecondPerLiterPerMinute = 6,
        /// <summary>
        /// Use UnitConstants.PercentPerSecondPerGalPerSecond instead
        /// </summary>
        PercentPerSecondPerGalPerSecond = 7,
        /// <summary>
        /// Use UnitConstants.PercentPerSecondPerGalPerMinute instead
        /// </summary>
        PercentPerSecondPerGalPerMinute = 8
    }
}
