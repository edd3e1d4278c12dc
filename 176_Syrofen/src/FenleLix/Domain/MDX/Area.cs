/*
 * Describes an element named "Area". The Element base calls the two overrides to register its
 * typed attributes with their defaults and one child, a 2D coordinate list named "Coordinates", so
 * each Area holds its own points.
 */
using System;
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class Area : Element
    {
        /// <summary>
        /// The constructor
        /// </summary>
        public Area()
            : base("Area")
        {
        }

        #region Initialize

        public const string COORDINATES = "Coordinates";
        public const string INDEX = "Index";
        public const string PIMP = "PIMP";
        public const string CLASSIFICATIONID = "ClassificationID";
        public const string PIMPTYPE = "PIMPType";
        public const string COLOUR = "Colour";
        public const string TRANSPARENCY = "Transparency";
        public const string PAVEDAREAFACTOR = "PavedAreaFactor";

        protected override void InitializeAttributeDefinitions()
        {
            // Index is the only attribute registered with true as its third argument. PIMPType
            // takes its allowed values from PIMPTypesEnum and is given no default.
            AddIntAttribute(INDEX, 0, true);
            AddIntAttribute(PIMP, 0, false);
            AddStringAttribute(CLASSIFICATIONID, "");
            AddEnumAttribute(PIMPTYPE, typeof(PIMPTypesEnum));
            AddIntAttribute(COLOUR, 0, false);
            AddIntAttribute(TRANSPARENCY, 0, false);
        }

        protected override void InitializeChildElements()
        {
            AddChildElement(new GISCoordinate2Ds(COORDINATES));
        }

        #endregion
    }
}
