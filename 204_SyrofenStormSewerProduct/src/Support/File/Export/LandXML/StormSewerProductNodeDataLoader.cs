/*
 * Adds pump data on top of the base node loader's dictionaries. The base data is loaded first.
 * Then geometry, ground elevation and active-topology flags are appended against the IDs of the
 * pump element type. Each field is read in the alternative found for its alternative type.
 */
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class StormSewerProductNodeDataLoader : NodeDataLoader
    {
        public StormSewerProductNodeDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine) 
            : base(dataSet, units, hasResults, calcEngine)
        { }

        protected override void InitializeFieldsAndReaders()
        {
            // Runs the base setup first. The appends below then add to the dictionaries it built.
            base.InitializeFieldsAndReaders();

            IDomainElementManager sewerManager = this.DomainDataSet.DomainElementManager((int)DomainElementType.PumpElementManager);
            // These are the element IDs of the pump element type. Every AppendToDictionary call
            // below uses them as keys.
            HmIDCollection idcAllEnabledSewers = sewerManager.ElementIDs();

            // Each field is read in its own alternative, so geometry, physical data and active
            // topology each get a separate alternative ID.
            int geometryAltId = this.GetAlternativeID(AlternativeType.HmiDataSetGeometryAlternative);
            int scenarioAltId = this.GetAlternativeID(AlternativeType.PhysicalAlternative);
            int isActiveAltId = this.GetAlternativeID(AlternativeType.HMIActiveTopologyAlternative);

            //--- Geometry alternative data ---
            var hmiGeoField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.PumpElementManager, geometryAltId);
            var xyArray = hmiGeoField.GetValues();

            // Adds the geometry values under the pump IDs collected above.
            AppendToDictionary("HMIGeometry", idcAllEnabledSewers, xyArray);

            // Ground elevation is read from the pressure junction element type's field, then
            // appended against the pump IDs. The working unit is set before GetValues so the
            // values arrive in the export elevation unit.
            var groundField = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressureJunctionElementManager, scenarioAltId);
            ((IUnitizedField)groundField).WorkingUnitIndex = this.Units.ElevationUnit;
            var groundArray = groundField.GetValues();
            AppendToDictionary("Physical_GroundElevation", idcAllEnabledSewers, groundArray);
            
            // The active flags are also read from the pressure junction element type, and appended
            // against the same pump IDs.
            var isActiveField = DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative,
                (int)DomainElementType.PressureJunctionElementManager, isActiveAltId);
            var isActiveArray = isActiveField.GetValues();
            AppendToDictionary("HMIActiveTopologyIsActive", idcAllEnabledSewers, isActiveArray);
        }
    }
}
