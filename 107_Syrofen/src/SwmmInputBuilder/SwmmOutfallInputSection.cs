/*
 * Defines the OUTFALLS table section, with a three-line commented header and six fields per
 * outfall.
 */
using System;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmOutfallInputSection : SwmmInputTableSectionRegular
    {
        public const string NAME = "Name";
        public const string INVERT = "Invert";
        public const string OUTFALL_TYPE = "OutfallType";
        public const string HAS_TIDAL_GATE = "TidalGate";
        public const string STAGE_TABLE = "StageTable";
        public const string ROUTE_TO = "RouteTo";

        /// <summary>
        /// Boundary condition names. The default outfall type is taken from this enum through
        /// ToString, so FREE gives the text "FREE".
        /// </summary>
        public enum BoundaryConditionTypes
        {
            FREE,
            NORMAL,
            FIXED,
            TIDAL,
            TIMESERIES
        }        

        public SwmmOutfallInputSection()
            : base("OUTFALLS")
        {           
        }

        protected override void InitializeHeader()
        {
            // Header lines begin with ";;" and carry the column captions; they are fixed text, set
            // apart from the field list below.
            SectionHeader = ";;                 Invert     Outfall      Stage/Table\n";
            SectionHeader += ";;Name             Elev.      Type         Time Series     Route To\n";
            SectionHeader += ";;------------------------------------------------------------------------\n";
        }

        protected override void InitializeFields()
        {
            AddField(NAME);
            AddField(INVERT, "0", Unit.Meters, Unit.Feet);
            AddField(OUTFALL_TYPE, BoundaryConditionTypes.FREE.ToString());
            // Stage table defaults to an empty string but carries meter and foot units, like
            // invert.
            AddField(STAGE_TABLE, "", Unit.Meters, Unit.Feet);
            AddField(HAS_TIDAL_GATE, "NO");
            AddField(ROUTE_TO, "");
        }
    }
}
