/*
 * Defines the DIVIDERS table section with a three-line column header and twelve fields: name,
 * invert, diverted link and divider type, then four type-related parameters, then maximum, initial
 * and surcharge depth and ponded area. The elevation, flow, height, coefficient, depth and area
 * fields carry metric and US unit pairs.
 */
using System;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Divider Input Section
    /// </summary>
    public class SwmmDividerInputSection : SwmmInputTableSectionRegular
    {
        public const string NAME = "Name";
        public const string INVERT = "Invert";
        public const string DIVIDERLINK = "DividerLink";
        public const string DIVIDERTYPE = "DividerType";
        public const string MINFLOW = "QMin";
        public const string DCURVE = "DCurve";
        public const string HEIGHT = "Ht";
        public const string DISCHARGECOEFFICIENT = "Cd";
        public const string MAXDEPTH = "MaxDepth";
        public const string INITDEPTH = "InitialDepth";
        public const string SURCHARGEDEPTH = "SurchargeDepth";
        public const string PONDEDAREA = "PondedArea";

        /// <summary>
        /// Values for DividerType, which defaults to OVERFLOW.
        /// </summary>
        public const string DIVIDERTYPE_OVERFLOW = "OVERFLOW";
        public const string DIVIDERTYPE_CUTOFF = "CUTOFF";
        public const string DIVIDERTYPE_TABULAR = "TABULAR";
        public const string DIVIDERTYPE_WEIR = "WEIR";

        public SwmmDividerInputSection()
            : base(SwmmSectionNames.DIVIDERS.ToString())
        { }

        protected override void InitializeHeader()
        {
            // Each header line starts with ";;" and ends with a newline; the first assignment
            // replaces any earlier header and the next two append to it.
            SectionHeader = ";;               Invert     Diverted         Divider\n";
            SectionHeader += ";;Name           Elev.      Link             Type       Parameters\n";
            SectionHeader += ";;-------------- ---------- ---------------- ---------- ----------\n";
        }
        protected override void InitializeFields()
        {
            // Name uses the one-argument AddField overload, with no explicit default.
            AddField(NAME);
            AddField(INVERT, "0", Unit.Meters, Unit.Feet);
            AddField(DIVIDERLINK, "0");
            AddField(DIVIDERTYPE, DIVIDERTYPE_OVERFLOW);
            // DCurve, QMin, Ht and Cd start as empty strings, unlike the link, depth and area
            // fields, which start at "0".
            AddField(DCURVE, String.Empty);
            AddField(MINFLOW, String.Empty, Unit.LitersPerSecond, Unit.CubicFeetPerSecond);
            AddField(HEIGHT, String.Empty, Unit.Meters, Unit.Feet);
            AddField(DISCHARGECOEFFICIENT, String.Empty, Unit.WeirCoefficientSi, Unit.WeirCoefficientUs);
            AddField(MAXDEPTH, "0", Unit.Meters, Unit.Feet);
            AddField(INITDEPTH, "0", Unit.Meters, Unit.Feet);
            AddField(SURCHARGEDEPTH, "0", Unit.Meters, Unit.Feet);
            AddField(PONDEDAREA, "0", Unit.SquareMeters, Unit.SquareFeet);
        }
    } 
}
