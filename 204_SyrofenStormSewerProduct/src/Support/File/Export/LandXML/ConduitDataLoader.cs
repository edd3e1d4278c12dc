/*
 * Registers conduit values for LandXML export as name-keyed dictionaries in three parts. Physical
 * alternative fields come through one reader: shape, sizes, catalog pipe ID, trapezoidal channel
 * data, culvert flag, type and barrel count. GVF flow and hydraulic grade line results are added
 * only when that result record type exists, results are present and the engine is GVFEngine.
 * Catalog conduit dimensions, shape and trapezoidal data are then read from support element
 * fields.
 */
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class ConduitDataLoader : DomainElementDataLoader
    {
        public ConduitDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        {
        }

        protected override void InitializeFieldsAndReaders()
        {
            int iRecordId;

            // Base Alts
            iRecordId = GetAlternativeID(AlternativeType.PhysicalAlternative);
            // Every name read here is also registered below. Sizes use the height, width, diameter
            // or linear unit; the rest are stored as read.
            string[] fieldNames = new string[] {
                ModelingFieldNames.Conduit.ConduitShape,
                ModelingFieldNames.Conduit.ConduitRise,
                ModelingFieldNames.Conduit.ConduitSpan,
                ModelingFieldNames.Conduit.ConduitDiameter,
                ModelingFieldNames.Conduit.IsCulvert,
                ModelingFieldNames.Conduit.CatalogPipeType_CatalogPipeID,
                ModelingFieldNames.Conduit.TrapezoidalChannelType_BaseWidth,
                ModelingFieldNames.Conduit.TrapezoidalChannelType_RightSideSlope,
                ModelingFieldNames.Conduit.TrapezoidalChannelType_LeftSideSlope,
                ModelingFieldNames.Conduit.ConduitType,
                ModelingFieldNames.Conduit.Physical_NumberOfBarrels};

            IAlternativeRecordDataReader altAndResultDataReader = GetDomainElementDataReader(AlternativeType.PhysicalAlternative,
                                                                DomainElementType.ConduitElementManager,
                                                                fieldNames,
                                                                iRecordId);
            AddDictionary(ModelingFieldNames.Conduit.ConduitShape, altAndResultDataReader);            
            AddDictionary(ModelingFieldNames.Conduit.ConduitRise, altAndResultDataReader, Units.HeightUnit);
            AddDictionary(ModelingFieldNames.Conduit.ConduitSpan, altAndResultDataReader, Units.WidthUnit);
            AddDictionary(ModelingFieldNames.Conduit.ConduitDiameter, altAndResultDataReader, Units.DiameterUnit);
            // The catalog pipe ID is stored as read, without unit conversion.
            AddDictionary(ModelingFieldNames.Conduit.CatalogPipeType_CatalogPipeID, altAndResultDataReader);
            AddDictionary(ModelingFieldNames.Conduit.ConduitType, altAndResultDataReader);
            AddDictionary(ModelingFieldNames.Conduit.TrapezoidalChannelType_BaseWidth, altAndResultDataReader, Units.LinearUnit);
            AddDictionary(ModelingFieldNames.Conduit.TrapezoidalChannelType_RightSideSlope, altAndResultDataReader);
            AddDictionary(ModelingFieldNames.Conduit.TrapezoidalChannelType_LeftSideSlope, altAndResultDataReader);
            AddDictionary(ModelingFieldNames.Conduit.IsCulvert, altAndResultDataReader);
            AddDictionary(ModelingFieldNames.Conduit.Physical_NumberOfBarrels, altAndResultDataReader);

            // The three result fields are looked up only when the GVF conduit results record type
            // exists in the data set type.
            if (DomainDataSet.DomainDataSetType().ResultRecordTypeExists(ModelingEntityNames.Conduit.GVFConduitResults))
            {

                IUnitizedField fldFlow = (IUnitizedField)DomainDataSet.FieldManager.ResultField(ModelingFieldNames.Conduit.GVFConduitResults_Flow, CalcEngine, ModelingEntityNames.Conduit.GVFConduitResults);
                IUnitizedField fldRENDATIAIn = (IUnitizedField)DomainDataSet.FieldManager.ResultField(ModelingFieldNames.Conduit.GVFCombinedResults_HydraulicGradeLineIn, CalcEngine, ModelingEntityNames.Conduit.GVFCombinedResults);
                IUnitizedField fldRENDATIAOut = (IUnitizedField)DomainDataSet.FieldManager.ResultField(ModelingFieldNames.Conduit.GVFCombinedResults_HydraulicGradeLineOut, CalcEngine, ModelingEntityNames.Conduit.GVFCombinedResults);

                // Units are set and values read only when results exist and CalcEngine equals
                // GVFEngine. Otherwise the fields are fetched but nothing is added.
                if (HasResults && CalcEngine.CompareTo("GVFEngine")==0)
                {
                    fldFlow.WorkingUnitIndex = Units.FlowUnit;
                    // Both hydraulic grade line ends are converted to the elevation unit, and the
                    // flow to the flow unit.
                    fldRENDATIAIn.WorkingUnitIndex = this.Units.ElevationUnit;
                    fldRENDATIAOut.WorkingUnitIndex = this.Units.ElevationUnit;

                    AddDictionary(ModelingFieldNames.Conduit.GVFConduitResults_Flow, fldFlow.GetValues());
                    AddDictionary(ModelingFieldNames.Conduit.GVFCombinedResults_HydraulicGradeLineIn, fldRENDATIAIn.GetValues());
                    AddDictionary(ModelingFieldNames.Conduit.GVFCombinedResults_HydraulicGradeLineOut, fldRENDATIAOut.GetValues());
                }
            }

            // add dictionaries for catalog conduit rise & span.
            IUnitizedField fldCatRise = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField(ModelingFieldNames.Conduit.CatalogConduitRise, (int)SupportElementType.CatalogConduitElementManager);
            // Catalog fields are read without any HasResults or engine check. Each unitized field
            // gets its working unit before GetValues, so its values come back converted.
            fldCatRise.WorkingUnitIndex = Units.HeightUnit;

            IUnitizedField fldCatSpan = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField(ModelingFieldNames.Conduit.CatalogConduitSpan, (int)SupportElementType.CatalogConduitElementManager);
            fldCatSpan.WorkingUnitIndex = Units.WidthUnit;

            IUnitizedField fldCatDiamater = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField(ModelingFieldNames.Conduit.CatalogConduitDiameter, (int)SupportElementType.CatalogConduitElementManager);
            fldCatDiamater.WorkingUnitIndex = Units.DiameterUnit;

            // Shape and the two side slopes are plain fields and are stored without unit
            // conversion.
            IField fldCatShape = DomainDataSet.FieldManager.SupportElementField(ModelingFieldNames.Conduit.CatalogConduitShape, (int)SupportElementType.CatalogConduitElementManager);
            IUnitizedField fldTrapezoidalBottomWidth = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField(ModelingFieldNames.Conduit.TrapezoidalChannelType_BottomWidth, (int)SupportElementType.CatalogConduitElementManager);
            fldTrapezoidalBottomWidth.WorkingUnitIndex = Units.WidthUnit;
            IField fldTrapezoidalRightSideSlope = DomainDataSet.FieldManager.SupportElementField(ModelingFieldNames.Conduit.TrapezoidalChannelType_RightSideSlope, (int)SupportElementType.CatalogConduitElementManager);
            IField fldTrapezoidalLeftSideSlope = DomainDataSet.FieldManager.SupportElementField(ModelingFieldNames.Conduit.TrapezoidalChannelType_LeftSideSlope, (int)SupportElementType.CatalogConduitElementManager);
           
           
            AddDictionary(ModelingFieldNames.Conduit.CatalogConduitRise, fldCatRise.GetValues());
            AddDictionary(ModelingFieldNames.Conduit.CatalogConduitSpan, fldCatSpan.GetValues());
            AddDictionary(ModelingFieldNames.Conduit.CatalogConduitDiameter, fldCatDiamater.GetValues());
            AddDictionary(ModelingFieldNames.Conduit.CatalogConduitShape, fldCatShape.GetValues());
            // The trapezoidal catalog entries go under the Cat-suffixed names, keeping them apart
            // from the conduit's own TrapezoidalChannelType entries registered from the physical
            // reader above.
            AddDictionary(ModelingFieldNames.Conduit.TrapezoidalChannelType_BottomWidthCat, fldTrapezoidalBottomWidth.GetValues());
            AddDictionary(ModelingFieldNames.Conduit.TrapezoidalChannelType_RightSideSlopeCat, fldTrapezoidalRightSideSlope.GetValues());
            AddDictionary(ModelingFieldNames.Conduit.TrapezoidalChannelType_LeftSideSlopeCat, fldTrapezoidalLeftSideSlope.GetValues());
        }
    }
}
