/*
 * Pipe-shaped storage with invert level, diameter, integer conduit number, slope and length. Its
 * footprint is a rectangle of length times diameter.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class StructurePipe : Element, IStorageStructure
    {
        public const string CONDUIT = "Conduit";
        public const string INVERTLEVEL = "InvertLevel";
        public const string DIAMETER = "Diameter";
        public const string CONDUITNUMBER = "ConduitNumber";
        public const string SLOPE = "Slope";
        public const string LENGTH = "Length";

        public StructurePipe(string name) : base(name){}

        protected override void InitializeAttributeDefinitions()
        {
            AddDoubleAttribute(INVERTLEVEL, 0, false);
            AddDoubleAttribute(DIAMETER, 0, false);
            AddIntAttribute(CONDUITNUMBER, 0, false);
            AddDoubleAttribute(SLOPE, 0, false);
            AddDoubleAttribute(LENGTH, 0, false);
        }

        protected override void InitializeChildElements() { }

        public double GetAreaFootPrint()
        {
            // Both values are unboxed as double, which matches their AddDoubleAttribute
            // registration. For example, Length 20 and Diameter 0.6 give 12.
            return (double)this[LENGTH] * (double)this[DIAMETER];
        }
    }
}
