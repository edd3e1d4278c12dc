using System.Globalization;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    // Written from its caller (StorageNodeRecordDataBroker's message for an unknown field name):
    // string.FormatString is declared nowhere; it formats the string with the arguments.
    internal static class StringFormatExtensions
    {
        public static string FormatString(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
