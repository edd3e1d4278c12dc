/*
 * Converts DateTime values between the local time zone and UTC and tells whether a value lies
 * within 12 hours of either end of the DateTime range. The static constructor captures the local
 * zone once. Each conversion then takes one of three paths: values dated today use DateTime's own
 * conversion, values near an extreme come back unchanged, and all others go through the captured
 * zone.
 */
using System;

namespace Bentley.EngineeringContent.Storage.Oracle.Support
{
    public static class DateSupport
    {
        /// <summary>
        /// Width of the margin at each end of the range; for example, anything before 0001-01-01
        /// 12:00 counts as near the minimum.
        /// </summary>
        private const double PaddingHours = 12d;

        private static TimeZoneInfo s_localTimeZoneInfo;

        /// <summary>
        /// Initializes static members of the DateSupport class.
        /// </summary>
        static DateSupport()
        {
            // The zone is looked up again by the local zone's id and kept, so later conversions
            // use this instance rather than TimeZoneInfo.Local.
            string localTimeZoneInfoId = TimeZoneInfo.Local.Id;
            s_localTimeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(localTimeZoneInfoId);
        }

        public static DateTime ConvertLocalToUniversalTime(DateTime source)
        {
            DateTime target;
            // Only the calendar date is compared with the local clock's current date; a value
            // dated today is converted by ToUniversalTime, whose result depends on source.Kind.
            if (DateTime.Compare(source.Date, DateTime.Today.Date) == 0)
            {
                target = source.ToUniversalTime();
            }
            else
            {
                // Values this close to MinValue or MaxValue are returned without any offset
                // applied.
                bool isNearDateTimeExtreme = IsNearDateTimeExtreme(source);
                if (isNearDateTimeExtreme)
                {
                    target = source;
                }
                else
                {
                    target = TimeZoneInfo.ConvertTimeToUtc(source, s_localTimeZoneInfo);
                }
            }

            return target;
        }

        public static DateTime ConvertUniversalToLocalTime(DateTime source)
        {
            DateTime target;
            if (DateTime.Compare(source.Date, DateTime.Today.Date) == 0)
            {
                target = source.ToLocalTime();
            }
            else
            {
                bool isNearDateTimeExtreme = IsNearDateTimeExtreme(source);
                if (isNearDateTimeExtreme)
                {
                    target = source;
                }
                else
                {
                    target = TimeZoneInfo.ConvertTimeFromUtc(source, s_localTimeZoneInfo);
                }
            }

            return target;
        }

        public static bool IsNearDateTimeExtreme(DateTime source)
        {
            bool isNearDateTimeExtreme;
            // The comparisons use ticks only, so Kind plays no part here.
            if (source < DateTime.MinValue.AddHours(PaddingHours))
            {
                isNearDateTimeExtreme = true;
            }
            else if (source > DateTime.MaxValue.AddHours(-PaddingHours))
            {
                isNearDateTimeExtreme = true;
            }
            else
            {
                isNearDateTimeExtreme = false;
            }

            return isNearDateTimeExtreme;
        }
    }
}
