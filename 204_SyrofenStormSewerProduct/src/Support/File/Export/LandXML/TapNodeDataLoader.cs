/*
 * Registers tap node geometry, the topology reference link ID, active flags and empty library
 * items. Tap elevation is worked out lazily. The first request runs the gravity-derived engine on
 * the active scenario, reads the connection-elevation result in the elevation unit, and caches
 * that field for later calls.
 */
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class TapNodeDataLoader : NodeDataLoader
    {
        public TapNodeDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine)
            : base(dataSet, units, hasResults, calcEngine)
        { }

        protected override void InitializeFieldsAndReaders()
        {
            var geometryAltId = this.GetAlternativeID(AlternativeType.HmiDataSetGeometryAlternative);
            var physicalAltId = this.GetAlternativeID(AlternativeType.PhysicalAlternative);
            var topologyAltId = this.GetAlternativeID(AlternativeType.HMIDataSetTopologyAlternative);
            
            // These base overloads register a field by element type, alternative type and field
            // name in the given alternative.
            base.AddDictionary(DomainElementType.TapNodeElementManager, AlternativeType.HmiDataSetGeometryAlternative, "HMIGeometry", geometryAltId);
            base.AddDictionary(DomainElementType.TapNodeElementManager, AlternativeType.HMIDataSetTopologyAlternative, "HMITopologyReferenceNodeLinkID", topologyAltId);

            AddIsActiveFieldForType(DomainElementType.TapNodeElementManager);
            base.AddNullDictionary<string>("LibraryItem", string.Empty);
            base.AddNullDictionary<string>("LibraryItemDescription", string.Empty);

            NodePointUnit = UnitConversionManager.Current.UnitAt(this.Units.LinearUnit);
        }

        /// <summary>
        /// Stays null until TapElevationField is first read.
        /// </summary>
        private IField _TapElevationField;

        private IField TapElevationField
        {
            get
            {
                // The engine runs at most once per loader instance. Later calls reuse the cached
                // field and do not run the engine again.
                if (_TapElevationField == null)
                {
                    var activeScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
                    var activeScenario = (IScenario)DomainDataSet.ScenarioManager.Element(activeScenarioID);
                    // The collection holds only the active scenario, so the engine computes
                    // results for that scenario alone.
                    var scenarios = new ModelingElementCollection(1);
                    scenarios.Add(activeScenario);
                    var numericalEngine = DomainDataSet.NumericalEngine("GravityDerivedEngine");
                    // The engine has to run before the result field is read, so that connection
                    // elevations exist for the active scenario.
                    numericalEngine.Run(scenarios);

                    // The working unit is set once, when the field is cached, so every later read
                    // is in the elevation unit.
                    _TapElevationField = DomainDataSet.FieldManager.ResultField("TapNodeDerivedResults_ConnectionElevation", "GravityDerivedEngine", "TapNodeDerivedResults");
                    ((IUnitizedField)_TapElevationField).WorkingUnitIndex = this.Units.ElevationUnit;
                }

                return _TapElevationField;
            }
        }

        /// <summary>
        /// Called from the node loader registry for tap nodes. The first call triggers the engine
        /// run.
        /// </summary>
        public double GetTapElevation(int id)
        {
            double retVal = (double)TapElevationField.GetValue(id);
            return retVal;
        }
    }
}
