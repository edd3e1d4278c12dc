/*
 * Holds a set of on/off markers for a pipe as boolean attributes, all false by default, with no
 * child elements. The element name comes from the caller, so the same flag set can appear under
 * any tag the parent chooses. Seventeen flags name individual pipe fields such as TimeOfEntry,
 * USIL, Diameter and Area. Eleven more, PreBuildCoverLevel0 through PreBuildCoverLevel10, form a
 * numbered series.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class PipeFlags : Element
    {

        /// <summary>
        /// Each constant is the name its attribute is registered under, so callers should read and
        /// write through these constants to stay matched to the registered names.
        /// </summary>
        public const string TIMEOFENTRY = "TimeOfEntry";
        public const string USIL = "USIL";
        public const string DIAMETER = "Diameter";
        public const string CONNECTIONHEIGHT = "ConnectionHeight";
        public const string MINUSDESIGNDEPTH = "MinUSDesignDepth";
        public const string MINDSDESIGNDEPTH = "MinDSDesignDepth";
        public const string PAVEDAREAFACTOR = "PavedAreaFactor";
        public const string FEQUENCYFACTOR = "FequencyFactor";
        public const string CLASSIFICATION = "Classification";
        public const string INVALIDCLASSIFICATION = "InvalidClassification";
        public const string AREA = "Area";
        public const string CL13 = "CL13";
        public const string CL23 = "CL23";
        public const string I_F = "I_F";
        public const string SOILINDEX = "SoilIndex";
        public const string INLETCOEFFICIENT = "InletCoefficient";
        public const string MODIFIEDINSIM = "ModifiedInSim";

        /// <summary>
        /// The numbered series runs from 0 to 10 inclusive, giving eleven entries, and adding an
        /// entry needs both a new constant and a matching AddBoolAttribute call below.
        /// </summary>
        public const string PREBUILDCOVERLEVEL0 = "PreBuildCoverLevel0";
        public const string PREBUILDCOVERLEVEL1 = "PreBuildCoverLevel1";
        public const string PREBUILDCOVERLEVEL2 = "PreBuildCoverLevel2";
        public const string PREBUILDCOVERLEVEL3 = "PreBuildCoverLevel3";
        public const string PREBUILDCOVERLEVEL4 = "PreBuildCoverLevel4";
        public const string PREBUILDCOVERLEVEL5 = "PreBuildCoverLevel5";
        public const string PREBUILDCOVERLEVEL6 = "PreBuildCoverLevel6";
        public const string PREBUILDCOVERLEVEL7 = "PreBuildCoverLevel7";
        public const string PREBUILDCOVERLEVEL8 = "PreBuildCoverLevel8";
        public const string PREBUILDCOVERLEVEL9 = "PreBuildCoverLevel9";
        public const string PREBUILDCOVERLEVEL10 = "PreBuildCoverLevel10";

        public PipeFlags(string name) : base(name){}

        protected override void InitializeAttributeDefinitions()
        {
            // Every flag is registered with AddBoolAttribute and a false default, so a freshly
            // built PipeFlags reports false for all twenty-eight until a value is stored.
            AddBoolAttribute(TIMEOFENTRY, false);
            AddBoolAttribute(USIL, false);
            AddBoolAttribute(DIAMETER, false);
            AddBoolAttribute(CONNECTIONHEIGHT, false);
            AddBoolAttribute(MINUSDESIGNDEPTH, false);
            AddBoolAttribute(MINDSDESIGNDEPTH, false);
            AddBoolAttribute(PAVEDAREAFACTOR, false);
            AddBoolAttribute(FEQUENCYFACTOR, false);
            AddBoolAttribute(CLASSIFICATION, false);
            AddBoolAttribute(INVALIDCLASSIFICATION, false);
            AddBoolAttribute(AREA, false);
            AddBoolAttribute(CL13, false);
            AddBoolAttribute(CL23, false);
            AddBoolAttribute(I_F, false);
            AddBoolAttribute(SOILINDEX, false);
            AddBoolAttribute(INLETCOEFFICIENT, false);
            AddBoolAttribute(MODIFIEDINSIM, false);

            AddBoolAttribute(PREBUILDCOVERLEVEL0, false);
            AddBoolAttribute(PREBUILDCOVERLEVEL1, false);
            AddBoolAttribute(PREBUILDCOVERLEVEL2, false);
            AddBoolAttribute(PREBUILDCOVERLEVEL3, false);
            AddBoolAttribute(PREBUILDCOVERLEVEL4, false);
            AddBoolAttribute(PREBUILDCOVERLEVEL5, false);
            AddBoolAttribute(PREBUILDCOVERLEVEL6, false);
            AddBoolAttribute(PREBUILDCOVERLEVEL7, false);
            AddBoolAttribute(PREBUILDCOVERLEVEL8, false);
            AddBoolAttribute(PREBUILDCOVERLEVEL9, false);
            AddBoolAttribute(PREBUILDCOVERLEVEL10, false);
        }

        /// <summary>
        /// There are no nested elements: all state lives in the attributes registered above.
        /// </summary>
        protected override void InitializeChildElements() { }

    }
}
