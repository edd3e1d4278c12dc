namespace Syrofen.SewerGEMS.Calculations.Validation
{
    /// <summary>
    /// Written from its caller (declared nowhere in the first commit): the sizes of a pattern's daily
    /// and monthly multiplier tables and how far a multiplier may stand from one before the pattern
    /// validation warns that the dynamic solver uses only the hourly multipliers
    /// (PatternValidation.ValidateDailyMonthlyPattern). The tolerance is the validation's own small value.
    /// </summary>
    public static class DailyMonthlyConstant
    {
        public const int DaysPerWeek = 7;
        public const int MonthsPerYear = 12;
        public const double Constant = 0.001;
    }
}
