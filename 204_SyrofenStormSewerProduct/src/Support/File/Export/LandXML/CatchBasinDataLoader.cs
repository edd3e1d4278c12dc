/*
 * Extends the node loader with catch basin values for LandXML export, after the base setup has
 * run. Fields are gathered in groups, each read through one data reader for its alternative and
 * record ID: system flows, inlet and gutter data, gravity structure shape and size, and headloss.
 * Each reading is stored as a dictionary under its field name, converted to an export unit where
 * one is given. Bypassed flow results are added only when results exist and the engine is
 * GVFEngine.
 */
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class CatchBasinDataLoader : NodeDataLoader
    {
        public CatchBasinDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        {
        }

        protected override void InitializeFieldsAndReaders()
        {
            // Base node entries are registered first, then the catch basin entries.
            base.InitializeFieldsAndReaders();

            int iRecordId;

            // external flows
            iRecordId = GetAlternativeID(AlternativeType.SystemFlowsAlternative);
            string[] fieldNames = new string[]{ModelingFieldNames.CatchBasin.SystemFlows_AdditionalFlow,
                ModelingFieldNames.CatchBasin.SystemFlows_ExternalCArea,
                ModelingFieldNames.CatchBasin.SystemFlows_ExternalTc};
            // One reader serves all three system flow fields, and each name passed to
            // AddDictionary below is one of these fieldNames.
            IAlternativeRecordDataReader altAndResultDataReader = GetDomainElementDataReader(AlternativeType.SystemFlowsAlternative,
                                                                                               DomainElementType.CatchBasinElementManager,
                                                                                               fieldNames,
                                                                                               iRecordId);
            AddDictionary(ModelingFieldNames.CatchBasin.SystemFlows_AdditionalFlow, altAndResultDataReader, Units.FlowUnit);
            AddDictionary(ModelingFieldNames.CatchBasin.SystemFlows_ExternalCArea, altAndResultDataReader, Units.AreaUnit);
            // External Tc is always stored in minutes rather than in a unit taken from Units.
            AddDictionary(ModelingFieldNames.CatchBasin.SystemFlows_ExternalTc, altAndResultDataReader, UnitConversionManager.UnitIndex.Minutes);



            // base and inletLocation alts
            iRecordId = GetAlternativeID(AlternativeType.PhysicalAlternative);
            fieldNames = new string[]{ModelingFieldNames.CatchBasin.InletLocation, 
                    ModelingFieldNames.CatchBasin.OnGradeType_LongitudinalSlope, 
                    "Physical_DepressedGutter", 
                    ModelingFieldNames.CatchBasin.Physical_GutterCrossSlope,
                    ModelingFieldNames.CatchBasin.Physical_GutterWidth};
            // The physical record ID fetched above is reused for the structure reader further
            // down.
            altAndResultDataReader = GetDomainElementDataReader(AlternativeType.PhysicalAlternative,
                                                                DomainElementType.CatchBasinElementManager,
                                                                fieldNames,
                                                                iRecordId);
            AddDictionary(ModelingFieldNames.CatchBasin.InletLocation, altAndResultDataReader);
            // This slope and the gutter cross slope are both converted to foot per foot, whatever
            // the export units are.
            AddDictionary(ModelingFieldNames.CatchBasin.OnGradeType_LongitudinalSlope, altAndResultDataReader, UnitConversionManager.UnitIndex.FootPerFoot);
            // Keyed by a literal name rather than a ModelingFieldNames constant, so anything
            // reading it back must use the same string.
            AddDictionary("Physical_DepressedGutter", altAndResultDataReader);            
            AddDictionary(ModelingFieldNames.CatchBasin.Physical_GutterCrossSlope, altAndResultDataReader, UnitConversionManager.UnitIndex.FootPerFoot);
            AddDictionary(ModelingFieldNames.CatchBasin.Physical_GutterWidth, altAndResultDataReader, Units.LinearUnit);

            // gravity structure shape and gravity structure alts            
            fieldNames = new string[]{ModelingFieldNames.CatchBasin.GravityStructureType, 
                                    ModelingFieldNames.CatchBasin.CircularStructureType_Diameter, 
                                    ModelingFieldNames.CatchBasin.BoxStructureType_Length, 
                                    ModelingFieldNames.CatchBasin.BoxStructureType_Width};

            // A second reader over the same physical alternative and record ID covers structure
            // type and dimensions. The circular diameter and the box length and width are all
            // converted with the diameter unit.
            altAndResultDataReader = GetDomainElementDataReader(AlternativeType.PhysicalAlternative,
                                                                DomainElementType.CatchBasinElementManager,
                                                                fieldNames,
                                                                iRecordId);
            AddDictionary(ModelingFieldNames.CatchBasin.GravityStructureType, altAndResultDataReader);            
            AddDictionary(ModelingFieldNames.CatchBasin.CircularStructureType_Diameter, altAndResultDataReader, Units.DiameterUnit);
            AddDictionary(ModelingFieldNames.CatchBasin.BoxStructureType_Length, altAndResultDataReader, Units.DiameterUnit);
            AddDictionary(ModelingFieldNames.CatchBasin.BoxStructureType_Width, altAndResultDataReader, Units.DiameterUnit);

            // HeadlossAlts
            iRecordId = GetAlternativeID(AlternativeType.HeadlossAlternative);
            fieldNames = new string[]{ModelingFieldNames.CatchBasin.StandardType_StandardHeadlossCoefficient, 
                                    ModelingFieldNames.CatchBasin.HeadlossMethod};
            // Headloss fields come from their own alternative; method and coefficient are stored
            // without unit conversion.
            altAndResultDataReader = GetDomainElementDataReader(AlternativeType.HeadlossAlternative,
                                                                DomainElementType.CatchBasinElementManager,
                                                                fieldNames,
                                                                iRecordId);
            AddDictionary(ModelingFieldNames.CatchBasin.HeadlossMethod, altAndResultDataReader);            
            AddDictionary(ModelingFieldNames.CatchBasin.StandardType_StandardHeadlossCoefficient, altAndResultDataReader);

            // gutter data
            if (HasResults)
            {
                // The engine name decides which result fields are read. Only GVFEngine adds one;
                // any other engine adds nothing here.
                string currentEngine = this.NumericalEngineTypeName;
                switch (currentEngine)
                {
                    case "GVFEngine":
                        {
                            // The result field is fetched for CalcEngine, the bypassed total flow
                            // is converted to the flow unit, and all its values go into one
                            // dictionary.
                            IUnitizedField fld = (IUnitizedField)DomainDataSet.FieldManager.ResultField(ModelingFieldNames.CatchBasin.GVFBypassedFlowResults_BypassedTotalFlow, CalcEngine, ModelingEntityNames.CatchBasin.GVFBypassedFlowResults);
                            fld.WorkingUnitIndex = this.Units.FlowUnit;
                            AddDictionary(ModelingFieldNames.CatchBasin.GVFBypassedFlowResults_BypassedTotalFlow, fld.GetValues());
                            break;
                        }
                }
            }
        }
    }
}
