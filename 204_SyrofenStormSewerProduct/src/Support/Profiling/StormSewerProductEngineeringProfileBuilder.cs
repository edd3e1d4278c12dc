/*
 * Chooses the component adapter that draws each element in a storm sewer engineering profile, and
 * works out where a tap node sits along that profile. GetAdapter switches on the element's domain
 * type. For a pressure pipe it asks the active scenario's result connection whether to draw the
 * pipe as a conduit. Any type it does not handle goes to the base builder. For tap nodes it calls
 * GetTapStation, which reads the tap's host link, the link length and the tap distance in feet. It
 * then places the tap relative to the adapters of the link's end structures that the base builder
 * has already mapped.
 */
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.StormSewer.Support.Profiling;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Profiling
{
    public class StormSewerProductEngineeringProfileBuilder : EngineeringProfileBuilder
    {
        /// <summary>
        /// Element type ID passed to the field manager when GetTapStation reads a link's start and
        /// stop node IDs.
        /// </summary>
        private const int LinkElementTypeID = 21;

        /// <summary>
        /// Delegates to the full constructor with ignoreUserDefinedStations set to false.
        /// </summary>
        public StormSewerProductEngineeringProfileBuilder(
            IDomainProject domainProject, 
            HmIDCollection elementIDs, int profileId) : this(domainProject, elementIDs, profileId, false)
        { }

        public StormSewerProductEngineeringProfileBuilder(
            IDomainProject domainProject,
            HmIDCollection elementIDs, int profileId, bool ignoreUserDefinedStations)
            : base(domainProject, elementIDs, profileId, ignoreUserDefinedStations)
        {
        }
    
        /// <summary>
        /// Returns the adapter for one element. Link types get the base link result adapter and
        /// node types the node result adapter. Every adapter receives the same left station and
        /// neighbour IDs, except tap nodes, whose station is computed.
        /// </summary>
        protected override ProfileComponentAdapter GetAdapter(
            int domainElementID,
            IDomainProject adomainProject,
            double aleftStation,
            int apreviousElementId,
            int anextElementId,
            Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
        {
            DomainElementType elementType =
                (DomainElementType)base.DomainProject.DomainDataSet.DomainElementTypeID(domainElementID);

            switch (elementType)
            {
                case DomainElementType.PressurePipeElementManager:

                    IResultDataConnection resultDataConnection =
                        GetResultDataConnection(base.DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);

                    // A pressure pipe is drawn as a conduit only when the active result connection
                    // is gravity-based and reports the pipe as a conduit link for the active
                    // scenario. Any other connection type, or a false answer, falls through to the
                    // pressure pipe adapter below.
                    if (resultDataConnection is GravityResultDataConnectionBase)
                    {
                        bool isConduit =
                            ((GravityResultDataConnectionBase)resultDataConnection).GetPressurePipeIsConduitLink(
                                domainElementID, base.DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);

                        if (isConduit)
                        {
                            return new StormSewerConduitProfileComponentAdapter(
                                domainElementID, adomainProject, base.LinkResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap);
                        }
                    }

                    return new StormSewerPressurePipeProfileComponentAdapter(
                        domainElementID, adomainProject, base.LinkResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap);

                case DomainElementType.ConduitElementManager:
                    return new StormSewerConduitProfileComponentAdapter(
                        domainElementID, adomainProject, base.LinkResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap);

                case DomainElementType.StormManhole:
                    return new StormSewerManholeProfileComponentAdapter(
                        domainElementID, adomainProject, base.NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap);

                case DomainElementType.StormCatchBasin:
                    return new StormSewerCatchBasinProfileComponentAdapter(
                        domainElementID, adomainProject, base.NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap);

                case DomainElementType.JunctionChamberElementManager:
                    return new StormSewerJunctionChamberProfileComponentAdapter(domainElementID, adomainProject, base.NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap);

                case DomainElementType.ChannelElementManager:
                    return new StormSewerChannelProfileComponentAdapter(
                        domainElementID, adomainProject, base.LinkResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap);
                    
                case DomainElementType.TapNodeElementManager:

                    // The tap node is placed at its computed station on the host link, not at the
                    // left station handed in by the caller.
                    double tapStation = GetTapStation(domainElementID);
                    
                    return new StormSewerTapNodeProfileComponentAdapter(
                        domainElementID, adomainProject, base.NodeResultProfileAdapter, tapStation, apreviousElementId, anextElementId, elementIdToStationDataMap);
            }

            // Element types not matched above are built by the base builder.
            return base.GetAdapter(domainElementID, adomainProject, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap);
        
        }

        /// <summary>
        /// Computes the tap node's profile station in feet from its host link and from the centres
        /// of that link's end structures. Returns 0 when neither end structure has an adapter in
        /// the base map.
        /// </summary>
        protected double GetTapStation(int domainElementID)
        {
            Syrofen.Support.Support.IField field = base.DomainProject.DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.TapNodeElementManager);
            int linkId = (int)field.GetValue(domainElementID);
            IDomainElementManager domainElementManager = base.DomainProject.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            // Link length is read from the derived conduit results in feet. The tap distance below
            // is also switched to feet so the two values can be combined.
            IField unitizedField = domainElementManager.ResultField("DerivedLinkResults_UnifiedLength", "DerivedLinkResults");
            ((IUnitizedField)unitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            double linkLength = (double)unitizedField.GetValue(linkId);

            field = base.DomainProject.DomainDataSet.FieldManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.TapNodeElementManager);
            ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            double tapStation = (double)field.GetValue(domainElementID);
            
            field =  domainElementManager.DomainElementField("Physical_IsUserDefinedLength", "Physical");
            bool isUserDefined = (bool)field.GetValue(linkId);
            

            // When the link length is user-defined, the tap distance is rescaled by the ratio of
            // that length to the link's scaled geometric length. For example, distance 30, length
            // 120 and scaled length 100 give 30 × 120 / 100 = 36.
            if (isUserDefined)
            {
                IUnitizedField unitField = (IUnitizedField)base.DomainProject.DomainDataSet.FieldManager.DomainElementField("HMIGeometryScaledLength", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.ConduitElementManager);
                unitField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                double scaledLength = unitField.GetDoubleValue(linkId);

                tapStation = tapStation * linkLength / scaledLength;
            }
            field =  base.DomainProject.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, LinkElementTypeID);
            int startStructureId = (int)field.GetValue(linkId);

            field =  base.DomainProject.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, LinkElementTypeID);
            int stopStructureId = (int)field.GetValue(linkId);

            // End structure adapters are read from the base map. The tap is therefore placed
            // relative to them only if they were added before this tap node is reached.
            StormSewerProfileComponentAdapterBase startAdapter = 
                (StormSewerProfileComponentAdapterBase)base.ElementIDToComponentAdapterMap[startStructureId];

            StormSewerProfileComponentAdapterBase stopStructureAdapter =
                (StormSewerProfileComponentAdapterBase)base.ElementIDToComponentAdapterMap[stopStructureId];


            if (startAdapter != null && stopStructureAdapter != null)
            {
                double startStation = startAdapter.GetCenterOfStructure();
                double tailStation = stopStructureAdapter.GetCenterOfStructure();

                // The tap distance is counted from the link's start node. If the start lies left
                // of the stop on the profile, the distance is added to the start station.
                // Otherwise the remaining length is added to the stop station; for example, start
                // 620, stop 500, length 120 and tap 36 give 500 + 84 = 584.
                if (startStation < tailStation)
                {
                    return startStation + tapStation;
                }
                else
                {
                    return tailStation + (linkLength - tapStation);
                }
            }
            
            // With only one end structure present, the station is measured from that end alone,
            // using the same rule as above.
            if (startAdapter != null)
            {
                double startStation = startAdapter.GetCenterOfStructure();
                return startStation + tapStation;
            }

            if (stopStructureAdapter != null)
            {
                double stopStation = stopStructureAdapter.GetCenterOfStructure();
                return stopStation + (linkLength - tapStation);
            }

            return 0;
        }
    
        /// <summary>
        /// Returns the result connection that the named numerical engine's composite connection
        /// reports as active for the given scenario. GetAdapter uses it to decide how a pressure
        /// pipe is drawn.
        /// </summary>
        protected IResultDataConnection GetResultDataConnection(int scenarioID)
        {
            INumericalEngine numericalEngine = base.DomainProject.DomainDataSet.NumericalEngine("IxsalioProductEngine");
            ICompositeResultDataConnection compositeConnection =
                (ICompositeResultDataConnection)numericalEngine.ResultDataConnection;

            return compositeConnection.GetActiveResultDataConnection(scenarioID);
        }
    }
}
