/*
 * Describes the subcatchment table: the constructor binds it to SwmmSectionNames.SUBCATCHMENTS,
 * InitializeHeader builds three SWMM comment lines of column titles, and InitializeFields
 * registers nine columns with defaults and unit pairs.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmSubcatchmentsInputSection : SwmmInputTableSectionRegular
    {
        public const string NAME        = "Name";
        public const string RAIN_GAGE   = "Raingage";
        public const string OUTLET      = "Outlet";
        public const string TOTAL_AREA  = "TotalArea";
        public const string PCNT_IMPERV = "PercentImpervious" ;
        public const string WIDTH       = "Width";
        public const string PCNT_SLOPE  = "PercentSlope";
        public const string CURB_LENGTH = "CurbLength";
        public const string SNOWPACK = "SnowPack";
        public SwmmSubcatchmentsInputSection() : base(SwmmSectionNames.SUBCATCHMENTS)
        {
        }

        protected override void InitializeHeader()
        {

            // The header names eight columns; the SnowPack field registered last has no heading.
            SectionHeader = ";;                                                   Total    Pcnt.             Pcnt.    Curb\n";
            SectionHeader += ";;Name             Raingage         Outlet           Area     Imperv   Width    Slope    Length\n";
            SectionHeader += ";;----------------------------------------------------------------------------------------------\n";
            
        }

        protected override void InitializeFields()
        {            
            AddField(NAME);
            // Rain gage and outlet default to "*" rather than an empty string, while the numeric
            // columns default to "0".
            AddField(RAIN_GAGE, "*"); 
            AddField(OUTLET, "*");
            // Area is in hectares or acres, width and curb length in metres or feet, and both
            // percentages use the same unit in either system.
            AddField(TOTAL_AREA, "0", Unit.Hectares, Unit.Acres);
            AddField(PCNT_IMPERV, "0", Unit.PercentPercent, Unit.PercentPercent);
            AddField(WIDTH, "0", Unit.Meters, Unit.Feet);
            AddField(PCNT_SLOPE, "0", Unit.PercentSlope, Unit.PercentSlope);
            AddField(CURB_LENGTH, "0", Unit.Meters, Unit.Feet);
            AddField(SNOWPACK, "");
        }
    }
}
