using System.Globalization;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    // StorageNodeRecordDataBroker's message for an unknown field name calls string.FormatString,
    // which formats the string with the arguments.
    internal static class StringFormatExtensions
    {
        public static string FormatString(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
