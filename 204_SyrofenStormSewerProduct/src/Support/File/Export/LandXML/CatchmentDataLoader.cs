/*
 * Registers catchment values for LandXML export as name-keyed dictionaries. Polygon geometry and
 * scaled area come from the geometry alternative, hydrologic settings come from a reader using the
 * hydrology record ID, and composite Tc results are stored in minutes. It also sets the unit used
 * to convert catchment point coordinates, so ConvertPointValToWorkingUnit is usable only after
 * InitializeFieldsAndReaders has run.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class CatchmentDataLoader : DomainElementDataLoader
    {
        public CatchmentDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        {
        }
        /// <summary>
        /// Converts a coordinate from the fixed feet base unit into the export linear unit chosen
        /// in InitializeFieldsAndReaders; before that call, the target unit field is unset.
        /// </summary>
        public double ConvertPointValToWorkingUnit(double val)
        {
            return (m_CatchmentPointUnit.ConvertFrom(val, m_CatchmentPointBaseUnit));
        }
 
        protected override void InitializeFieldsAndReaders()
        {
            int iRecordId;


            // HMIGeometry alts
            iRecordId = GetAlternativeID(AlternativeType.HmiDataSetGeometryAlternative);            
            string[] fieldNames = new string[] { ModelingFieldNames.Catchment.HMIGeometry, ModelingFieldNames.Catchment.HMIGeometryScaledArea };
            // Geometry is read from the base polygon manager rather than the catchment manager,
            // and the scaled area is converted to the area unit.
            IAlternativeRecordDataReader altAndResultReaders = GetDomainElementDataReader(AlternativeType.HmiDataSetGeometryAlternative,
                                                                   DomainElementType.BasePolygonElementManager,
                                                                   fieldNames,
                                                                   iRecordId);
            AddDictionary(ModelingFieldNames.Catchment.HMIGeometry, altAndResultReaders);
            AddDictionary(ModelingFieldNames.Catchment.HMIGeometryScaledArea, altAndResultReaders, Units.AreaUnit);

            // Hydrology Alts
            iRecordId = GetAlternativeID(AlternativeType.HydrologicAlternative);
            fieldNames = new string[] {ModelingFieldNames.Catchment.Hydrologic_Area, 
                                       ModelingFieldNames.Catchment.Hydrologic_UseScaledArea, 
                                       ModelingFieldNames.Catchment.Hydrologic_OutflowNode,
                                       ModelingFieldNames.Catchment.RationalMethodType_RationalCCoefficient,
                                       ModelingFieldNames.Catchment.RunoffMethodType,
                                       ModelingFieldNames.Catchment.Hydrologic_TimeOfConcentration,
                                       ModelingFieldNames.Catchment.Hydrologic_Cv,
                                       ModelingFieldNames.Catchment.AreaDefinitionType};
            // This reader is requested with AlternativeType.HmiDataSetGeometryAlternative even though the record ID
            // comes from the hydrology alternative.
            altAndResultReaders = GetDomainElementDataReader(AlternativeType.HmiDataSetGeometryAlternative,
                                                             DomainElementType.CatchmentElementManager,
                                                             fieldNames,
                                                             iRecordId);
            // Only the area is unit-converted. The flags, outflow node, method type and
            // coefficients are stored as read.
            AddDictionary(ModelingFieldNames.Catchment.Hydrologic_UseScaledArea, altAndResultReaders);
            AddDictionary(ModelingFieldNames.Catchment.Hydrologic_OutflowNode, altAndResultReaders);
            AddDictionary(ModelingFieldNames.Catchment.Hydrologic_Area, altAndResultReaders, Units.AreaUnit);
            AddDictionary(ModelingFieldNames.Catchment.AreaDefinitionType, altAndResultReaders);
            AddDictionary(ModelingFieldNames.Catchment.Hydrologic_Cv, altAndResultReaders);
            AddDictionary(ModelingFieldNames.Catchment.RationalMethodType_RationalCCoefficient, altAndResultReaders);
            AddDictionary(ModelingFieldNames.Catchment.RunoffMethodType, altAndResultReaders);
            // Composite Tc comes from a result field and is added without checking HasResults.
            AddDictionary(ModelingFieldNames.Catchment.StandardCatchmentResults_CompositeTc, GetTcDictionary());


            // Set last, after all the dictionaries are registered, because
            // ConvertPointValToWorkingUnit depends on it.
            m_CatchmentPointUnit = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(Units.LinearUnit);
        }

        /// <summary>
        /// Uses a fixed engine name and result entity name rather than CalcEngine, and returns
        /// values in minutes.
        /// </summary>
        private IDictionary GetTcDictionary()
        {
            IUnitizedField fld = (IUnitizedField)DomainDataSet.FieldManager.ResultField(ModelingFieldNames.Catchment.StandardCatchmentResults_CompositeTc, "IxsalioProductEngine", "StandardCatchmentResults");
            fld.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            return fld.GetValues();
        }

        /// <summary>
        /// Exposes the export area unit, the same one used for HMIGeometryScaledArea and
        /// Hydrologic_Area above.
        /// </summary>
        public UnitConversionManager.UnitIndex AreadUnit
        {
            get { return (Units.AreaUnit); }
        }

        private Syrofen.Support.Units.Unit m_CatchmentPointUnit;
        /// <summary>
        /// Point values are taken to arrive in feet; ConvertPointValToWorkingUnit converts from
        /// this unit.
        /// </summary>
        private Syrofen.Support.Units.Unit m_CatchmentPointBaseUnit = Syrofen.Support.Units.Unit.Feet;
    }
}
