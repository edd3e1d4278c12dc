/*
 * Storage described by an invert level and a depth-to-area table held in a DepthAreas child. Its
 * footprint is the largest Area in that table.
 */
using System.Linq;
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class StructurePond : Element, IStorageStructure
    {
        public const string DEPTHAREAS = "DepthAreas";
        public const string INVERTLEVEL = "InvertLevel";

        public StructurePond(string name) : base(name){}

        public double GetAreaFootPrint()
        {
            // Enumerable.Max throws InvalidOperationException when DepthAreas has no children. For
            // example, areas of 50, 120 and 80 give 120.
            return GetChild(DEPTHAREAS).GetChildren().Max(depthArea => (double) depthArea["Area"]);
        }

        protected override void InitializeAttributeDefinitions()
        {
            AddDoubleAttribute(INVERTLEVEL, 0, false);
        }

        protected override void InitializeChildElements()
        {
            AddChildElement(new DepthAreas());
        }
    }
}
