/*
 * Notification message keys as constants whose values equal their names. RimElavationWarning keeps
 * that spelling in both, so lookups must use it as is.
 */
namespace Syrofen.Calculations.StormSewer
{
    public struct StormSewerUserNotificationKeys
    {
        public const string RimElavationWarning = "RimElavationWarning";
        public const string DesignTractiveStressWarning = "DesignTractiveStressWarning";
        public const string AdditionalFlowWarning = "AdditionalFlowWarning";
    }
}
