using System.Globalization;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Names of the standard numeric formatters, under which the numeric presentation manager
    /// holds them: the formatter's name in lower case, such as "coordinate".
    /// </summary>
    public static class NumericFormatterLibrary
    {
        public static string GetNumericFormatterName(StandardNumericFormatters astandardNumericFormatter)
        {
            return astandardNumericFormatter.ToString().ToLower(CultureInfo.InvariantCulture);
        }
    }
}
