/*
 * Builds a .NET custom format string for axis labels from a NumericFormatter: scientific,
 * date-time when the caller's predicate says so, or grouped fixed-point. The numeric forms get one
 * zero per DecimalDigits.
 */
using Syrofen.Support.Units;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using System;

namespace Syrofen.Framework.Windows.Forms.Steema.Library
{
    static public class TChartLibrary
    { 
        public static string GetValueFormatForAxis(NumericFormatter anf, Func<NumericFormatter, bool> shouldShowDateTimeFormat)
        {
            string vAnnotationValueFormat;
            string formatCode = anf.FormatCode;
            if (formatCode == "e")
            {
                vAnnotationValueFormat = "#.";
                // E.g. DecimalDigits 2 pads "#." to "#.00", giving "#.00e+000"; the branch below
                // likewise turns "#,##0." into "#,##0.00".
                vAnnotationValueFormat = vAnnotationValueFormat.PadRight(vAnnotationValueFormat.Length + anf.DecimalDigits, '0') + "e+000";
            }
            else if (shouldShowDateTimeFormat(anf))
            {
                // The predicate must return true only for a DateTimeFormatter, or this cast throws
                // InvalidCastException.
                vAnnotationValueFormat = ((DateTimeFormatter)anf).FullDateTimeFormatString;
            }
            else
            {
                vAnnotationValueFormat = "#,##0.";
                vAnnotationValueFormat = vAnnotationValueFormat.PadRight(vAnnotationValueFormat.Length + anf.DecimalDigits, '0');
            }
            return vAnnotationValueFormat;
        }
    }
}
