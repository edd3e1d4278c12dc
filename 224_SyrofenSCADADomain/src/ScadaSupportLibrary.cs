using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Text;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain
{
    public class ScadaSupportLibrary
    {
        private enum BadSubstatus
        {
            NonSpecific = 0x00, //- The quality of the value is bad, but no specific reason is known
            ConfigError = 0x04, //- The quality of the value is bad due to a server-specific problem, such as, a configuration problem or an item that is not in use
            NotConnected = 0x08, //- The quality of the value is bad because the input is required to be logically connected to something but is not
            DeviceFailure = 0x0C, // - The quality of the value is bad because a device has failed
            SensorFailure = 0x10, // - The quality of the value is bad because a sensor has failed and no diagnostic specific error code exists
            LastKnownValue = 0x14, // - The quality of the value is bad because communication has failed but the last known value is available (corresponds to old DA quality of “bad: last known value”).
            CommunicationsFailure = 0x18, //- The quality of the value is bad because communication has totally failed and no last known value is available.
            Inactive = 0x1C, // - The quality of the value is bad because the input is intentionally not in use"
            WaitingForInitialData = 0x20, //- The quality of the value is bad because the item has been locked.  The value was not released yet and no value is available
        }

        private enum GoodSubstatus
        {
            NonSpecific = 0x00, //- The quality of the value is good and no special conditions exist
            LocalOverride = 0x18, //- The quality of the value is good and the input has been substituted with a manual or default value.
        }

        private enum Quality
        {
            Bad = 0x0,
            Uncertain = 0x1,
            Unknown = 0x2,
            Good = 0x3,
        }

        private enum UncertainSubstatus
        {
            NonSpecific = 0x00, //- The quality of the value is uncertain, but no specific reason is known
            LastUsable = 0x04, //- The quality of the value is uncertain because the reported value is the last known usable value assigned to the item, in place of the current value which is not available (corresponds to old OPC DA quality of “uncertain: last usable value”)
            SensorLimit = 0x10, //- The quality of the value is uncertain because the value has exceeded a sensor limit
            EngineeringUnitsExceeded = 0x14, // The quality of the value is uncertain because the value has exceeded an instrument-specific threshold. Engineering Units limit exceeded
            BelowGoodThreshold = 0x18, //- The quality of the value is uncertain because the value has been squawked as sub-normal.  This means the value is valid within the context of OPC but below the threshold that the instrument is capable of reporting as being valid.
        }

        #region SignalValueQuality constants
        private const byte OPC_SUBSTATUS_MASK = 0x3F;
        private const byte OPC_LIMIT_MASK = 0x3;
        #endregion

        private ScadaSupportLibrary() { }

        /// <summary>
        /// Gets the ColumnDataType category that the object qualifies for
        /// </summary>
        /// <param name="value">object to be analyzed</param>
        /// <returns>appropriate ColumnDataType for the object passed in</returns>
        public static ColumnDataType GetColumnDataType(object value)
        {
            if (value == null)
            {
                return ColumnDataType.Unusable;
            }
            return GetColumnDataType(value.GetType());
        }

        public static ColumnDataType GetColumnDataType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Char:
                case TypeCode.String:
                    return ColumnDataType.String;

                case TypeCode.Boolean:
                    return ColumnDataType.Boolean;

                case TypeCode.DateTime:
                    return ColumnDataType.DateTime;

                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return ColumnDataType.Numeric;
                
                case TypeCode.Empty:
                default:
                    return ColumnDataType.Unusable;
            }
        }

        public static ColumnDataType GetColumnDataType(System.Runtime.InteropServices.VarEnum interopType)
        {
            switch (interopType)
            {
                case System.Runtime.InteropServices.VarEnum.VT_BSTR:
                    return ColumnDataType.String;

                case System.Runtime.InteropServices.VarEnum.VT_BOOL:
                    return ColumnDataType.Boolean;

                case System.Runtime.InteropServices.VarEnum.VT_DATE:
                case System.Runtime.InteropServices.VarEnum.VT_FILETIME:
                    return ColumnDataType.DateTime;

                case System.Runtime.InteropServices.VarEnum.VT_I1:
                case System.Runtime.InteropServices.VarEnum.VT_UI1:
                case System.Runtime.InteropServices.VarEnum.VT_I2:
                case System.Runtime.InteropServices.VarEnum.VT_UI2:
                case System.Runtime.InteropServices.VarEnum.VT_I4:
                case System.Runtime.InteropServices.VarEnum.VT_UI4:
                case System.Runtime.InteropServices.VarEnum.VT_I8:
                case System.Runtime.InteropServices.VarEnum.VT_UI8:
                case System.Runtime.InteropServices.VarEnum.VT_R4:
                case System.Runtime.InteropServices.VarEnum.VT_R8:
                case System.Runtime.InteropServices.VarEnum.VT_DECIMAL:
                    return ColumnDataType.Numeric;
                
                default:
                    return ColumnDataType.Unusable;
            }
        }

        public static string SignalValueQualityToString(SignalValueQuality signalValueQuality)
        {
            string key = Enum.GetName(typeof(SignalValueQuality), signalValueQuality);
            return Syrofen.Support.Support.TextManager.Current[ "signalvaluequa_" + key ];
        }

        public static SignalValueQuality SignalValueQualityFrom(object qualityObject)
        {
            return SignalValueQualityFrom(qualityObject, false);
        }

        public static SignalValueQuality SignalValueQualityFrom(object qualityObject, bool zeroIsGood)
        {
            // A missing quality is treated as uncertain, not bad.
            if (qualityObject == null)
                return SignalValueQuality.uncertain;

            // bool quality input is a boolean representation overide based on some input drivers
            if (qualityObject is bool)
            {
                // A boolean quality works as a fault flag: false means good and true means bad,
                // the reverse of a plain success flag.
                if(false == (bool)qualityObject)
                    return SignalValueQuality.good;
                return SignalValueQuality.bad;
            }

            if (qualityObject is System.Int16)
            {
                return SignalValueQualityFromIntegerRepresentation(
                    Convert.ToInt32(qualityObject), zeroIsGood);
            }

            if (qualityObject is System.Int32)
            {
                return SignalValueQualityFromIntegerRepresentation(
                    (Int32)qualityObject, zeroIsGood);
            }
            
            if ( qualityObject is Single )
            {
                // Floating values of exactly 0, 1 or -1 take the same integer mapping as Int16 and
                // Int32 inputs.
                if (IsIntegerQualityRepresentation((Single)qualityObject))
                {
                    return SignalValueQualityFromIntegerRepresentation(
                        Convert.ToInt32(qualityObject), zeroIsGood);
                }

                // Any other floating value counts as a percentage; only exactly 100 is good and
                // everything else, e.g. 99.9, is uncertain.
                if ((Single)qualityObject != 100.0f)
                    return SignalValueQuality.uncertain;

                return SignalValueQuality.good;
            }

            if ( qualityObject is Double )
            {
                if (IsIntegerQualityRepresentation((Double)qualityObject))
                {
                    return SignalValueQualityFromIntegerRepresentation(
                        Convert.ToInt32(qualityObject), zeroIsGood);
                }

                if ((Double)qualityObject != 100.0)
                    return SignalValueQuality.uncertain;

                return SignalValueQuality.good;
            }

            if (qualityObject is string)
            {
                string tempQualityString = (string)qualityObject;

                // The strings "1", "-1" and "0" follow the same mapping as the integer values,
                // including the zeroIsGood flip.
                if (tempQualityString.Equals("1"))
                {
                    return zeroIsGood ? SignalValueQuality.bad : SignalValueQuality.good;
                }
                else if (tempQualityString.Equals("-1"))
                {
                    return zeroIsGood ? SignalValueQuality.bad : SignalValueQuality.good;
                }
                else if (tempQualityString.Equals("0"))
                {
                    return zeroIsGood ? SignalValueQuality.good : SignalValueQuality.bad;
                }

                int intVal;
                // Other numeric strings are cast straight to the enum and are not run through the
                // OPC decoding that integer inputs get, so "192" does not map like the integer
                // 192.
                if (int.TryParse(qualityObject.ToString(), out intVal))
                {
                    return (SignalValueQuality)intVal;
                }

                // Non-numeric text falls back to name and keyword matching, which can add the
                // string to the shared mapping table.
                return SignalValueQualityMapper.FromQuestionable(tempQualityString);
            }
            
            // Types with no branch, such as Int64 or byte, are reported as uncertain.
            return SignalValueQuality.uncertain;
        }

        public static DataSourceFileType GetODBCConnectionDataSourceFileType(OdbcConnectionStringBuilder builder, ref string dataSourcePath)
        {
            // A server keyword means a network database, so the file and folder checks are
            // skipped.
            if (builder.ContainsKey("server"))
            {
                return DataSourceFileType.NotFileBased;
            }

            DataSourceFileType validDataSourceFileType = GetODBCDataSourceFileTypeFromBuilderKeyword(builder, "database", ref dataSourcePath);
            if (validDataSourceFileType != DataSourceFileType.NotFileBased)
            {
                return validDataSourceFileType;
            }

            //- Access works with this data source keyword.
            validDataSourceFileType = GetODBCDataSourceFileTypeFromBuilderKeyword(builder, "dbq", ref dataSourcePath);
            if (validDataSourceFileType != DataSourceFileType.NotFileBased)
            {
                return validDataSourceFileType;
            }

            string dsn = builder.Dsn;

            // hydraulic model sometimes has 'DSN' set to fully qualified path
            if (string.IsNullOrEmpty(dsn) || dsn != dataSourcePath)
            {
                return DataSourceFileType.DSNFile;
            }
            return DataSourceFileType.NotFileBased;
        }

        private static DataSourceFileType GetODBCDataSourceFileTypeFromBuilderKeyword(OdbcConnectionStringBuilder builder, string keyword, ref string dataSourcePath)
        {
            // Returns NotFileBased unless the keyword's value, stripped of quotes, names an
            // existing file or folder; dataSourcePath is only written on a match.
            if (builder.ContainsKey(keyword))
            {
                object databaseObj = null;
                if (builder.TryGetValue(keyword, out databaseObj))
                {
                    string database = StringLibrary.RemoveQuotes(Convert.ToString(databaseObj));
                    // Files are checked before folders, so a path that exists as a file is
                    // reported as File.
                    if (IsValidFileName(database))
                    {
                        dataSourcePath = database;
                        return DataSourceFileType.File;
                    }
                    else if (IsValidDirectoryName(database))
                    {
                        dataSourcePath = database;
                        return DataSourceFileType.Folder;
                    }
                    else
                    {
                        return DataSourceFileType.NotFileBased;
                    }
                }
            }
            return DataSourceFileType.NotFileBased;
        }

        private static bool IsValidFileName(string database)
        {
            if (File.Exists(database))
            {
                return true;
            }
            return false;
        }

        private static bool IsValidDirectoryName(string database)
        {
            if (Directory.Exists(database))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether a qualit is one of the 'hard' representations
        /// of a quality.  0,-1,1
        /// </summary>
        /// <param name="quality"></param>
        /// <returns></returns>
        private static bool IsIntegerQualityRepresentation(Single quality)
        {
            return IsIntegerQualityRepresentation(Convert.ToDouble(quality));
        }

        private static bool IsIntegerQualityRepresentation(Double quality)
        {
            // NOTE: 100 is treated as good in SignalValueQualityFrom
            if (quality == 0.0 || quality == 1.0 || quality == -1.0)
                return true;

            return false;
        }

        private static SignalValueQuality SignalValueQualityFromIntegerRepresentation(Int32 qualityValue, bool zeroIsGood)
        {
            // Both 1 and -1 count as a true flag, so either is good unless zeroIsGood inverts the
            // sense; 0 is the opposite of them.
            if (qualityValue == 1)
            {
                return zeroIsGood ? SignalValueQuality.bad : SignalValueQuality.good;
            }
            if (qualityValue == -1)
            {
                return zeroIsGood ? SignalValueQuality.bad : SignalValueQuality.good;
            }

            if (qualityValue == 0)
            {
                return zeroIsGood ? SignalValueQuality.good : SignalValueQuality.bad;
            }

            // assume opc quality
            return SignalValueQualityFromOPC(qualityValue);
        }

        // REF: http://www.matrikonopc.com/white-papers/opc/opc-security.aspx
        private static SignalValueQuality SignalValueQualityFromOPC(int opcQualityValue)
        {
            // The OPC quality word lives in the low byte of the integer; higher bytes are ignored.
            // The index picks that byte for either byte order, e.g. 0xC0 gives flags 0xC0 (good)
            // and 0x1C0 also gives 0xC0.
            byte[] buffer = BitConverter.GetBytes(opcQualityValue);
            int lowestOpcFlagsIndex = BitConverter.IsLittleEndian ? 0 : 3;
            byte opcFlags = buffer[lowestOpcFlagsIndex];

            switch (GetQualityFromOPCFlags(opcFlags))
            {
                case Quality.Good:
                    return GetSignalValueQualityForGoodStatus(opcFlags);

                case Quality.Uncertain:
                    return GetSignalValueQualityForUncertainStatus(opcFlags);

                case Quality.Bad:
                    return GetSignalValueQualityForBadStatus(opcFlags);

                default:
                    return SignalValueQuality.none;
            }
        }

        private static Quality GetQualityFromOPCFlags(byte opcFlags)
        {
            // The top two bits of the flags byte select the quality class: 0x00 bad, 0x40
            // uncertain, 0xC0 good. 0x80 has no class of its own here and maps to Unknown, which
            // SignalValueQualityFromOPC turns into none.
            byte multivalue = (byte)(opcFlags & 0xC0);

            switch (multivalue)
            {
                case 0x0: 
                    return Quality.Bad;

                case 0x40: 
                    return Quality.Uncertain;

                case 0x80: 
                    return Quality.Unknown;

                case 0xC0:
                    return Quality.Good;

                default:
                    return Quality.Unknown;
            }
        }

        private static SignalValueQuality GetSignalValueQualityForBadStatus(byte opcQualityValue)
        {
            byte opcNoLimitValue = (byte)(opcQualityValue & OPC_SUBSTATUS_MASK);
            byte opcLimitValue = (byte)(opcQualityValue & OPC_LIMIT_MASK);
            // The low six bits hold substatus plus limit bits; subtracting the two limit bits
            // leaves the substatus alone. Example: flags 0x1B give 0x1B & 0x3F = 0x1B, limit 0x03,
            // substatus 0x18 (CommunicationsFailure).
            byte opcSubstatusValue = (byte)(opcNoLimitValue - opcLimitValue);

            switch (opcSubstatusValue)
            {
                // Bad substatus
                case (byte)BadSubstatus.NonSpecific:
                    return SignalValueQuality.bad;
                case (byte)BadSubstatus.ConfigError:
                    return SignalValueQuality.badConfigurationError;
                case (byte)BadSubstatus.NotConnected:
                    return SignalValueQuality.badNotConnected;
                case (byte)BadSubstatus.DeviceFailure:
                    return SignalValueQuality.badDeviceFailure;
                case (byte)BadSubstatus.SensorFailure:
                    return SignalValueQuality.badSensorFailure;
                case (byte)BadSubstatus.LastKnownValue:
                    return SignalValueQuality.badLastKnownValue;
                case (byte)BadSubstatus.CommunicationsFailure:
                    return SignalValueQuality.badCommFailure;
                case (byte)BadSubstatus.Inactive:
                    return SignalValueQuality.badOutOfService;
                case (byte)BadSubstatus.WaitingForInitialData:
                    return SignalValueQuality.badWaitingForInitialData;
                default:
                    // Any substatus not listed falls back to plain bad rather than none, so
                    // unknown subcodes still count as bad.
                    return SignalValueQuality.bad;
            }
        }

        private static SignalValueQuality GetSignalValueQualityForUncertainStatus(byte opcQualityValue)
        {
            byte opcNoLimitValue = (byte)(opcQualityValue & OPC_SUBSTATUS_MASK);
            byte opcLimitValue = (byte)(opcQualityValue & OPC_LIMIT_MASK);
            // The limit bits are dropped the same way as for bad status, so a sensor-limit reading
            // with any limit flag still maps by substatus alone.
            byte opcSubstatusValue = (byte)(opcNoLimitValue - opcLimitValue);

            switch (opcSubstatusValue)
            {
                // IGNORING LIMIT STATUS BITS FOR NOW!

                // Uncertain substatus
                case (byte)UncertainSubstatus.NonSpecific:
                    return SignalValueQuality.uncertain;
                case (byte)UncertainSubstatus.LastUsable:
                    return SignalValueQuality.uncertainLastUsableValue;
                case (byte)UncertainSubstatus.SensorLimit:
                    return SignalValueQuality.uncertainSensorNotAccurate;
                case (byte)UncertainSubstatus.EngineeringUnitsExceeded:
                    return SignalValueQuality.uncertainEUExceeded;
                case (byte)UncertainSubstatus.BelowGoodThreshold:
                    return SignalValueQuality.uncertainSubNormal;
                default:
                    return SignalValueQuality.uncertain;
            }
        }

        private static SignalValueQuality GetSignalValueQualityForGoodStatus(byte opcQualityValue)
        {
            byte opcNoLimitValue = (byte)(opcQualityValue & OPC_SUBSTATUS_MASK);
            byte opcLimitValue = (byte)(opcQualityValue & OPC_LIMIT_MASK);
            // Limit bits are stripped so 0xDB (good, local override, limit 3) yields substatus
            // 0x18 and maps to goodLocalOverride.
            byte opcSubstatusValue = (byte)(opcNoLimitValue - opcLimitValue);

            switch (opcSubstatusValue)
            {
                // IGNORING LIMIT STATUS BITS FOR NOW!


                // Good substatus
                case (byte)GoodSubstatus.NonSpecific:
                    return SignalValueQuality.good;
                case (byte)GoodSubstatus.LocalOverride:
                    return SignalValueQuality.goodLocalOverride;
                default:
                    return SignalValueQuality.good;
            }
        }

        public static bool GetShouldSignalReadBeTreatedAsRealTime(DateTime referenceDateTime)
        {
            //- for generating a trend, this tolerance is a little wider than for live updates, so that we don't generate a 
            //- trend with five points two seconds ago and then four points from now.
            const int timeTolerance = 5; //-seconds

            if (CompareDateTimesToWithin(timeTolerance, referenceDateTime, DateTime.Now))
            {
                return true;
            }
            return false;
        }

        private static bool CompareDateTimesToWithin(int seconds, DateTime earlierDateTime, DateTime laterDateTime)
        {
            // Ordering the two times makes the check symmetric, so a reference time in the future
            // within tolerance also counts.
            if (earlierDateTime.Ticks > laterDateTime.Ticks)
            {
                DateTime temp = earlierDateTime;
                earlierDateTime = laterDateTime;
                laterDateTime = temp;
            }

            long difference = laterDateTime.Ticks - earlierDateTime.Ticks;
            // 10,000 ticks per millisecond, so 5 seconds is 50,000,000 ticks; the long literal
            // keeps the product in 64-bit.
            long requestedDifference = seconds * 1000 * 10000L;

            // A difference exactly equal to the tolerance still counts as within it.
            if (difference > requestedDifference)
                return false;

            return true;
        }

        internal static string EnsureGoodSQLStatementSpacing(string selectStatement)
        {
            // Inserts a space before every opening bracket not already preceded by whitespace or
            // another bracket, e.g. "IN(" becomes "IN (".
            string pattern = @"([^\s\(])(\()";
            string newSelectStatement = selectStatement;
            newSelectStatement = System.Text.RegularExpressions.Regex.Replace(newSelectStatement, pattern, "$1 $2", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            // Inserts a space after every closing bracket not followed by whitespace or another
            // bracket, so "x)AND" becomes "x) AND".
            pattern = @"(\))([^\s\)])";
            return System.Text.RegularExpressions.Regex.Replace(newSelectStatement, pattern, "$1 $2", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        internal static string EnsureRequestedSignalsVariableIsCorrectlyBracketed(string selectStatement, string fullRequestedSignalsVariable)
        {
            string pattern = string.Empty;

            // Leaves the statement untouched when the variable does not occur, ignoring case.
            if (selectStatement.IndexOf(fullRequestedSignalsVariable, StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                return selectStatement;
            }

            string replacement = SQLConstants.SPACE + SQLConstants.OPEN_BRACKET + fullRequestedSignalsVariable + SQLConstants.CLOSE_BRACKET + SQLConstants.SPACE;

            // Swallows any brackets, braces and spaces around the variable and rewraps it in one
            // pair of brackets with a single space each side. The ampersand is escaped so it is
            // matched literally.
            pattern = @"([\s\(\[{]*\s*" + fullRequestedSignalsVariable.Replace(SQLConstants.AMPERSAND, "\\"+SQLConstants.AMPERSAND) + @"\s*[\s\)}\]]*)";
            selectStatement = System.Text.RegularExpressions.Regex.Replace(selectStatement, pattern, replacement, System.Text.RegularExpressions.RegexOptions.IgnoreCase);            
            return selectStatement;
        }

        internal static string RemoveRedundantRequestedSignalsVariable(string selectStatement)
        {
            string pattern = string.Empty;
            
            // Check to see if there are any request signal variables left in the statement -
            // although we support multiple different falvors of request signals variable, we will only strip
            // # REQUESTED_SIGNALS
            if (selectStatement.IndexOf(SQLConstants.REQUESTED_SIGNALS, StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                // No variables found, return original select statement
                return selectStatement;
            }

            // 1: Attempt to remove redundant REQUESTED_SIGNALS variables from the select statement first
            //  1: where x refers to a COLUMN selection: 
            //      SELECT x FROM TABLENAME
            pattern = @"(\s*[\(\['""#]?\s*\" + SQLConstants.REQUESTED_SIGNALS + @"\s*[\)\]'""#]?\s*,)";
            selectStatement = System.Text.RegularExpressions.Regex.Replace(selectStatement, pattern, SQLConstants.SPACE, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // Only one pass, so runs of three or more spaces are shortened rather than fully
            // collapsed.
            selectStatement = selectStatement.Replace("  ", " "); //- replace any spaces that get doubled from regex statement

            if (selectStatement.IndexOf(SQLConstants.REQUESTED_SIGNALS, StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                return selectStatement;
            }

            // Unlike the first pattern, this one needs delimiters around the variable, so a bare
            // trailing column name is left for later steps.
            pattern = @"(,\s*[\(\['""#]\s*\" + SQLConstants.REQUESTED_SIGNALS + @"\s*[\)\]'""#])";
            selectStatement = System.Text.RegularExpressions.Regex.Replace(selectStatement, pattern, string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            if (selectStatement.IndexOf(SQLConstants.REQUESTED_SIGNALS, StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                return selectStatement;
            }

            //  2: where x refers to a WHERE selection: 
            //     SELECT * FROM TABLENAME WHERE TABLENAME.ID in REQUESTED_SIGNALS OR SIGNALNAME in REQUESTED_SIGNALS
            //     SELECT * FROM TABLENAME WHERE SIGNALNAME in REQUESTED_SIGNALS 
            //     SELECT * FROM TABLENAME WHERE SIGNALNAME='REQUESTED_SIGNAL[0]' 
            //     SELECT * FROM TABLENAME WHERE SIGNALNAME='10101' 
            //     SELECT * FROM TABLENAME WHERE SIGNALNAME LIKE 'REQUESTED%'
            pattern = @"(\s*where\s*\S*\" + SQLConstants.REQUESTED_SIGNALS + @"\S*\s*\S*\s*)";
            selectStatement = System.Text.RegularExpressions.Regex.Replace(selectStatement, pattern, SQLConstants.SPACE + SQLConstants.WHERE + SQLConstants.SPACE, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (selectStatement.IndexOf(SQLConstants.REQUESTED_SIGNALS, StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                return RemoveTrailingWhere(selectStatement);
            }

            // 3. Remove ANDs and Array Ins
            pattern = @"(\s*and\s*[\(\['""#]?\s*\" + SQLConstants.REQUESTED_SIGNALS + @"\s*[\)\]'""#]?\s*)";            
            selectStatement = System.Text.RegularExpressions.Regex.Replace(selectStatement, pattern, SQLConstants.SPACE, System.Text.RegularExpressions.RegexOptions.IgnoreCase);            
            if (selectStatement.IndexOf(SQLConstants.REQUESTED_SIGNALS, StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                // Only trailing spaces are trimmed here, not a trailing WHERE.
                return selectStatement.TrimEnd(' ');
            }

            // Handles a bracketed or quoted column compared with IN against the variable, e.g.
            // "[NAME] in (REQUESTED_SIGNALS)".
            pattern = @"(\s*[\(\['""#][^\]]+[\)\]'""#]\s*in\s*\S*\" + SQLConstants.REQUESTED_SIGNALS + @"\S*\s*\S*\s*)";
            selectStatement = System.Text.RegularExpressions.Regex.Replace(selectStatement, pattern, SQLConstants.SPACE, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (selectStatement.IndexOf(SQLConstants.REQUESTED_SIGNALS, StringComparison.InvariantCultureIgnoreCase) == -1)
            {
                return RemoveTrailingWhere(selectStatement);
            }

            // Remove Ins
            pattern = @"(\s*\S*\s*in\s*\S*\" + SQLConstants.REQUESTED_SIGNALS + @"\S*\s*\S*\s*)";
            selectStatement = System.Text.RegularExpressions.Regex.Replace(selectStatement, pattern, SQLConstants.SPACE, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // Last resort: removes the word before IN, the IN and the variable with its
            // neighbouring token, whatever remains.
            return RemoveTrailingWhere(selectStatement);
        }

        private static string RemoveTrailingWhere(string selectStatement)
        {
            string textToBeRemoved = SQLConstants.SPACE + SQLConstants.WHERE + SQLConstants.SPACE;
            // Only a WHERE with a space on each side at the very end is removed, ignoring case.
            if (selectStatement.EndsWith(textToBeRemoved, StringComparison.InvariantCultureIgnoreCase))
            {
                selectStatement = selectStatement.Substring(0, selectStatement.Length - textToBeRemoved.Length);
            }

            return selectStatement;
        }

        internal static bool ExtractUserSpecifiedDateTimeFormatterString(ref string selectStatement, out string dateTimeFormatterString)
        {
            dateTimeFormatterString = string.Empty;
            bool userSpecifedDateTimeFormatter = false;

            // Pre: "SELECT DATETIMEPOINTS #STARTDATETIMESTAMP("YYYY / 0M / DD / HH: MM: SS.0")# FROM dba.sinusoidrs"
            // Post: "SELECT DATETIMEPOINTS #STARTDATETIMESTAMP# FROM dba.sinusoidrs"
            string pattern = @"(" + SQLConstants.STARTDATETIMESTAMP + @"\s*\(\""" + @".*?" + @"\""\))";
            System.Text.RegularExpressions.Match startDateTimeFormatMatch = System.Text.RegularExpressions.Regex.Match(selectStatement, pattern);
            if (startDateTimeFormatMatch.Success && startDateTimeFormatMatch.Captures.Count == 1)
            {
                userSpecifedDateTimeFormatter = true;
                string fullDateFormatter = startDateTimeFormatMatch.Captures[0].Value;

                int firstQuote = fullDateFormatter.IndexOf('"');
                int secondQuote = fullDateFormatter.LastIndexOf('"');

                // The text between the first and last quote becomes the format, e.g.
                // STARTDATETIMESTAMP("yyyy-MM-dd") gives yyyy-MM-dd.
                dateTimeFormatterString = fullDateFormatter.Substring(firstQuote + 1, secondQuote - firstQuote - 1);

                // Replaces every occurrence, not just the first match, leaving the bare
                // placeholder.
                selectStatement = System.Text.RegularExpressions.Regex.Replace(selectStatement, pattern, SQLConstants.STARTDATETIMESTAMP);
            }

            // Repeat for end datetimestamp
            pattern = @"(" + SQLConstants.ENDDATETIMESTAMP + @"\s*\(\""" + @".*?" + @"\""\))";
            startDateTimeFormatMatch = System.Text.RegularExpressions.Regex.Match(selectStatement, pattern);
            if (startDateTimeFormatMatch.Success && startDateTimeFormatMatch.Captures.Count == 1)
            {
                // When both placeholders carry a format, the start one wins and the end one is
                // only stripped from the statement.
                if (!userSpecifedDateTimeFormatter)
                {
                    userSpecifedDateTimeFormatter = true;
                    string fullDateFormatter = startDateTimeFormatMatch.Captures[0].Value;

                    int firstQuote = fullDateFormatter.IndexOf('"');
                    int secondQuote = fullDateFormatter.LastIndexOf('"');

                    dateTimeFormatterString = fullDateFormatter.Substring(firstQuote + 1, secondQuote - firstQuote - 1);
                }

                selectStatement = System.Text.RegularExpressions.Regex.Replace(selectStatement, pattern, SQLConstants.ENDDATETIMESTAMP);
            }

            return userSpecifedDateTimeFormatter;
        }

        /// <summary>
        /// Finds the variable name for the REQUESTED_SIGNALS placeholder - this is necessary to generate
        /// the ODBC PI data query because this will set the variable array length
        /// </summary>
        /// <param name="sqlStatement">SQL statement to be searched</param>
        /// <param name="prefix">Prefix for the variable, if any</param>
        /// <param name="fullRequestedSignalsVariable">Full variable name, prefix, and operator [OR] (if any)</param>
        internal static void ParseRequestedSignals(string sqlStatement, out string prefix, out string fullRequestedSignalsVariable)
        {
            prefix = string.Empty;
            fullRequestedSignalsVariable = SQLConstants.REQUESTED_SIGNALS;

            // The variant with OR is checked first and takes priority over the plain one.
            bool containsRequestedSignalsWithOr = sqlStatement.Contains(SQLConstants.REQUESTED_SIGNALS_RAW_WITH_OR);

            bool containsRequestedSignals = false;
            if (!containsRequestedSignalsWithOr)
            {
                containsRequestedSignals = sqlStatement.Contains(SQLConstants.REQUESTED_SIGNALS_RAW);
            }

            if (containsRequestedSignalsWithOr || containsRequestedSignals)
            {
                int requestedSignalsIndex = sqlStatement.IndexOf(containsRequestedSignalsWithOr ? SQLConstants.REQUESTED_SIGNALS_RAW_WITH_OR : SQLConstants.REQUESTED_SIGNALS_RAW);

                int pos1 = 0, pos2 = 0, totalDifference = 0;
                string mySqlStatement = sqlStatement;
                // Walks ampersands left to right to find the last one before the placeholder; the
                // text between it and the placeholder becomes the prefix. totalDifference maps
                // positions in the shrinking copy back to the full statement.
                do
                {
                    pos2 = mySqlStatement.IndexOf(SQLConstants.AMPERSAND);
                    if (pos2 != -1)
                    {
                        if (pos2 + totalDifference >= requestedSignalsIndex)
                        {
                            //- We're at the '&' for the requested signals.
                            break;
                        }
                        pos1 = pos2 + totalDifference;
                        mySqlStatement = mySqlStatement.Substring(pos2 + 1);
                        totalDifference = totalDifference + 1 + pos2;
                    }
                }
                while (pos2 > 0);
                
                // If no ampersand comes before the placeholder, pos1 stays 0 and the prefix starts
                // after the first character of the statement.
                prefix = sqlStatement.Substring(pos1 + 1, requestedSignalsIndex - pos1 - 1);
                fullRequestedSignalsVariable = SQLConstants.AMPERSAND + prefix + (containsRequestedSignalsWithOr ? SQLConstants.REQUESTED_SIGNALS_RAW_WITH_OR : SQLConstants.REQUESTED_SIGNALS_RAW);
            }
        }
    }

    /// <summary>
    /// Provides simple mapping from a questionable string input to a specified SignalValueQuality enum
    /// </summary>
    internal static class SignalValueQualityMapper
    {
        private static Dictionary<string, SignalValueQuality> s_qualityMappings;

        /// <summary>
        /// Seeds the table with every enum name in upper case plus "TRUE" as bad and "FALSE" as
        /// good, matching the boolean rule in SignalValueQualityFrom.
        /// </summary>
        static SignalValueQualityMapper()
        {
            s_qualityMappings = new Dictionary<string, SignalValueQuality>();

            SignalValueQuality[] SignalValueQualities = (SignalValueQuality[])Enum.GetValues(typeof(SignalValueQuality));
            string[] SignalValueQualityNames = Enum.GetNames(typeof(SignalValueQuality));
            for (int i = 0, n = SignalValueQualityNames.Length; i < n; ++i)
            {
                s_qualityMappings.Add(SignalValueQualityNames[i].ToUpperInvariant(), SignalValueQualities[i]);
            }

            s_qualityMappings.Add(bool.TrueString.ToUpperInvariant(), SignalValueQuality.bad);
            s_qualityMappings.Add(bool.FalseString.ToUpperInvariant(), SignalValueQuality.good);

            return;
        }

        public static SignalValueQuality FromQuestionable(string qualityString)
        {
            const string logMessageFormat = "SignalQualityMapper_AddedQualityString";

            // Keys are upper-case, so lookups ignore case.
            string key = qualityString.ToUpperInvariant();
            SignalValueQuality signalValueQuality;

            if(s_qualityMappings.TryGetValue(key, out signalValueQuality))
                return signalValueQuality;
            
            // Order matters: a string holding both GOOD and BAD, such as "NOTGOODBAD", maps to
            // good. Each new match is cached and logged once.
            if (key.Contains("GOOD"))
            {
                signalValueQuality = SignalValueQuality.good;
                // The table is a plain Dictionary and is grown here at run time without locking.
                s_qualityMappings.Add(key, signalValueQuality);
                EventLogger.Instance.LogEvent(Syrofen.Support.Support.TextManager.Current[logMessageFormat, qualityString, signalValueQuality.ToString()], false);
            }
            else if (key.Contains("BAD"))
            {
                signalValueQuality = SignalValueQuality.bad;
                s_qualityMappings.Add(key, signalValueQuality);
                EventLogger.Instance.LogEvent(Syrofen.Support.Support.TextManager.Current[logMessageFormat, qualityString, signalValueQuality.ToString()], false);
            }
            else if (key.Contains("UNCERTAIN"))
            {
                signalValueQuality = SignalValueQuality.uncertain;
                s_qualityMappings.Add(key, signalValueQuality);
                EventLogger.Instance.LogEvent(Syrofen.Support.Support.TextManager.Current[logMessageFormat, qualityString, signalValueQuality.ToString()], false);
            }
            else
            {
                signalValueQuality = SignalValueQuality.uncertain;
            }

            return signalValueQuality;
        }

        internal static int Count
        {
            get
            {
                return s_qualityMappings.Count;
            }
        }
    }

    internal class TimeRange
    {
        private const int SECONDS_PER_HOUR = 60 * 60;
        private const int SECONDS_PER_MINUTE = 60;
        private const int MINIMUM_TIME_TOLERANCE = 0;

        #region Constructors
        /// <summary>
        /// Single-point form: the window is centred on the one reference time.
        /// </summary>
        public TimeRange(DateTime referenceDateTime, int timeToleranceInSeconds)
            : this(referenceDateTime, referenceDateTime, timeToleranceInSeconds)
        {
        }

        public TimeRange(DateTime fromDateTime, DateTime toDateTime, int timeToleranceInSeconds)
        {
            // Zero tolerance is allowed and leaves the given times as they are.
            if (timeToleranceInSeconds < MINIMUM_TIME_TOLERANCE)
            {
                throw new SCADAException("Time tolerance must be zero or higher in TimeRange::TimeRange()");
            }

            TimeSpan halfToleranceTimeSpan = TimeSpan.Zero;
            if (timeToleranceInSeconds > MINIMUM_TIME_TOLERANCE)
            {
                // Splitting into hours, minutes and seconds rebuilds the same length; 3,725
                // seconds gives 1 h 2 min 5 s. The full tolerance is added on each side despite
                // the name, so the window is twice the tolerance wider than the given span.
                int hours = timeToleranceInSeconds / SECONDS_PER_HOUR;
                int minutes = (timeToleranceInSeconds - (hours * SECONDS_PER_HOUR)) / SECONDS_PER_MINUTE;
                int seconds = timeToleranceInSeconds % SECONDS_PER_MINUTE;
                halfToleranceTimeSpan = new TimeSpan(hours, minutes, seconds);
            }

            FromDateTime = fromDateTime.Subtract(halfToleranceTimeSpan);
            ToDateTime = toDateTime.Add(halfToleranceTimeSpan);
        }
        #endregion

        #region Properties
        #region FromDateTime
        public DateTime FromDateTime { get; private set; }
        #endregion

        #region ToDateTime
        public DateTime ToDateTime { get; private set; }
        #endregion

        #region TotalSeconds
        public double TotalSeconds
        {
            get
            {
                // With zero tolerance and one reference time this is 0; with tolerance 5 it is 10.
                return ToDateTime.Subtract(FromDateTime).TotalSeconds;
            }
        }
        #endregion
        #endregion
    }
}
