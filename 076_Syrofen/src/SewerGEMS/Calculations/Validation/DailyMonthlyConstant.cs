namespace Syrofen.SewerGEMS.Calculations.Validation
{
    /// <summary>
    /// The sizes of a pattern's daily and monthly multiplier tables and how far a multiplier may
    /// stand from one before the pattern validation warns that the dynamic solver uses only the
    /// hourly multipliers (PatternValidation.ValidateDailyMonthlyPattern, its caller). The tolerance
    /// is the validation's own small value.
    /// </summary>
    public static class DailyMonthlyConstant
    {
        public const int DaysPerWeek = 7;
        public const int MonthsPerYear = 12;
        public const double Constant = 0.001;
    }
}
