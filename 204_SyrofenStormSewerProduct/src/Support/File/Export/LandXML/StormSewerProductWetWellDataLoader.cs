/*
 * Registers wet well data for LandXML export. The operating range type and five tank elevation and
 * level columns come through one physical-alternative reader. Geometry comes through a
 * geometry-alternative reader. It also adds library items, active flags and the unit for points.
 * Hydraulic grade is added when results exist and the engine is GVFPressureEngine. The wet well
 * exporter reads these keys to work out sump and rim elevations.
 */
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{

    public class StormSewerProductWetWellDataLoader : NodeDataLoader
    {
        public StormSewerProductWetWellDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        { }

        protected override void InitializeFieldsAndReaders()
        {
            var physicalAlternativeID = this.GetAlternativeID(AlternativeType.PhysicalAlternative);
            // One reader fetches all six columns, and each column is then registered as its own
            // dictionary below.
            string[] sqlStrings = new[] { "OperatingRangeType",
                "Physical_TankBaseElevation", "Physical_TankMaximumElevation", "Physical_TankMaximumLevel", "Physical_TankMinimumElevation", "Physical_TankMinimumLevel" };
            IAlternativeRecordDataReader elementDataReader = GetDomainElementDataReader(AlternativeType.PhysicalAlternative, DomainElementType.WetWellElementManager, sqlStrings, physicalAlternativeID);
            // The operating range type has no unit. The five tank columns are all converted to the
            // elevation unit, levels included, so the exporter's base-plus-level sums add values
            // in a single unit.
            AddDictionary("OperatingRangeType", elementDataReader);
            AddDictionary("Physical_TankBaseElevation", elementDataReader, Units.ElevationUnit);
            AddDictionary("Physical_TankMaximumElevation", elementDataReader, Units.ElevationUnit);
            AddDictionary("Physical_TankMaximumLevel", elementDataReader, Units.ElevationUnit);
            AddDictionary("Physical_TankMinimumElevation", elementDataReader, Units.ElevationUnit);
            AddDictionary("Physical_TankMinimumLevel", elementDataReader, Units.ElevationUnit);

            var geometryAlternativeID = this.GetAlternativeID(AlternativeType.HmiDataSetGeometryAlternative);
            string[] geometrySqlStrings = new[] { "HMIGeometry" };
            // Geometry comes from its own alternative, so it needs a separate reader.
            IAlternativeRecordDataReader geometryelementDataReader = GetDomainElementDataReader(AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.WetWellElementManager, geometrySqlStrings, geometryAlternativeID);
            AddDictionary("HMIGeometry", geometryelementDataReader);

            // Point coordinates are converted to the export linear unit.
            NodePointUnit = UnitConversionManager.Current.UnitAt(this.Units.LinearUnit);

            // Library items come from the user-defined extensions alternative, with string.Empty
            // passed as the default value.
            AddDictionaryCheckingIfExists(DomainElementType.WetWellElementManager, AlternativeType.HMIUserDefinedExtensionsAlternative, "LibraryItem", string.Empty);
            AddDictionaryCheckingIfExists(DomainElementType.WetWellElementManager, AlternativeType.HMIUserDefinedExtensionsAlternative, "LibraryItemDescription", string.Empty);

            // Registers the wet well's active-topology flags.
            AddIsActiveFieldForType(DomainElementType.WetWellElementManager);

            if (HasResults)
            {
                AddHyraulicGradeFields();
            }
        }

        /// <summary>
        /// Adds hydraulic grade only for GVFPressureEngine, which is the same condition the wet
        /// well exporter checks before reading it.
        /// </summary>
        private void AddHyraulicGradeFields()
        {
            string engineTypeName = this.NumericalEngineTypeName;            
            switch (engineTypeName)
            {
                case "GVFPressureEngine":
                    // The grade is read from "IxsalioProductEngine" and converted to the elevation
                    // unit.
                    IUnitizedField hydraulicGradeField = (IUnitizedField)DomainDataSet.FieldManager.ResultField("BasicHydraulicGradeResults_HydraulicGrade", "IxsalioProductEngine", "BasicHydraulicGradeResults");
                    hydraulicGradeField.WorkingUnitIndex = this.Units.ElevationUnit;
                    AddDictionary("BasicHydraulicGradeResults_HydraulicGrade", hydraulicGradeField.GetValues());

                    break;
            }
        }
    }
}
