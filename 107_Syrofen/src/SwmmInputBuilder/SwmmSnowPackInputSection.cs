/*
 * Describes the snow pack table. The constructor binds it to SwmmSectionNames.SNOWPACK, no header
 * is set, and InitializeFields registers a label, a data type and four groups of parameters,
 * plowable, impervious, pervious and removal, all defaulting to an empty string. Temperatures take
 * Celsius and Fahrenheit, depths millimetres and inches, and coefficients, fractions and the
 * target catchment label take no unit.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmSnowPackInputSection : SwmmInputTableSectionRegular
    {
        public const string SNOWPACKLABEL = "SnowPackLabel";
        /// <summary>
        /// The TYPE_ constants below name the same four groups as the field name prefixes.
        /// </summary>
        public const string SNOWPACKDATATYPE = "SnowPackDataType";


        public const string TYPE_PLOWABLE = "PLOWABLE";
        public const string TYPE_IMPERVIOUS = "IMPERVIOUS";
        public const string TYPE_PERVIOUS = "PERVIOUS";
        public const string TYPE_REMOVAL = "REMOVAL";

        /// <summary>
        /// Plowable type fields
        /// </summary>
        public const string PLOWABLE_MINMELTCOEFF             = "PlowableMinMeltCoeff";
        /// <summary>
        /// Plowable, impervious and pervious share six parameters; plowable adds the fraction of
        /// plowable impervious area, the other two add a depth at full cover.
        /// </summary>
        public const string PLOWABLE_MAXMELTCOEFF             = "PlowableMaxMeltCoeff";
        public const string PLOWABLE_BASETEMPERATURE          = "PlowableBaseTemperature";
        public const string PLOWABLE_FRACTIONFREEWATERCAP     = "PlowableFractionFreeWaterCapacity";
        public const string PLOWABLE_INITIALSNOWDEPTH         = "PlowableInitialSnowDepth";
        public const string PLOWABLE_INITIALFREEWATER         = "PlowableInitialFreeWater";
        public const string PLOWABLE_FRACTIONOFPLOWABLEIMPERVIOUSAREA = "PlowableFractionPlowableImperviousArea";
        /// <summary>
        /// Impervious type fields
        /// </summary>
        public const string IMPERVIOUS_MINMELTCOEFF = "ImperviousMinMeltCoeff";
        public const string IMPERVIOUS_MAXMELTCOEFF = "ImperviousMaxMeltCoeff";
        public const string IMPERVIOUS_BASETEMPERATURE = "ImperviousBaseTemperature";
        public const string IMPERVIOUS_FRACTIONFREEWATERCAP = "ImperviousFractionFreeWaterCapacity";
        public const string IMPERVIOUS_INITIALSNOWDEPTH = "ImperviousInitialSnowDepth";
        public const string IMPERVIOUS_INITIALFREEWATER = "ImperviousInitialFreeWater";
        public const string IMPERVIOUS_DEPTHATFULLCOVER = "ImperviousDepthAtFullCover";

        /// <summary>
        /// Pervious type fields
        /// </summary>        
        public const string PERVIOUS_MINMELTCOEFF = "PerviousMinMeltCoeff";
        public const string PERVIOUS_MAXMELTCOEFF = "PerviousMaxMeltCoeff";
        public const string PERVIOUS_BASETEMPERATURE = "PerviousBaseTemperature";
        public const string PERVIOUS_FRACTIONFREEWATERCAP = "PerviousFractionFreeWaterCapacity";
        public const string PERVIOUS_INITIALSNOWDEPTH = "PerviousInitialSnowDepth";
        public const string PERVIOUS_INITIALFREEWATER = "PerviousInitialFreeWater";
        public const string PERVIOUS_DEPTHATFULLCOVER = "PerviousDepthAtFullCover";

        /// <summary>
        /// Removal type fields
        /// </summary>
        public const string REMOVAL_DEPTHSNOWREMOVALBEGINS = "RemovalDepthSnowRemovalBegins";
        /// <summary>
        /// Removal fields are mostly fractions with no unit; only the depth at which removal begins
        /// is a depth.
        /// </summary>
        public const string REMOVAL_FRACTIONTRANSFERREDOUT = "RemovalFractionTransferredOut";
        public const string REMOVAL_FRACTIONTRANSFERREDTOIMPERVIOUS = "RemovalFractionTransferredToImpervious";
        public const string REMOVAL_FRACTIONTRANSFERREDTOPERVIOUS = "RemovalFractionTransferredToPervious";
        public const string REMOVAL_FRACTINOCONVERTEDTOIMMEDIATEMELT = "RemovalFractionConvertedToImmediateMelt";
        public const string REMOVAL_FRACTIONMOVEDTOANOTHERCATCHMENT = "RemovalFractionMovedToAnotherCatchment";
        /// <summary>
        /// A subcatchment label rather than a number, so it is registered with no unit.
        /// </summary>
        public const string REMOVAL_MOVEDTOCATCHMENTLABEL = "RemovalMovedToCatchmentLabel";

        public SwmmSnowPackInputSection() 
            :base(SwmmSectionNames.SNOWPACK)
        { }

        /// <summary>
        /// Left empty, so this section sets no column header text.
        /// </summary>
        protected override void InitializeHeader()
        {
        }

        /// <summary>
        /// Registration follows the group order of the constants: label and type, then plowable,
        /// impervious, pervious and removal.
        /// </summary>
        protected override void InitializeFields()
        {
            // Label and data type come first and carry no unit.
            AddField(SNOWPACKLABEL,string.Empty);
            AddField(SNOWPACKDATATYPE,string.Empty);
            AddField(PLOWABLE_MINMELTCOEFF, string.Empty);
            AddField(PLOWABLE_MAXMELTCOEFF, string.Empty);
            // Base temperature is the only temperature in each group and takes Celsius and
            // Fahrenheit.
            AddField(PLOWABLE_BASETEMPERATURE, string.Empty,Unit.Celsius,Unit.Fahrenheit);
            // Fraction of free water capacity is a ratio, so no unit pair is given.
            AddField(PLOWABLE_FRACTIONFREEWATERCAP               , string.Empty);
            // Initial snow depth and initial free water are both depths, in millimetres or inches.
            AddField(PLOWABLE_INITIALSNOWDEPTH                   , string.Empty,Unit.Millimeters,Unit.Inches);
            AddField(PLOWABLE_INITIALFREEWATER                   , string.Empty,Unit.Millimeters,Unit.Inches);
            // Only the plowable group has this field; it is a fraction and takes no unit.
            AddField(PLOWABLE_FRACTIONOFPLOWABLEIMPERVIOUSAREA   , string.Empty);
            AddField(IMPERVIOUS_MINMELTCOEFF, string.Empty);
            AddField(IMPERVIOUS_MAXMELTCOEFF, string.Empty);
            AddField(IMPERVIOUS_BASETEMPERATURE, string.Empty,Unit.Celsius,Unit.Fahrenheit);
            AddField(IMPERVIOUS_FRACTIONFREEWATERCAP             , string.Empty);
            AddField(IMPERVIOUS_INITIALSNOWDEPTH                 , string.Empty,Unit.Millimeters,Unit.Inches);
            AddField(IMPERVIOUS_INITIALFREEWATER                 , string.Empty,Unit.Millimeters,Unit.Inches);
            // The depth at full cover is a depth as well, in millimetres or inches.
            AddField(IMPERVIOUS_DEPTHATFULLCOVER                 , string.Empty,Unit.Millimeters,Unit.Inches);
            AddField(PERVIOUS_MINMELTCOEFF                       , string.Empty);
            AddField(PERVIOUS_MAXMELTCOEFF                       , string.Empty);
            AddField(PERVIOUS_BASETEMPERATURE                    , string.Empty,Unit.Celsius,Unit.Fahrenheit);
            AddField(PERVIOUS_FRACTIONFREEWATERCAP               , string.Empty);
            AddField(PERVIOUS_INITIALSNOWDEPTH                   , string.Empty,Unit.Millimeters,Unit.Inches);
            AddField(PERVIOUS_INITIALFREEWATER                   , string.Empty,Unit.Millimeters,Unit.Inches);
            AddField(PERVIOUS_DEPTHATFULLCOVER                   , string.Empty,Unit.Millimeters,Unit.Inches);
            // The depth at which removal begins is the one removal field with a unit pair.
            AddField(REMOVAL_DEPTHSNOWREMOVALBEGINS              , string.Empty,Unit.Millimeters,Unit.Inches);
            AddField(REMOVAL_FRACTIONTRANSFERREDOUT              , string.Empty);
            AddField(REMOVAL_FRACTIONTRANSFERREDTOIMPERVIOUS     , string.Empty);
            AddField(REMOVAL_FRACTIONTRANSFERREDTOPERVIOUS       , string.Empty);
            AddField(REMOVAL_FRACTINOCONVERTEDTOIMMEDIATEMELT    , string.Empty);
            AddField(REMOVAL_FRACTIONMOVEDTOANOTHERCATCHMENT     , string.Empty);
            // Registered last, with an empty default like every other field here.
            AddField(REMOVAL_MOVEDTOCATCHMENTLABEL               , string.Empty);            
        }
    }
}
