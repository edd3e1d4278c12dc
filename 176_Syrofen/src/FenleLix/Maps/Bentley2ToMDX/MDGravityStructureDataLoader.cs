/*
 * Builds manhole nodes for storm-sewer gravity structures by specializing the gravity node loader.
 * InitializeFields registers the fields to read from the infiltration-and-inflow, physical and
 * headloss alternatives. InitializeNewNode supplies the node object, and SetStructureShapeData
 * fills its shape, dimensions and headloss from those field values.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
    public class MDGravityStructureDataLoader : MDGravityNodeDataLoader
    {
        public MDGravityStructureDataLoader(DomainElementType gravityNodeType, MDDataLoaderFactory factory)
            : base(gravityNodeType, factory)
        {
        }

        /// <summary>
        /// Supplies the manhole object that CurrentNode refers to while fields are read into it.
        /// </summary>
        protected override FenleLixManhole InitializeNewNode()
        {
            return new FenleLixManhole();
        }

        protected override void SetStructureShapeData(int nodeID)
        {
            // Only Box selects rectangular dimensions; every other structure type falls through to
            // circular, so only one set of dimension fields is read per node.
            if ((GravityStructureType)GetFieldValue(nodeID, DomType, "GravityStructureType") == GravityStructureType.Box)
            {
                CurrentNode.Shape = FenleLixStructureShapeType.Box;
                CurrentNode.Length = (double)GetFieldValue(nodeID, DomType, "BoxStructureType_Length");
                CurrentNode.Width = (double)GetFieldValue(nodeID, DomType, "BoxStructureType_Width");
            }
            else
            {
                CurrentNode.Shape = FenleLixStructureShapeType.Circular;
                CurrentNode.Diameter = (double)GetFieldValue(nodeID, DomType, "CircularStructureType_Diameter");
            }

            // The headloss coefficient is read whatever the shape.
            CurrentNode.Headloss = (double)GetFieldValue(nodeID, DomType, "StandardType_StandardHeadlossCoefficient");
        }

        /// <summary>
        /// Initializes the fields.
        /// </summary>
        protected override void InitializeFields()
        {
            // The base call runs first so that the inherited node fields stay registered alongside
            // the ones added here.
            base.InitializeFields();

            AddFieldsToDataMap(AlternativeType.InfiltrationAndInflowAlternative, DomType,
                "InflowList",
                "InflowListCount");

            // The three dimension fields carry a millimeters unit index, while the type and
            // headloss fields are registered without one.
            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomType, UnitConversionManager.UnitIndex.Millimeters, "CircularStructureType_Diameter");
            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomType, UnitConversionManager.UnitIndex.Millimeters, "BoxStructureType_Length");
            AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomType, UnitConversionManager.UnitIndex.Millimeters, "BoxStructureType_Width");
            // GravityStructureType must be registered here because SetStructureShapeData casts it
            // to choose the shape.
            AddFieldsToDataMap(AlternativeType.PhysicalAlternative, DomType,
                               "Physical_IsBolted",
                               "GravityStructureType");
            AddFieldsToDataMap(AlternativeType.HeadlossAlternative, DomType, "StandardType_StandardHeadlossCoefficient");
        }
    }
}
