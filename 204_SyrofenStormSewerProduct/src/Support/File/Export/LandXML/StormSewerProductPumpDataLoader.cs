/*
 * Registers pump data for LandXML export. Invert and ground elevations are read from the physical
 * alternative in the elevation unit. The geometry field is kept for direct point reads. Active
 * flags are added, and up- and downstream heads are added when results exist for one of three
 * engines. It builds these entries itself without calling the base InitializeFieldsAndReaders. The
 * pump exporter reads these keys and _PointField for each current element.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{

    public class StormSewerProductPumpDataLoader : NodeDataLoader
    {
        /// <summary>
        /// Public so that the exporter can read a GeometryPoint per pump ID. It stays null until
        /// InitializeFieldsAndReaders has run.
        /// </summary>
        public IField _PointField;
        public IField _YField;

        public StormSewerProductPumpDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        { }

        protected override void InitializeFieldsAndReaders()
        {
            // Both elevation fields are read in the same physical alternative.
            int physcialAltId = this.GetAlternativeID(AlternativeType.PhysicalAlternative);
            var invertElevField = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PumpElementManager, physcialAltId);
            ((IUnitizedField)invertElevField).WorkingUnitIndex = this.Units.ElevationUnit;
            // Read after the working unit is set, so the inverts are in the export elevation unit.
            var invertElevArray = invertElevField.GetValues();
            AddDictionary("Physical_InvertElevation", invertElevArray);

            var groundField = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PumpElementManager, physcialAltId);
            ((IUnitizedField)groundField).WorkingUnitIndex = this.Units.ElevationUnit;
            AddDictionary("Physical_GroundElevation", groundField.GetValues());

            var geometryAltId = this.GetAlternativeID(AlternativeType.HmiDataSetGeometryAlternative);            
            // Kept as a field rather than a dictionary entry, so point values are read per ID when
            // needed.
            _PointField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry",
                (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.PumpElementManager, geometryAltId);

            // Sets the unit that ConvertPointValToWorkingUnit uses for the exporter's X and Y
            // values.
            NodePointUnit = UnitConversionManager.Current.UnitAt(this.Units.LinearUnit);

            // The pumps' active flags are read through the pump type (read through the pressure junction
            // type, a sibling of the pump in a storm-sewer model (139), they held none of the pumps').
            AddIsActiveFieldForType(DomainElementType.PumpElementManager);

            if (HasResults)
            {
                string engineTypeName = this.NumericalEngineTypeName;
                // Heads are registered only for these three engine names. Any other engine leaves
                // them out.
                switch (engineTypeName)
                {
                    case "GVFPressureEngine":
                    case "CivilStormDynamicEngine":
                    case "SwmmEngine":
                        // Both heads come from "IxsalioProductEngine" in the elevation unit. The
                        // exporter skips a head that reads NaN.
                        IUnitizedField hgUp = (IUnitizedField)DomainDataSet.FieldManager.ResultField("PumpResults_UpstreamHead", "IxsalioProductEngine", "PumpResults");
                        hgUp.WorkingUnitIndex = this.Units.ElevationUnit;
                        AddDictionary("PumpResults_UpstreamHead", hgUp.GetValues());

                        IUnitizedField hgDown = (IUnitizedField)DomainDataSet.FieldManager.ResultField("PumpResults_DownstreamHead", "IxsalioProductEngine", "PumpResults");
                        hgDown.WorkingUnitIndex = this.Units.ElevationUnit;
                        AddDictionary("PumpResults_DownstreamHead", hgDown.GetValues());
                        break;
                }
            }
        }
    }
}
