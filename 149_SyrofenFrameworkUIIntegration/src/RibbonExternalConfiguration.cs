/*
 * Loads the ribbon's switches, colours and font size into one shared object whose properties are
 * set only in the constructor. The first read of Instance builds it; the constructor reads each
 * setting through ReadSetting, which adds the prefix, and the typed readers turn the string into a
 * value or fall back to the given default.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Windows.Media;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// The ribbon's settings from outside the code: the application configuration file's
    /// appSettings, under the key "Ribbon." and the property name (for example
    /// &lt;add key="Ribbon.RibbonKeyTipsEnabled" value="false" /&gt;; colours as "#AARRGGBB" or a
    /// colour name), else the defaults given here. Read once, at first use.
    /// </summary>
    internal sealed class RibbonExternalConfiguration
    {
        /// <summary>
        /// The shared object, null until Instance is first read.
        /// </summary>
        private static RibbonExternalConfiguration s_instance;

        /// <summary>
        /// Private, so Instance is the only way to get an object.
        /// </summary>
        private RibbonExternalConfiguration()
        {
            RibbonDebuggingEnabled = ReadBoolean("RibbonDebuggingEnabled", false);
            RibbonSearchDebuggingEnabled = ReadBoolean("RibbonSearchDebuggingEnabled", false);
            RibbonKeyTipsEnabled = ReadBoolean("RibbonKeyTipsEnabled", true);
            RibbonKeyTipsGrouped = ReadBoolean("RibbonKeyTipsGrouped", false);
            Windows10StyleEnabled = ReadBoolean("Windows10StyleEnabled", true);
            AccentColor = ReadColor("AccentColor", Colors.SteelBlue);
            BasicColor = ReadColor("BasicColor", Colors.LightGray);
            MainColor = ReadColor("MainColor", Colors.White);
            MarkerColor = ReadColor("MarkerColor", Colors.Black);
            StrongColor = ReadColor("StrongColor", Colors.DimGray);
            BackstageHighlightColor = ReadColor("BackstageHighlightColor", Colors.LightSteelBlue);
            BackstageSelectedColor = ReadColor("BackstageSelectedColor", Colors.SteelBlue);
            FontSize = ReadDouble("FontSize", 12);
        }

        internal static RibbonExternalConfiguration Instance
        {
            get
            {
                // Built on the first read; later reads return the same object.
                if (s_instance == null)
                {
                    s_instance = new RibbonExternalConfiguration();
                }
                return s_instance;
            }
        }

        internal bool RibbonDebuggingEnabled { get; private set; }
        internal bool RibbonSearchDebuggingEnabled { get; private set; }
        internal bool RibbonKeyTipsEnabled { get; private set; }
        internal bool RibbonKeyTipsGrouped { get; private set; }
        internal bool Windows10StyleEnabled { get; private set; }
        internal Color AccentColor { get; private set; }
        internal Color BasicColor { get; private set; }
        internal Color MainColor { get; private set; }
        internal Color MarkerColor { get; private set; }
        internal Color StrongColor { get; private set; }
        internal Color BackstageHighlightColor { get; private set; }
        internal Color BackstageSelectedColor { get; private set; }
        internal double FontSize { get; private set; }

        private static string ReadSetting(string name)
        {
            return ConfigurationManager.AppSettings["Ribbon." + name];
        }

        private static bool ReadBoolean(string name, bool defaultValue)
        {
            bool value;
            // bool.TryParse takes "true" or "false" in any case, with surrounding spaces. A
            // missing key (null) or any other text, such as "0", fails and keeps the default.
            return bool.TryParse(ReadSetting(name), out value) ? value : defaultValue;
        }

        private static double ReadDouble(string name, double defaultValue)
        {
            double value;
            // The invariant culture makes "13.5" read the same under any user locale.
            // NumberStyles.Float allows a sign, a decimal point and an exponent but no group
            // separator, so "1,000" fails and gives the default.
            return double.TryParse(ReadSetting(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private static Color ReadColor(string name, Color defaultValue)
        {
            string setting = ReadSetting(name);
            // Both a missing key (null) and an empty value keep the default.
            if (string.IsNullOrEmpty(setting))
            {
                return defaultValue;
            }
            // The converter reads "#AARRGGBB", "#RRGGBB" or a colour name. Unlike the other
            // readers, a value it cannot read is not replaced by the default; the converter's
            // exception reaches whoever first reads Instance.
            return (Color)ColorConverter.ConvertFromString(setting);
        }
    }
}
