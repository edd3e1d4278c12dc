/*
 * Describes a box-shaped storage conduit by invert level, height, width, slope and length, all
 * doubles starting at 0, with no child elements.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    /// <summary>
    /// This class does not implement IStorageStructure, so
    /// StorageStructure.GetMaxAreaInSquareMeters cannot read a footprint from it.
    /// </summary>
    public class StructureBoxCulvert : Element
    {

        public const string INVERTLEVEL = "InvertLevel";
        public const string HEIGHT = "Height";
        public const string WIDTH = "Width";
        public const string SLOPE = "Slope";
        public const string LENGTH = "Length";
 

        public StructureBoxCulvert(string name) : base(name){}

        protected override void InitializeAttributeDefinitions()
        {
            AddDoubleAttribute(INVERTLEVEL, 0, false);
            AddDoubleAttribute(HEIGHT, 0, false);
            AddDoubleAttribute(WIDTH, 0, false);
            AddDoubleAttribute(SLOPE, 0, false);
            AddDoubleAttribute(LENGTH, 0, false);
            
        }

        protected override void InitializeChildElements() { }
    }
}
