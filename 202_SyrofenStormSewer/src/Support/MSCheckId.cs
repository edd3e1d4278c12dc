/*
 * Rule ids in the "CAnnnn:RuleName" form that SuppressMessage attributes take, shared so each
 * suppression spells them alike.
 */
namespace Syrofen.StormSewer.Support
{
    /// <summary>
    /// Code-analysis rule ids named in SuppressMessage attributes.
    /// </summary>
    public static class MSCheckId
    {
        public const string CA1062_ValidateArgumentsOfPublicMethods = "CA1062:ValidateArgumentsOfPublicMethods";
        public const string CA1502_AvoidExcessiveComplexity = "CA1502:AvoidExcessiveComplexity";
        public const string CA1506_AvoidExcessiveClassCoupling = "CA1506:AvoidExcessiveClassCoupling";
    }
}
