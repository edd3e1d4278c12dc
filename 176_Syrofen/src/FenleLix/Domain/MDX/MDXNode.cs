/*
 * Models a network node, a "Manhole" element by default, with a Name, integer diameter and width,
 * cover level, coordinates, a connection type, head loss, and integer Colour and Classification
 * values. Each node owns an OnlineControl slot and a StorageStructure slot. IsAPond and
 * HasAnOnlineControl report whether those slots hold anything, and Label is backed by the Name
 * attribute.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class MDXNode : Element
    {
        public const string ONLINECONTROL = "OnlineControl";
        public const string OFFLINECONTROLS = "OfflineControls";
        public const string STORAGESTRUCTURE = "StorageStructure";
        public const string HYDROGRAPHS = "Hydrographs";
        public const string SURCHARGEDOUTFALL = "SurchargedOutfall";
        public const string TIMEAREADIAGRAMS = "TimeAreaDiagrams";
        public const string USERSPECIFIED = "UserSpecified";
        public const string ANNOTATION = "Annotation";
        public const string REALTIMECTRL = "RealTimeCtrl";
        public const string ANCILLARYANNOTATION = "AncillaryAnnotation";
        public const string CSOINFORMATION = "CSOInformation";

        public const string NAME = "Name";
        public const string DIAMETER = "Diameter";
        public const string WIDTH = "Width";
        public const string COVERLEVEL = "CoverLevel";
        public const string EASTING = "Easting";
        public const string NORTHING = "Northing";
        public const string CONNECTION = "Connection";
        public const string HEADLOSS = "Headloss";
        public const string COLOUR = "Colour";
        public const string CLASSIFICATION = "Classification";

        /// <summary>
        /// The element name defaults to "Manhole" but can be overridden, so the same attribute set
        /// can serialize under another tag.
        /// </summary>
        public MDXNode(string name = "Manhole") : base(name) {}

        protected override void InitializeAttributeDefinitions()
        {
            AddStringAttribute(NAME, "");
            AddIntAttribute(DIAMETER, 0, false);
            AddIntAttribute(WIDTH, 0, false);
            AddDoubleAttribute(COVERLEVEL, 0, false);
            AddDoubleAttribute(EASTING, 0, false);
            AddDoubleAttribute(NORTHING, 0, false);
            AddEnumAttribute(CONNECTION, typeof(ManholeConnectionTypesEnum));
            AddDoubleAttribute(HEADLOSS, 0, false);
            AddIntAttribute(COLOUR, 0, false);
            AddIntAttribute(CLASSIFICATION, 0, false);
        }

        protected override void InitializeChildElements()
        {
            AddChildElement(new OnlineControl(ONLINECONTROL));
            AddChildElement(new StorageStructure(STORAGESTRUCTURE));
        }

        public bool IsAPond()
        {
            var element = GetChild(STORAGESTRUCTURE);

            // A node counts as a pond only when its StorageStructure exists and holds at least one
            // child, so a missing or empty slot reports false.
            return (element != null && element.ChildCount > 0);
        }

        public bool HasAnOnlineControl()
        {
            var element = GetChild(ONLINECONTROL);

            // The same test applied to the OnlineControl slot: it is false when the slot is
            // missing or empty.
            return (element != null && element.ChildCount > 0);
        }

        public override string Label
        {
            get 
            {
                // The direct cast expects a string, matching the AddStringAttribute registration
                // of Name.
                return (string)GetValue(NAME);
            }
            set
            {
                // Writing the label rewrites the Name attribute, so reading Name afterwards gives
                // the new value.
                SetElementValue(NAME, value);
            }
        }

    }
}
