/*
 * Converts colors between comma- or list-separator-delimited text, the framework's DrawingColor
 * type and System.Drawing.Color, supplies the read-only text colors and maps a color's ARGB value
 * back to a KnownColor name. Two pieces of static state are shared: the options reference stored
 * by Initialize, which the read-only color properties consult, and a lookup table filled on the
 * first known-color query and reused afterwards. Until Initialize receives a non-null options
 * object, the read-only colors fall back to the defaults in GlobalUserOptionsBase. Known-color
 * lookups need no setup call, because each entry point fills the table itself before reading it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.Globalization;
namespace Syrofen.Framework.Windows.Forms.Library {
    public sealed  class ColorLibrary {

        /// <summary>
        /// Options source for the read-only colors; null until Initialize is called, and while null
        /// the properties use the GlobalUserOptionsBase defaults.
        /// </summary>
        static Syrofen.Framework.Application.IGlobalUserOptions GlobalUserOptions;

        /// <summary>
        /// Stores only the reference, so a later change inside the options object shows up at the
        /// next property read; calling again replaces it, and passing null brings back the
        /// defaults.
        /// </summary>
        public static void Initialize(Syrofen.Framework.Application.IGlobalUserOptions aoptions) {
            GlobalUserOptions = aoptions;
        }

        /// <summary>
        /// The private constructor prevents instances, so every member is reached statically.
        /// </summary>
        private ColorLibrary()
        { }

        #region Strings to colors
        //[A] R G B	optional Alpha (0...255), then Red, Green, Blue (0...255)
        //		a value that cannot be read keeps its default (alpha 255, colors 0).
        public static Color ParseColor(String colorString) {
            // Defaults give opaque black when no component can be read; for example, an empty
            // string splits into one empty part that fails to parse, so the result is alpha 255
            // with all colors 0.
            int a = 255;
            int r = 0;
            int g = 0;
            int b = 0;
            byte byteValue;
            char separator = ',';
            // A null argument throws here. If the text has no comma, the culture's list separator
            // is tried instead: with a list separator of ';', the text "10;20;30" gives red 10,
            // green 20 and blue 30 at alpha 255. If the culture's separator is also a comma, the
            // text stays whole and only red can be read, so "200" gives red 200.
            if(!colorString.Contains(",")) {
                string ListSeparatorString = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                // An empty list separator leaves the comma in place.
                if(ListSeparatorString.Length > 0) {
                    separator = ListSeparatorString[0];
                }
            }

            string[] colorComponents = colorString.Split(separator);
            int componentIndex = 0;
            // Alpha is read only when there are exactly four parts; with three parts, or with five
            // or more, the first part is red, and only three colors are taken, so extra parts are
            // ignored. For example, "128,255,0,0" gives alpha 128 and red 255, while
            // "128,255,0,0,9" gives red 128, green 255 and blue 0 at alpha 255.
            if(colorComponents.Length == 4) {
                // TryParse rejects text outside 0 to 255, such as "300", and text that is not a
                // whole number, so that component keeps its default. The default integer style
                // allows surrounding spaces, so "255, 0, 0" still parses.
                if(byte.TryParse(colorComponents[componentIndex++], out byteValue)) {
                    a = byteValue;
                }
            }
            // The index is incremented inside the parse call even when parsing fails, so a bad
            // part never shifts the later parts into the wrong channels.
            if(colorComponents.Length > componentIndex) {
                if(byte.TryParse(colorComponents[componentIndex++], out byteValue)) {
                    r = byteValue;
                }
            }
            if(colorComponents.Length > componentIndex) {
                if(byte.TryParse(colorComponents[componentIndex++], out byteValue)) {
                    g = byteValue;
                }
            }
            if(colorComponents.Length > componentIndex) {
                if(byte.TryParse(colorComponents[componentIndex++], out byteValue)) {
                    b = byteValue;
                }
            }

            // Every value here is a byte or a default in range, so FromArgb cannot reject it.
            return Color.FromArgb(a,r,g,b);
        }
        #endregion

        #region ReadOnly Colors
        // Colors for read-only text
        public static Color HighReadOnlyBackColor {
            // The option is read on every access and never cached, so a changed option takes
            // effect at the next read.
            get {
                if(GlobalUserOptions != null) {
                    return ColorLibrary.ToColor(GlobalUserOptions.ReadOnlyBack);
                }
                else {
                    // Fallback when Initialize has not been called or was given null.
                    return ColorLibrary.ToColor(Syrofen.Framework.Application.GlobalUserOptionsBase._DefaultReadOnlyBack);
                }
            }
        }

        public static Color HighReadOnlyForeColor {
            // Mirrors the back color: the options object is used when one is set, otherwise the
            // base default.
            get {
                if(GlobalUserOptions != null) {
                    return ColorLibrary.ToColor(GlobalUserOptions.ReadOnlyFore);
                }
                else {
                    return ColorLibrary.ToColor(Syrofen.Framework.Application.GlobalUserOptionsBase._DefaultReadOnlyFore);
                }
            }
        }
        #endregion

        #region Conversions
        /// <summary>
        /// The argument order here is red, green, blue, alpha, unlike FromArgb, which takes alpha
        /// first; a swap would yield a valid but wrong color.
        /// </summary>
        public static Syrofen.Support.Support.DrawingColor ToDrawingColor(Color color) {
            return new Syrofen.Support.Support.DrawingColor(color.R, color.G, color.B, color.A);
        }
        /// <summary>
        /// Each component is cast to int and passed in alpha, red, green, blue order. If any value
        /// lies outside 0 to 255, Color.FromArgb throws ArgumentException.
        /// </summary>
        public static Color ToColor(Syrofen.Support.Support.DrawingColor color) {
            return Color.FromArgb((int)color.Alpha, (int)color.Red, (int)color.Green, (int)color.Blue);
        }
        #endregion

        #region Known Colors

        /// <summary>
        /// The match is by ARGB value, not by how the Color was made, so a color built with
        /// FromArgb(255,0,0,255) resolves to Blue. A color with no matching entry returns the zero
        /// value of KnownColor, so callers should check IsKnownColor first or test for zero.
        /// </summary>
        public static KnownColor ToKnownColor (Color acolor) {
            // Fills the table on first use; without this call the lookup below would find nothing.
            InitializeKnownColors();

            int colorValue = acolor.ToArgb();
            // The Hashtable indexer returns null for a missing key rather than throwing, which the
            // null test below relies on.
            object knownColor = KnownColors[colorValue];
            return knownColor != null ? (KnownColor)knownColor : 0;
        }

        /// <summary>
        /// Answers by ARGB value against the table, so a color made from raw components counts as
        /// known when it equals a listed color. System colors that are absent from the table answer
        /// false unless their ARGB happens to equal a listed color.
        /// </summary>
        public static bool IsKnownColor(Color acolor) {
            InitializeKnownColors();
            int colorArgb = acolor.ToArgb();
            if(KnownColors.Contains(colorArgb))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Fills the table once, keyed by each color's ARGB integer. Any non-empty table is taken
        /// to be already filled, so this is cheap to call before every lookup.
        /// </summary>
        private static void InitializeKnownColors () {
            if(KnownColors.Count > 0)
                return;

            // Hashtable.Add throws on a duplicate key, so no two names added here may share an
            // ARGB value; adding a name whose value equals an existing entry would make every
            // first lookup fail.
            KnownColors.Add(Color.FromKnownColor(KnownColor.AliceBlue).ToArgb(), KnownColor.AliceBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.AntiqueWhite).ToArgb(), KnownColor.AntiqueWhite);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Aquamarine).ToArgb(), KnownColor.Aquamarine);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Azure).ToArgb(), KnownColor.Azure);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Beige).ToArgb(), KnownColor.Beige);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Bisque).ToArgb(), KnownColor.Bisque);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Black).ToArgb(), KnownColor.Black);
            KnownColors.Add(Color.FromKnownColor(KnownColor.BlanchedAlmond).ToArgb(), KnownColor.BlanchedAlmond);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Blue).ToArgb(), KnownColor.Blue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.BlueViolet).ToArgb(), KnownColor.BlueViolet);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Brown).ToArgb(), KnownColor.Brown);
            KnownColors.Add(Color.FromKnownColor(KnownColor.BurlyWood).ToArgb(), KnownColor.BurlyWood);
            KnownColors.Add(Color.FromKnownColor(KnownColor.CadetBlue).ToArgb(), KnownColor.CadetBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Chartreuse).ToArgb(), KnownColor.Chartreuse);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Chocolate).ToArgb(), KnownColor.Chocolate);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Coral).ToArgb(), KnownColor.Coral);
            KnownColors.Add(Color.FromKnownColor(KnownColor.CornflowerBlue).ToArgb(), KnownColor.CornflowerBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Cornsilk).ToArgb(), KnownColor.Cornsilk);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Crimson).ToArgb(), KnownColor.Crimson);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Cyan).ToArgb(), KnownColor.Cyan);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkBlue).ToArgb(), KnownColor.DarkBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkCyan).ToArgb(), KnownColor.DarkCyan);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkGoldenrod).ToArgb(), KnownColor.DarkGoldenrod);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkGray).ToArgb(), KnownColor.DarkGray);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkGreen).ToArgb(), KnownColor.DarkGreen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkKhaki).ToArgb(), KnownColor.DarkKhaki);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkMagenta).ToArgb(), KnownColor.DarkMagenta);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkOliveGreen).ToArgb(), KnownColor.DarkOliveGreen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkOrange).ToArgb(), KnownColor.DarkOrange);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkOrchid).ToArgb(), KnownColor.DarkOrchid);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkRed).ToArgb(), KnownColor.DarkRed);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkSalmon).ToArgb(), KnownColor.DarkSalmon);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkSeaGreen).ToArgb(), KnownColor.DarkSeaGreen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkSlateBlue).ToArgb(), KnownColor.DarkSlateBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkSlateGray).ToArgb(), KnownColor.DarkSlateGray);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkTurquoise).ToArgb(), KnownColor.DarkTurquoise);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DarkViolet).ToArgb(), KnownColor.DarkViolet);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DeepPink).ToArgb(), KnownColor.DeepPink);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DeepSkyBlue).ToArgb(), KnownColor.DeepSkyBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DimGray).ToArgb(), KnownColor.DimGray);
            KnownColors.Add(Color.FromKnownColor(KnownColor.DodgerBlue).ToArgb(), KnownColor.DodgerBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Firebrick).ToArgb(), KnownColor.Firebrick);
            KnownColors.Add(Color.FromKnownColor(KnownColor.FloralWhite).ToArgb(), KnownColor.FloralWhite);
            KnownColors.Add(Color.FromKnownColor(KnownColor.ForestGreen).ToArgb(), KnownColor.ForestGreen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Gainsboro).ToArgb(), KnownColor.Gainsboro);
            KnownColors.Add(Color.FromKnownColor(KnownColor.GhostWhite).ToArgb(), KnownColor.GhostWhite);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Gold).ToArgb(), KnownColor.Gold);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Goldenrod).ToArgb(), KnownColor.Goldenrod);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Gray).ToArgb(), KnownColor.Gray);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Green).ToArgb(), KnownColor.Green);
            KnownColors.Add(Color.FromKnownColor(KnownColor.GreenYellow).ToArgb(), KnownColor.GreenYellow);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Honeydew).ToArgb(), KnownColor.Honeydew);
            KnownColors.Add(Color.FromKnownColor(KnownColor.HotPink).ToArgb(), KnownColor.HotPink);
            KnownColors.Add(Color.FromKnownColor(KnownColor.IndianRed).ToArgb(), KnownColor.IndianRed);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Indigo).ToArgb(), KnownColor.Indigo);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Ivory).ToArgb(), KnownColor.Ivory);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Khaki).ToArgb(), KnownColor.Khaki);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Lavender).ToArgb(), KnownColor.Lavender);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LavenderBlush).ToArgb(), KnownColor.LavenderBlush);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LawnGreen).ToArgb(), KnownColor.LawnGreen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LemonChiffon).ToArgb(), KnownColor.LemonChiffon);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LightBlue).ToArgb(), KnownColor.LightBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LightCoral).ToArgb(), KnownColor.LightCoral);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LightCyan).ToArgb(), KnownColor.LightCyan);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LightGoldenrodYellow).ToArgb(), KnownColor.LightGoldenrodYellow);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LightGray).ToArgb(), KnownColor.LightGray);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LightGreen).ToArgb(), KnownColor.LightGreen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LightPink).ToArgb(), KnownColor.LightPink);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LightSalmon).ToArgb(), KnownColor.LightSalmon);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LightSeaGreen).ToArgb(), KnownColor.LightSeaGreen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LightSkyBlue).ToArgb(), KnownColor.LightSkyBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LightSlateGray).ToArgb(), KnownColor.LightSlateGray);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LightSteelBlue).ToArgb(), KnownColor.LightSteelBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LightYellow).ToArgb(), KnownColor.LightYellow);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Lime).ToArgb(), KnownColor.Lime);
            KnownColors.Add(Color.FromKnownColor(KnownColor.LimeGreen).ToArgb(), KnownColor.LimeGreen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Linen).ToArgb(), KnownColor.Linen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Magenta).ToArgb(), KnownColor.Magenta);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Maroon).ToArgb(), KnownColor.Maroon);
            KnownColors.Add(Color.FromKnownColor(KnownColor.MediumAquamarine).ToArgb(), KnownColor.MediumAquamarine);
            KnownColors.Add(Color.FromKnownColor(KnownColor.MediumBlue).ToArgb(), KnownColor.MediumBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.MediumOrchid).ToArgb(), KnownColor.MediumOrchid);
            KnownColors.Add(Color.FromKnownColor(KnownColor.MediumPurple).ToArgb(), KnownColor.MediumPurple);
            KnownColors.Add(Color.FromKnownColor(KnownColor.MediumSeaGreen).ToArgb(), KnownColor.MediumSeaGreen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.MediumSlateBlue).ToArgb(), KnownColor.MediumSlateBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.MediumSpringGreen).ToArgb(), KnownColor.MediumSpringGreen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.MediumTurquoise).ToArgb(), KnownColor.MediumTurquoise);
            KnownColors.Add(Color.FromKnownColor(KnownColor.MediumVioletRed).ToArgb(), KnownColor.MediumVioletRed);
            KnownColors.Add(Color.FromKnownColor(KnownColor.MidnightBlue).ToArgb(), KnownColor.MidnightBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.MintCream).ToArgb(), KnownColor.MintCream);
            KnownColors.Add(Color.FromKnownColor(KnownColor.MistyRose).ToArgb(), KnownColor.MistyRose);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Moccasin).ToArgb(), KnownColor.Moccasin);
            KnownColors.Add(Color.FromKnownColor(KnownColor.NavajoWhite).ToArgb(), KnownColor.NavajoWhite);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Navy).ToArgb(), KnownColor.Navy);
            KnownColors.Add(Color.FromKnownColor(KnownColor.OldLace).ToArgb(), KnownColor.OldLace);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Olive).ToArgb(), KnownColor.Olive);
            KnownColors.Add(Color.FromKnownColor(KnownColor.OliveDrab).ToArgb(), KnownColor.OliveDrab);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Orange).ToArgb(), KnownColor.Orange);
            KnownColors.Add(Color.FromKnownColor(KnownColor.OrangeRed).ToArgb(), KnownColor.OrangeRed);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Orchid).ToArgb(), KnownColor.Orchid);
            KnownColors.Add(Color.FromKnownColor(KnownColor.PaleGoldenrod).ToArgb(), KnownColor.PaleGoldenrod);
            KnownColors.Add(Color.FromKnownColor(KnownColor.PaleGreen).ToArgb(), KnownColor.PaleGreen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.PaleTurquoise).ToArgb(), KnownColor.PaleTurquoise);
            KnownColors.Add(Color.FromKnownColor(KnownColor.PaleVioletRed).ToArgb(), KnownColor.PaleVioletRed);
            KnownColors.Add(Color.FromKnownColor(KnownColor.PapayaWhip).ToArgb(), KnownColor.PapayaWhip);
            KnownColors.Add(Color.FromKnownColor(KnownColor.PeachPuff).ToArgb(), KnownColor.PeachPuff);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Peru).ToArgb(), KnownColor.Peru);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Pink).ToArgb(), KnownColor.Pink);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Plum).ToArgb(), KnownColor.Plum);
            KnownColors.Add(Color.FromKnownColor(KnownColor.PowderBlue).ToArgb(), KnownColor.PowderBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Purple).ToArgb(), KnownColor.Purple);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Red).ToArgb(), KnownColor.Red);
            KnownColors.Add(Color.FromKnownColor(KnownColor.RosyBrown).ToArgb(), KnownColor.RosyBrown);
            KnownColors.Add(Color.FromKnownColor(KnownColor.RoyalBlue).ToArgb(), KnownColor.RoyalBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.SaddleBrown).ToArgb(), KnownColor.SaddleBrown);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Salmon).ToArgb(), KnownColor.Salmon);
            KnownColors.Add(Color.FromKnownColor(KnownColor.SandyBrown).ToArgb(), KnownColor.SandyBrown);
            KnownColors.Add(Color.FromKnownColor(KnownColor.SeaGreen).ToArgb(), KnownColor.SeaGreen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.SeaShell).ToArgb(), KnownColor.SeaShell);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Sienna).ToArgb(), KnownColor.Sienna);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Silver).ToArgb(), KnownColor.Silver);
            KnownColors.Add(Color.FromKnownColor(KnownColor.SkyBlue).ToArgb(), KnownColor.SkyBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.SlateBlue).ToArgb(), KnownColor.SlateBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.SlateGray).ToArgb(), KnownColor.SlateGray);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Snow).ToArgb(), KnownColor.Snow);
            KnownColors.Add(Color.FromKnownColor(KnownColor.SpringGreen).ToArgb(), KnownColor.SpringGreen);
            KnownColors.Add(Color.FromKnownColor(KnownColor.SteelBlue).ToArgb(), KnownColor.SteelBlue);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Tan).ToArgb(), KnownColor.Tan);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Teal).ToArgb(), KnownColor.Teal);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Thistle).ToArgb(), KnownColor.Thistle);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Tomato).ToArgb(), KnownColor.Tomato);
            // Transparent differs from White only in alpha, so the two keys stay distinct because
            // ToArgb includes the alpha channel.
            KnownColors.Add(Color.FromKnownColor(KnownColor.Transparent).ToArgb(), KnownColor.Transparent);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Turquoise).ToArgb(), KnownColor.Turquoise);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Violet).ToArgb(), KnownColor.Violet);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Wheat).ToArgb(), KnownColor.Wheat);
            KnownColors.Add(Color.FromKnownColor(KnownColor.White).ToArgb(), KnownColor.White);
            KnownColors.Add(Color.FromKnownColor(KnownColor.WhiteSmoke).ToArgb(), KnownColor.WhiteSmoke);
            KnownColors.Add(Color.FromKnownColor(KnownColor.Yellow).ToArgb(), KnownColor.Yellow);
            // Only named web colors and Transparent are listed; no system colors such as Control
            // or Window are present, so they cannot be returned by ToKnownColor.
            KnownColors.Add(Color.FromKnownColor(KnownColor.YellowGreen).ToArgb(), KnownColor.YellowGreen);
        }

        /// <summary>
        /// Creates the table lazily on first access and returns the same instance afterwards; the
        /// initial capacity is only a sizing hint and does not limit the count.
        /// </summary>
        static IDictionary KnownColors {
            get {
                if(m_knownColors == null)
                    m_knownColors = new Hashtable(140);
                return m_knownColors;
            }
        }
        #endregion

        /// <summary>
        /// Backing store for KnownColors, null until first access; keys are boxed ARGB integers and
        /// values are boxed KnownColor members.
        /// </summary>
        static Hashtable m_knownColors;
    }
}
