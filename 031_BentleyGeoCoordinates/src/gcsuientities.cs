using System;

using System.Collections;
using System.Collections.Generic;

using Bentley.ECObjects.UI;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Lightweight;
#pragma warning disable 1591 //disable warnings on XML comments not being present
namespace Bentley.GeoCoordinates
{
    /// <summary>
    /// Converts angle strings given in degrees, minutes and seconds, with an optional hemisphere suffix, to decimal degrees.
    /// </summary>
    public class GCSAngleTypeConverter : ECCustomFormatTypeConverter
    {
        override public Object ConvertFromString(IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, Int32 componentIndex, System.Globalization.CultureInfo culture, String value)
        {
            // Trimming first makes sure a trailing hemisphere letter is really the last character.
            value = value.Trim();

            // west and south are negative; the hemisphere suffix is stripped
            bool negate = false;
            // The suffix is checked before the marks are searched, because 'S' is also a seconds
            // mark; "10 30 15S" is read as south, not as seconds.
            if (value.EndsWith("W", StringComparison.OrdinalIgnoreCase) || value.EndsWith("S", StringComparison.OrdinalIgnoreCase))
            {
                negate = true;
                value = value.Substring(0, value.Length - 1);
            }
            else if (value.EndsWith("E", StringComparison.OrdinalIgnoreCase) || value.EndsWith("N", StringComparison.OrdinalIgnoreCase))
            {
                value = value.Substring(0, value.Length - 1);
            }

            // ':' appears in all three mark sets, so "12:30:15" splits on the successive colons
            // into degrees, minutes and seconds.
            char[] degreeMarks = { '^', '°', ':', 'd', 'D' };
            char[] minuteMarks = { '\'', ':', 'm', 'M' };
            char[] secondMarks = { '"', ':', 's', 'S' };

            Int32 minutesStart = 0;
            Int32 secondsStart = 0;

            // Every search starts after the previous field's mark, so a later ':' is not taken as
            // an earlier field.
            Int32 degreesEnd = value.IndexOfAny(degreeMarks);
            if (-1 != degreesEnd)
            {
                minutesStart = degreesEnd + 1;
                secondsStart = degreesEnd + 1;
            }

            Int32 minutesEnd = value.IndexOfAny(minuteMarks, minutesStart);
            if (-1 != minutesEnd)
            {
                secondsStart = minutesEnd + 1;
            }

            Int32 secondsEnd = value.IndexOfAny(secondMarks, secondsStart);

            // With no marks at all, e.g. "45.5", the whole text is degrees and both start indexes
            // move past the end so neither substring is parsed.
            if (-1 == degreesEnd && -1 == minutesEnd && -1 == secondsEnd)
            {
                // only a number: all of it is degrees
                degreesEnd = value.Length;
                secondsStart = degreesEnd + 1;
                minutesStart = secondsStart;
            }
            else if (0 != minutesStart && -1 == minutesEnd && -1 == secondsEnd)
            {
                // the rest after the degrees is minutes
                minutesEnd = value.Length;
                secondsStart = minutesEnd + 1;
            }
            else if (0 != secondsStart && -1 == secondsEnd)
            {
                // the rest after the minutes is seconds
                secondsEnd = value.Length;
            }

            double degrees = 0.0;
            double minutes = 0.0;
            double seconds = 0.0;

            // A missing or empty field adds 0; Double.Parse uses the current culture and throws on
            // text that is not a number.
            if (degreesEnd > 0)
            {
                degrees = Double.Parse(value.Substring(0, degreesEnd));
            }
            if (minutesEnd > minutesStart)
            {
                minutes = Double.Parse(value.Substring(minutesStart, minutesEnd - minutesStart));
            }
            if (secondsEnd > secondsStart)
            {
                seconds = Double.Parse(value.Substring(secondsStart, secondsEnd - secondsStart));
            }

            // Example: 45d30'36" gives 45 + 30/60 + 36/3600 = 45.51.
            double angle = value.StartsWith("-", StringComparison.Ordinal)
                ? degrees - minutes * (1.0 / 60.0) - seconds * (1.0 / 3600.0)
                : minutes * (1.0 / 60.0) + degrees + seconds * (1.0 / 3600.0);
            if (negate)
            {
                // Only the suffix sets the sign; with a suffix and a leading minus, both negations
                // apply.
                angle = angle * -1.0;
            }

            return angle;
        }
    }

    /// <summary>
    /// Represents Latitude specific UIStandardValuesProvider based on UIStandardValuesAttribute.
    /// </summary>
    internal class GCSLatitudeTypeConverter : GCSAngleTypeConverter
    {
    }

    /// <summary>
    /// Represents Longitude specific UIStandardValuesProvider based on UIStandardValuesAttribute.
    /// </summary>
    internal class GCSLongitudeTypeConverter : GCSAngleTypeConverter
    {
    }

    /// <summary>
    /// Represents Units specific UIStandardValuesProvider based on UIStandardValuesAttribute.
    /// </summary>
    internal class GCSUnitsTypeConverter : ECSimpleListTypeConverter
    {
    }
    
    /// <summary>
    /// Represents DatumCode specific UIStandardValuesProvider based on UIStandardValuesAttribute.
    /// </summary>
    internal class GCSDatumCodeTypeConverter : ECSimpleListTypeConverter
    {
    }

#region "Custom Editor for Datum Type"
    /// <summary>
    /// Provides the list of datum types for a GeoDatum. When the datum can be edited,
    /// only the types that are not based on a file are listed.
    /// </summary>
    internal class DatumTypeTypeConverter : ECSimpleListTypeConverter
    {
        protected override ECStandardValueMemberArray GetStandardValueMemberArray(IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor)
        {
            // The three arrays are matched by index, so an entry must be added at the same
            // position in each.
            String[] displayedStrings =
            {
                "NONE",
                "MOLO",
                "MREG",
                "BURS",
                "NAD27",
                "NAD83",
                "WGS84",
                "WGS72",
                "HPGN",
                "7PARM",
                "AGD66",
                "3PARM",
                "6PARM",
                "4PARM",
                "AGD84",
                "NZGD4",
                "ATS77",
                "GDA94",
                "NZGD2K",
                "CSRS",
                "TOKYO",
                "RGF93",
                "ED50",
                "DHDN",
                "ETRF89",
                "GEOCTR",
                "CHENYX",
            };

            // The codes are the values stored in the property; the display strings are only
            // localization keys.
            Int32[] c_datumCodeArray =
            {
                0,  // "NONE",
                1,  // "MOLO",
                2,  // "MREG",
                3,  // "BURS",
                4,  // "NAD27",
                5,  // "NAD83",
                6,  // "WGS84",
                7,  // "WGS72",
                8,  // "HPGN",
                9,  // "7PARM",
                10, // "AGD66",
                11, // "3PARM",
                12, // "6PARM",
                13, // "4PARM",
                14, // "AGD84",
                15, // "NZGD4",
                16, // "ATS77",
                17, // "GDA94",
                18, // "NZGD2K",
                19, // "CSRS",
                20, // "TOKYO",
                21, // "RGF93",
                22, // "ED50",
                23, // "DHDN",
                24, // "ETRF89",
                25, // "GEOCTR",
                26  // "CHENYX",
            };

            bool[] c_nonFileBasedDatumForGeographic =
            {
                false, // "NONE",
                true,  // "MOLO",
                false, // "MREG",
                true,  // "BURS",
                false, // "NAD27",
                false, // "NAD83",
                false, // "WGS84",
                false, // "WGS72",
                false, // "HPGN",
                true,  // "7PARM",
                false, // "AGD66",
                true,  // "3PARM",
                true,  // "6PARM",
                true,  // "4PARM",
                false, // "AGD84",
                false, // "NZGD4",
                false, // "ATS77",
                false, // "GDA94",
                false, // "NZGD2K",
                false, // "CSRS",
                false, // "TOKYO",
                false, // "RGF93",
                false, // "ED50",
                false, // "DHDN",
                false, // "ETRF89",
                true, // "GEOCTR",
                false, // "CHENYX",
            };

            ECStandardValueMemberArray myStandardValues = new ECStandardValueMemberArray();

            GeoDatum geodatum = propVal.Instance.ReferenceObject as GeoDatum;

            // An editable datum may take only types that need no grid file; a read-only one shows
            // every type so its stored code still has a label.
            Boolean useNonFileBasedDatums = (geodatum != null && geodatum.CanEdit) ? true : false;

            Int32 i;
            for (i = 0; i < displayedStrings.Length; i ++)
            {
                if (!useNonFileBasedDatums || c_nonFileBasedDatumForGeographic[i])
                {
                    Int32 datumCode = c_datumCodeArray[i];
                    // Code 0 is listed unlocalized with an empty label.
                    if (0 == datumCode)
                    {
                        // no datum is listed with an empty display string
                        myStandardValues.Add(new ECStandardValueMember("", 0));
                    }
                    else
                    {
                        myStandardValues.Add(new ECStandardValueMember(GeoCoordinateLocalization.GetLocalizedString(displayedStrings[i]), datumCode));
                    }
                }
            }

            return myStandardValues;
        }
    }
#endregion

    /// <summary>
    /// Provides the list of vertical datums for a coordinate system.
    /// NAD27 and NAD83 based systems offer NGVD29 and NAVD88, all others use the vertical datum of their datum.
    /// </summary>
    internal class GCSVerticalDatumTypeConverter : ECSimpleListTypeConverter
    {
        protected override ECStandardValueMemberArray GetStandardValueMemberArray(IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor)
        {
            // Vertical Datum
            ECStandardValueMemberArray myStandardValues = new ECStandardValueMemberArray();

            // Only the first property value is inspected; if there is none, Current is null and
            // the generic fallback below applies.
            IEnumerator<IECPropertyValue> infoEnumerator = propertyDescriptor.GetEnumerator();
            infoEnumerator.MoveNext();
            IECPropertyValue myInfo = infoEnumerator.Current;

            bool listedNorthAmericanDatums = false;
            if (null != myInfo)
            {
                LightweightInstance myInstance = myInfo.Instance as LightweightInstance;
                if (null != myInstance)
                {
                    BaseGeoCoordinateSystem myGeocoordinateSystem = myInstance.InstanceData as BaseGeoCoordinateSystem;
                    if ((null != myGeocoordinateSystem) && (myGeocoordinateSystem.IsNAD27 || myGeocoordinateSystem.IsNAD83))
                    {
                        // The native datum takes code 0, so for NAD27 NGVD29 is 0 and for NAD83
                        // NAVD88 is 0; the other one gets 2 or 1.
                        if (myGeocoordinateSystem.IsNAD27)
                        {
                            myStandardValues.Add(new ECStandardValueMember(GeoCoordinateLocalization.GetLocalizedString("NGVD29"), 0));
                            myStandardValues.Add(new ECStandardValueMember(GeoCoordinateLocalization.GetLocalizedString("NAVD88"), 2));
                        }
                        else
                        {
                            myStandardValues.Add(new ECStandardValueMember(GeoCoordinateLocalization.GetLocalizedString("NAVD88"), 0));
                            myStandardValues.Add(new ECStandardValueMember(GeoCoordinateLocalization.GetLocalizedString("NGVD29"), 1));
                        }
                        listedNorthAmericanDatums = true;
                    }
                }
            }

            if (!listedNorthAmericanDatums)
            {
                // Any other system offers only code 0, the vertical datum taken from its own
                // datum.
                myStandardValues.Add(new ECStandardValueMember(GeoCoordinateLocalization.GetLocalizedString("FromDatum"), 0));
            }

            return myStandardValues;
        }
    }

    /// <summary>
    /// Represents EllipsoidCode specific UIStandardValuesProvider based on UIStandardValuesAttribute.
    /// </summary>
    internal class GCSEllipsoidCodeTypeConverter : ECSimpleListTypeConverter
    {
    }

}
#pragma warning restore 1591 //disable warnings on XML comments not being present
