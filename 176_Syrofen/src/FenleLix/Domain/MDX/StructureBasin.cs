/*
 * A pond-type storage with extra parameters. It inherits InvertLevel, the DepthAreas child and the
 * largest-area footprint from StructurePond, and it adds five double attributes starting at 0.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class StructureBasin : StructurePond
    {
        public const string SITETESTVALUE = "SiteTestValue";
        public const string INFILTRATIONCOEFFICIENTBASE = "InfiltrationCoefficientBase";
        public const string INFILTRATIONCOEFFICIENTSIDE = "InfiltrationCoefficientSide";
        public const string POROSITY = "Porosity";
        public const string SAFETYFACTOR = "SafetyFactor";

        public StructureBasin(string name)
            : base(name)
        {
        }

        protected override void InitializeAttributeDefinitions()
        {
            // Calling the base first keeps InvertLevel registered; without this call a basin would
            // lack that attribute.
            base.InitializeAttributeDefinitions();
            AddDoubleAttribute(SITETESTVALUE, 0, false);
            AddDoubleAttribute(INFILTRATIONCOEFFICIENTBASE, 0, false);
            AddDoubleAttribute(INFILTRATIONCOEFFICIENTSIDE, 0, false);
            AddDoubleAttribute(POROSITY, 0, false);
            AddDoubleAttribute(SAFETYFACTOR, 0, false);
        }
    }
}
