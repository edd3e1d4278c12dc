/*
 * Builds the storm sewer profile chart components, carrying the chosen display units and decimal
 * precision, and supplies the tap node adapter those components use. GetAdapter maps each
 * element's domain type to a storm sewer adapter and passes every unit and decimal-digit setting
 * through unchanged. It also passes the profile settings element and the element's ID. Types it
 * does not handle go to the base builder. Pressure pipes are drawn as conduits when the active
 * scenario's gravity result connection says so. GetTapStation places a tap node using the
 * user-defined stations of its link's end structures, with lengths read in the station unit.
 */
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Steema.TeeChart;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Support.Profiling;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Profiling
{
	public class StormSewerProductProfileBuilder : StormSewerProfileBuilder
	{
        /// <summary>
        /// Element type ID passed to the field manager when GetTapStation reads a link's start and
        /// stop node IDs.
        /// </summary>
        private const int LinkElementTypeID = 21;

        /// <summary>
        /// Takes the chart, the elements to profile, and a unit plus a decimal-digit count for each
        /// of station, elevation, discharge, slope and rise. All are handed to the base builder
        /// unchanged.
        /// </summary>
        public StormSewerProductProfileBuilder(
            IDomainProject adomainProject,
            ProfileSettingsElementManager profileSettingsElementManager,
            TChart ateeChart,
            System.Collections.ArrayList domainElements,
            Unit astationUnit,
            int astationDecimalDigits,
            Unit aelevationUnit,
            int aelevationDecimalDigits,
            Unit adischargeUnit,
            int adischargeDecimalDigits,
            Unit aslopeUnit,
            int aslopeDecimalDigits,
            Unit ariseUnit,
            int ariseDecimalDigits)
            : base(adomainProject, profileSettingsElementManager, ateeChart,
                  domainElements, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits,
                  adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
		{

		}

        /// <summary>
        /// Returns the adapter for one element. Manholes, catch basins, junction chambers and tap
        /// nodes get the base node result adapter, while pipes, conduits and channels get the link
        /// result adapter. Every case forwards the same settings element, neighbour IDs, station
        /// map and unit arguments.
        /// </summary>
        protected override ProfileComponentAdapter GetAdapter(
            IDomainElement adomainElement,
            IDomainProject adomainProject,
            double aleftStation,
            int apreviousElementId,
            int anextElementId,
            Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
            Unit astationUnit,
            int astationDecimalDigits,
            Unit aelevationUnit,
            int aelevationDecimalDigits,
            Unit adischargeUnit,
            int adischargeDecimalDigits,
            Unit aslopeUnit,
            int aslopeDecimalDigits,
            Unit ariseUnit,
            int ariseDecimalDigits)
        {
            // The type is taken from the element object itself rather than looked up by ID in the
            // data set.
            DomainElementType elementType = (DomainElementType)adomainElement.DomainElementTypeID;

            switch (elementType)
            {
                case DomainElementType.StormManhole:

                    return new StormSewerManholeProfileComponentAdapter(
                        base.ProfileSettingsElement, adomainElement.Id, adomainProject, base.NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);

                case DomainElementType.StormCatchBasin:

                    return new StormSewerCatchBasinProfileComponentAdapter(
                        base.ProfileSettingsElement, adomainElement.Id, adomainProject, base.NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);

                case DomainElementType.JunctionChamberElementManager:

                    return new StormSewerJunctionChamberProfileComponentAdapter(
                        base.ProfileSettingsElement, adomainElement.Id, adomainProject, base.NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
                 
                case DomainElementType.PressurePipeElementManager:

                    IResultDataConnection resultDataConnection =
                        GetResultDataConnection(base.DomainDataSet.ScenarioManager.ActiveScenarioID);

                    // A pressure pipe is drawn as a conduit only when the active result connection
                    // is gravity-based and reports the pipe as a conduit link for the active
                    // scenario. Any other connection type, or a false answer, falls through to the
                    // pressure pipe adapter.
                    if (resultDataConnection is GravityResultDataConnectionBase)
                    {
                        bool isConduit =
                            ((GravityResultDataConnectionBase)resultDataConnection).GetPressurePipeIsConduitLink(
                                adomainElement.Id, base.DomainDataSet.ScenarioManager.ActiveScenarioID);

                        if (isConduit)
                        {
                            return new StormSewerConduitProfileComponentAdapter(
                                base.ProfileSettingsElement, adomainElement.Id, adomainProject, base.LinkResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
                        }
                    }

                    return new StormSewerPressurePipeProfileComponentAdapter(
                        base.ProfileSettingsElement, adomainElement.Id, adomainProject, base.LinkResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);

                case DomainElementType.ConduitElementManager:

                    return new StormSewerConduitProfileComponentAdapter(
                        base.ProfileSettingsElement, adomainElement.Id, adomainProject, base.LinkResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);

                case DomainElementType.ChannelElementManager:

                    return new StormSewerChannelProfileComponentAdapter(
                        base.ProfileSettingsElement, adomainElement.Id, adomainProject, base.LinkResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);

                case DomainElementType.TapNodeElementManager:

                    // The tap station is computed in astationUnit from the station map and
                    // replaces the left station the caller passed in.
                    double tapStation = GetTapStation(adomainElement.Id, elementIdToStationDataMap, astationUnit);

                    return new StormSewerTapNodeProfileComponentAdapter(
                        base.ProfileSettingsElement, adomainElement.Id, adomainProject, base.NodeResultProfileAdapter, tapStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
                    
            }

            // Element types not matched above are built by the base builder with the same
            // arguments.
            return base.GetAdapter(adomainElement, adomainProject, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
        }

        /// <summary>
        /// Returns the result connection that the named numerical engine's composite connection
        /// reports as active for the given scenario. It is used only to decide whether a pressure
        /// pipe is drawn as a conduit.
        /// </summary>
        protected IResultDataConnection GetResultDataConnection(int scenarioID)
        {
            INumericalEngine numericalEngine = base.DomainDataSet.NumericalEngine("IxsalioProductEngine");
            ICompositeResultDataConnection compositeConnection =
                (ICompositeResultDataConnection)numericalEngine.ResultDataConnection;

            return compositeConnection.GetActiveResultDataConnection(scenarioID);
        }

        /// <summary>
        /// Computes the tap node's station in astationUnit from the host link's length, the tap's
        /// distance along the link, and the user-defined stations of the link's end structures.
        /// Returns 0 when neither end structure has an entry in elementIdToStationDataMap.
        /// </summary>
        protected double GetTapStation(int domainElementID, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, Unit astationUnit)
        {
            
            IField field = 
                base.DomainProject.DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.TapNodeElementManager);
            int linkId = (int)field.GetValue(domainElementID);
            IDomainElementManager domainElementManager = base.DomainProject.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            IUnitizedField unitizedField = (IUnitizedField)domainElementManager.ResultField("DerivedLinkResults_UnifiedLength", "DerivedLinkResults");
            // The unit index matching astationUnit is applied to the link length, the tap distance
            // and the scaled length. All three values are therefore in the same unit before they
            // are combined.
            UnitConversionManager.UnitIndex unitIndex = UnitConversionManager.Current.UnitIndexFor(astationUnit);
            unitizedField.WorkingUnitIndex = unitIndex;
            double linkLength = unitizedField.GetDoubleValue(linkId);

            unitizedField = (IUnitizedField)base.DomainProject.DomainDataSet.FieldManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.TapNodeElementManager);
            unitizedField.WorkingUnitIndex = unitIndex;
            double tapStation = unitizedField.GetDoubleValue(domainElementID);

            field = domainElementManager.DomainElementField("Physical_IsUserDefinedLength", "Physical");
            bool isUserDefined = (bool)field.GetValue(linkId);

            // When the link length is user-defined, the tap distance is rescaled by the ratio of
            // that length to the link's scaled geometric length. For example, distance 30, length
            // 120 and scaled length 100 give 30 × 120 / 100 = 36.
            if (isUserDefined)
            {
                IUnitizedField unitField = (IUnitizedField)base.DomainProject.DomainDataSet.FieldManager.DomainElementField("HMIGeometryScaledLength", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.ConduitElementManager);
                unitField.WorkingUnitIndex = unitIndex;
                double scaledLength = unitField.GetDoubleValue(linkId);

                tapStation = tapStation * linkLength / scaledLength;
            }
            
            field = base.DomainProject.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, LinkElementTypeID);
            int startStructureId = (int)field.GetValue(linkId);

            field = base.DomainProject.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, LinkElementTypeID);
            int stopStructureId = (int)field.GetValue(linkId);

            // End stations come from the user-defined station data, not from built adapters. The
            // tap can therefore be placed only against end structures that have an entry in the
            // map.
            if (elementIdToStationDataMap.ContainsKey(startStructureId) && elementIdToStationDataMap.ContainsKey(stopStructureId))
            {
                double startStation = elementIdToStationDataMap[startStructureId].UserDefinedStation;
                double tailStation = elementIdToStationDataMap[stopStructureId].UserDefinedStation;

                // The tap distance is counted from the start node. If the start station is lower,
                // the distance is added to it; for example, start 500, stop 620 and tap 36 give
                // 536. Otherwise the remaining length is added to the stop station, so start 620,
                // stop 500, length 120 and tap 36 give 500 + 84 = 584.
                if (startStation < tailStation)
                {
                    return startStation + tapStation;
                }
                else
                {
                    return tailStation + (linkLength - tapStation);
                }
            }
            
            // When only the start structure is in the map, the tap distance is added to its
            // station.
            if (elementIdToStationDataMap.ContainsKey(startStructureId))
            {
                double startStation = elementIdToStationDataMap[startStructureId].UserDefinedStation;
                return startStation + tapStation;
            }

            // When only the stop structure is in the map, the remaining link length beyond the tap
            // is added to its station.
            if (elementIdToStationDataMap.ContainsKey(stopStructureId))
            {
                double stopStation = elementIdToStationDataMap[stopStructureId].UserDefinedStation;
                return stopStation + (linkLength - tapStation);
            }

            return 0;
        }
        
	}

    /// <summary>
    /// Tap node adapter for storm sewer profiles. It adds no behaviour of its own and only supplies
    /// the base constructor arguments.
    /// </summary>
    public class StormSewerTapNodeProfileComponentAdapter : TapNodeProfileComponentAdapter
    {
        #region Constructor


        /// <summary>
        /// Passes a null settings element, feet for station, elevation and rise, CFS for discharge
        /// and foot per foot for slope, each with 0 decimal digits. The engineering profile builder
        /// creates tap adapters through this form.
        /// </summary>
        public StormSewerTapNodeProfileComponentAdapter(
            int elementId,
            IDomainProject domainProject, 
            INodeResultProfileAdapter resultProfileAdapter, 
            double aleftStation, 
            int apreviousElementId, 
            int anextElementId, 
            Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap) :
            base(null, elementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, Unit.Feet, 0, Unit.Feet, 0, Unit.CFS, 0, Unit.FootPerFoot, 0, Unit.Feet, 0)
        { }

        /// <summary>
        /// Passes every argument unchanged to the base adapter. StormSewerProductProfileBuilder
        /// creates tap adapters through this form, with its own settings element and units.
        /// </summary>
        public StormSewerTapNodeProfileComponentAdapter(
            ProfileSettingsElement aprofileSettingsElement,
            int elementId,
            IDomainProject domainProject,
            INodeResultProfileAdapter resultProfileAdapter,
            double aleftStation,
            int apreviousElementId,
            int anextElementId,
            Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, 
            Unit astationUnit,
            int astationDecimalDigits,
            Unit aelevationUnit,
            int aelevationDecimalDigits,
            Unit adischargeUnit,
            int adischargeDecimalDigits,
            Unit aslopeUnit,
            int aslopeDecimalDigits,
            Unit ariseUnit,
            int ariseDecimalDigits)
            : 
            base(aprofileSettingsElement, elementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
        { }

        #endregion
    }
}
