/*
 * Converts Oracle-style date and time components into a .NET DateTime, written through a ref
 * parameter. Years below the DateTime range and the date 9999-12-31 clamp to DateTime.MinValue and
 * DateTime.MaxValue.
 */
using System;
using System.Security.Permissions;
using Bentley.Exceptions;
using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.Storage;

namespace Bentley.EngineeringContent.Storage.Oracle
    {
    class PrimitiveConverter
        {
        internal unsafe void ToDateTime
            (
            ref DateTime target, 
            short year, 
            byte month, 
            byte day, 
            byte hour, 
            byte minute, 
            byte second
            )
            {
            // DateTime.MinValue.Year is 1, so a year of 0 or below gives MinValue, whatever the
            // other fields hold.
            if (year < DateTime.MinValue.Year)
                target = DateTime.MinValue;

            else
                {
                // This maps to MaxValue, whose time is the last tick of the day, so the given
                // hour, minute and second are ignored.
                if (year == 9999 && day == 31 && month == 12)
                    target = DateTime.MaxValue;
                else
                    {
                    // The DateTime constructor throws ArgumentOutOfRangeException for invalid
                    // parts, such as month 13 or day 31 in April.
                    DateTime sourceTime = new DateTime(year, month, day, hour, minute, second);
                    target = sourceTime;
                    }
                }
            }
        }
    }
