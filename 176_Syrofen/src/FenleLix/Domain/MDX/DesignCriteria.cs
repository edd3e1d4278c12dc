/*
 * Holds one network's design parameters as typed attributes on a "DesignCriteria" element:
 * UnitCalcMethod and DesignLevel are enums, and the rest are integers or doubles. It creates no
 * children up front. The one nested element it knows, FSRRainfall, is built only when
 * CreateOptionalElementForName is asked for that exact name, and every other name is handed to the
 * base class. Network adds one of these after its Pipes child.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{

    public class DesignCriteria : Element
    {
        
        public const string PIPESIZES = "PipeSizes";
        public const string MANHOLESIZES = "ManholeSizes";
        public const string FSRRAINFALL = "FSRRainfall"; 
        public const string TIMEOFENTRY = "TimeOfEntry";
        public const string MAXRAINFALL = "MaxRainfall"; 
        public const string FOULPERHECTARE = "FoulPerHectare";
        public const string INDUSTRIALFLOWPERHECTARE = "IndustrialFlowPerHectare";
        public const string INDUSTRIALPEAKFLOWFACTOR = "IndustrialPeakFlowFactor";
        public const string FLOWPERPERSONPERDAY = "FlowPerPersonPerDay";
        public const string PERSONSPERHOUSE = "PersonsPerHouse";
        public const string DOMESTICEXCLUDINGHOUSES = "DomesticExcludingHouses";
        public const string DOMESTICPEAKFLOWFACTOR = "DomesticPeakFlowFactor";
        public const string UNITCALCMETHOD = "UnitCalcMethod";
        public const string FREQUENCYFACTOR = "FrequencyFactor";
        public const string CV = "Cv";
        public const string DESIGNLEVEL = "DesignLevel";
        public const string INFILTRATION = "Infiltration";
        public const string MINBACKDROPHEIGHT = "MinBackdropHeight";
        public const string MAXBACKDROPHEIGHT = "MaxBackdropHeight";
        public const string MINDESIGNDEPTH = "MinDesignDepth";
        public const string MINVELOCITY = "MinVelocity";
        public const string MINSLOPE = "MinSlope";
        public const string PIMP = "PIMP";
        public const string PEAKINGFACTORA = "PeakingFactorA";
        public const string PEAKINGFACTORB = "PeakingFactorB";
        public const string MAXTOC = "MaxToC";
        public const string IMPERMEABILITYFACTOR = "ImpermeabilityFactor";

        public DesignCriteria()
            : base("DesignCriteria")
        {}

        protected override void InitializeAttributeDefinitions()
        {
            // Only MaxRainfall, Infiltration, MinSlope and PIMP are registered as integers, and
            // every other numeric value is a double starting at 0, so readers must cast to the
            // matching type.
            AddDoubleAttribute(TIMEOFENTRY, 0, false);
            AddIntAttribute(MAXRAINFALL, 0, false);
            AddDoubleAttribute(FOULPERHECTARE, 0, false);
            AddDoubleAttribute(INDUSTRIALFLOWPERHECTARE, 0, false);
            AddDoubleAttribute(INDUSTRIALPEAKFLOWFACTOR, 0, false);
            AddDoubleAttribute(FLOWPERPERSONPERDAY, 0, false);
            AddDoubleAttribute(PERSONSPERHOUSE, 0, false);
            AddDoubleAttribute(DOMESTICEXCLUDINGHOUSES, 0, false);
            AddDoubleAttribute(DOMESTICPEAKFLOWFACTOR, 0, false);
            // Enum attributes take the enum type instead of a default value; the allowed names
            // come from UnitCalcMethodEnum and DesignLevelTypeEnum.
            AddEnumAttribute(UNITCALCMETHOD, typeof(UnitCalcMethodEnum));
            AddDoubleAttribute(FREQUENCYFACTOR, 0, false);
            AddDoubleAttribute(CV, 0, false);
            AddEnumAttribute(DESIGNLEVEL, typeof(DesignLevelTypeEnum));
            AddIntAttribute(INFILTRATION, 0, false);
            AddDoubleAttribute(MINBACKDROPHEIGHT, 0, false);
            AddDoubleAttribute(MAXBACKDROPHEIGHT, 0, false);
            AddDoubleAttribute(MINDESIGNDEPTH, 0, false);
            AddDoubleAttribute(MINVELOCITY, 0, false);
            AddIntAttribute(MINSLOPE, 0, false);
            AddIntAttribute(PIMP, 0, false);
            AddDoubleAttribute(PEAKINGFACTORA, 0, false);
            AddDoubleAttribute(PEAKINGFACTORB, 0,false);
            AddDoubleAttribute(MAXTOC, 0, false);
            AddDoubleAttribute(IMPERMEABILITYFACTOR, 0, false);
            
        }

        /// <summary>
        /// Nothing is created here, so a fresh DesignCriteria has no FSRRainfall until one is
        /// requested by name.
        /// </summary>
        protected override void InitializeChildElements()
        {}

        protected override Element CreateOptionalElementForName(string elementName)
        {
            // String == is ordinal and case-sensitive, so only the exact name "FSRRainfall" yields
            // the dedicated class, while "fsrRainfall" falls through to the base lookup.
            if (elementName == FSRRAINFALL)
            {
                return new FSRRainfall();
            }

            return base.CreateOptionalElementForName(elementName);
        }
    }
}
