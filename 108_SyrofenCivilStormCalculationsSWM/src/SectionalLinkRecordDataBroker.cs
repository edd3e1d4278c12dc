/*
 * Builds link results that vary along a link for a single scenario: depth, RENDATIA, velocity,
 * discharge and Froude values at the start, middle and stop of a link, plus a table of section
 * rows giving distance, flow, hydraulic grade, velocity and depth. GetValue and GetValuesOverTime
 * read a field name and either compute the value here or pass the request to another result broker
 * on the same connection. The depth and RENDATIA values come from the nodes at each end of the
 * link. A boundary-condition node can stand in for another element, and depths are capped at the
 * link's rise. Section tables are written into _CurrentDataTable, which is replaced each time a
 * new empty collection is made, so rows must be added only after that call. A link whose negated
 * ID is also mapped as a link is split at taps and gets one row per tap plus end rows; any other
 * link gets three rows.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using System.Data;
using Syrofen.Support.NumericalMethods;

#endregion

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Serves the "SectionalLinkResults" record type, answering per-link field requests from the
    /// SWMM output and domain data on its connection.
    /// </summary>
    public class SectionalLinkRecordDataBroker : SWMMResultRecordDataBrokerBase
    {

        #region Constructors

        /// <summary>
        /// Passes the record type name to the base and keeps the helper for building segmented
        /// collections.
        /// </summary>
        public SectionalLinkRecordDataBroker(SWMMResultDataConnection resultDataConnection, BoundedResultsHelper boundedResultsHelper)
            : base(resultDataConnection, "SectionalLinkResults")
        {
            _BoundedResultHelper = boundedResultsHelper;
        }
        #endregion

        #region IResultDataFieldRecordDataBroker Members

        /// <summary>
        /// Returns one value for a link at one time step. It needs an open reader and a mapped
        /// link; without them, only the two section-collection fields get an empty result and every
        /// other field gets NaN.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The reader is chosen by scenario, so each scenario reads its own output file.
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);
            // Both checks must pass before any result is read; otherwise execution falls through
            // to the fallbacks after the switch.
            if (reader.IsOpen() && SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                double rise = 0.0;
                switch (fieldTypeName)
                {
                    // A count of 3 by default, or the number of active taps plus 2 for a link
                    // split at taps.
                    case "SectionalLinkResults_Section_Count":
                        return GetSegmentCount(elementID, scenarioID);

                    // The rise is looked up for each request because it caps the depth; a NaN rise
                    // leaves the depth uncapped.
                    case "SectionalLinkResults_StartSection_Depth":
                        rise = GetRise(elementID, scenarioID);
                        return GetStartDepth(elementID, scenarioID, timeStep, rise);

                    // Both field names give the same capped mean of the start and stop depths.
                    case "SectionalLinkResults_MiddleSection_Depth":
                    case "MiddleDepthResults_DepthMiddle":
                        rise = GetRise(elementID, scenarioID);
                        return GetMiddleDepth(elementID, scenarioID, timeStep, rise);

                    case "SectionalLinkResults_StopSection_Depth":
                        rise = GetRise(elementID, scenarioID);
                        return GetStopDepth(elementID, scenarioID, timeStep, rise);

                    // The RENDATIA at each end is the bounding node's inflow hydraulic grade, with
                    // no cap applied.
                    case "SectionalLinkResults_StartSection_RENDATIA":
                        return GetStartRendatia(elementID, scenarioID, timeStep);

                    case "SectionalLinkResults_MiddleSection_RENDATIA":
                        return GetMiddleRendatia(elementID, scenarioID, timeStep);

                    case "SectionalLinkResults_StopSection_RENDATIA":
                        return GetStopRendatia(elementID, scenarioID, timeStep);

                    // The start, middle and stop cases all return the same whole-link velocity
                    // from the standard link results, so the three section values are equal. The
                    // discharge and Froude cases below work the same way.
                    case "SectionalLinkResults_StartSection_Velocity":
                    case "SectionalLinkResults_MiddleSection_Velocity":
                    case "SectionalLinkResults_StopSection_Velocity":
                        return SWMMResultDataConnection.ResultRecordDataBroker("StandardLinkResults").GetValue(elementID, scenarioID, "StandardLinkResults_StandardLinkVelocity", timeStep);

                    case "SectionalLinkResults_StartSection_Discharge":
                    case "SectionalLinkResults_MiddleSection_Discharge":
                    case "SectionalLinkResults_StopSection_Discharge":
                        return SWMMResultDataConnection.ResultRecordDataBroker("StandardLinkResults").GetValue(elementID, scenarioID, "StandardLinkResults_StandardLinkDischarge", timeStep);

                    // Returns the segmented collection when the negated link ID is mapped, and the
                    // three-row collection otherwise.
                    case "SectionsResults":
                        return GetLinkSectionCollection(elementID, scenarioID, timeStep, reader, SWMMResultDataConnection.SWOutputReader(scenarioID));

                    // Counts the collection from NewLinkSectionCollection, not the segmented one
                    // that "SectionsResults" may return for the same link.
                    case "SectionsResultsCount":
                        ICollectionFieldListManager flm = NewLinkSectionCollection(elementID, scenarioID, timeStep, reader);
                        return flm.Count;

                    // "MidSection" is spelled differently from the "MiddleSection" names above,
                    // and a request must match the exact string to reach this case.
                    case "SectionalLinkResults_MidSection_Froude":
                    case "SectionalLinkResults_StartSection_Froude":
                    case "SectionalLinkResults_StopSection_Froude":
                        return SWMMResultDataConnection.ResultRecordDataBroker("FroudeNumberResults").GetValue(elementID, scenarioID, "FroudeNumberResults_FroudeNumber", timeStep);

                    // Unknown field names give NaN rather than an exception.
                    default:
                        return double.NaN;
                }

            }

            // With no open reader or no mapped link, the count is 0.
            if (fieldTypeName == "SectionsResultsCount")
            {
                return 0;
            }

            // With no reader, an empty collection is returned so callers still get the expected
            // type.
            if (fieldTypeName == "SectionsResults")
            {
                return NewLinkSectionCollection(elementID, scenarioID, timeStep, null);
            }
            return double.NaN;
        }

        /// <summary>
        /// Reads the start and stop RENDATIA separately, so each end repeats its own scenario and
        /// topology lookups.
        /// </summary>
        private double GetMiddleRendatia(int linkID, int scenarioID, int timeStep)
        {
            double startRendatia = GetStartRendatia(linkID, scenarioID, timeStep);
            double stopRendatia = GetStopRendatia(linkID, scenarioID, timeStep);
            // The middle RENDATIA is the plain mean of the two bounding node HGLs. It is not capped,
            // unlike depth.
            return (startRendatia + stopRendatia) / 2d;
        }

        private double GetStartRendatia(int linkID, int scenarioID, int timeStep)
        {
            return GetRendatia(linkID, scenarioID, timeStep, "HMITopologyStartNodeID");
        }

        private double GetStopRendatia(int linkID, int scenarioID, int timeStep)
        {
            return GetRendatia(linkID, scenarioID, timeStep, "HMITopologyStopNodeID");
        }

        /// <summary>
        /// Finds the node at the end named by topologyField, then reads that node's inflow
        /// hydraulic grade at the time step.
        /// </summary>
        private double GetRendatia(int linkID, int scenarioID, int timeStep, string topologyField)
        {
            IScenario scenario = (IScenario)SWMMResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            // The topology alternative gives the link's end nodes, and the boundary condition
            // alternative decides whether a boundary node is redirected to another element.
            int linkAltID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
            int capacityAltID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);

            int boundingNodeID = GetBoundingNodeID(linkID, linkAltID, capacityAltID, topologyField);

            // The result is cast straight to double, so the other broker must return a double for
            // this field.
            return (double)SWMMResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults").GetValue(boundingNodeID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", timeStep);
        }

        /// <summary>
        /// Closed conduits and channels get their rise from the library call; every other element
        /// type gets NaN, which turns off depth capping.
        /// </summary>
        private double GetRise(int linkID, int scenarioID)
        {
            DomainElementType type = GetDomainElementType(linkID);
            switch (type)
            {
                case DomainElementType.ConduitElementManager:
                    double rise = 0;
                    ConduitElement linkElement = (ConduitElement)SWMMResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Element(linkID);
                    // The rise is returned through an out argument; its value starts at 0 before
                    // the call.
                    GarvivikLibrary.GetRiseForClosedConduit(linkElement, scenarioID, out rise);
                    return rise;

                case DomainElementType.ChannelElementManager:
                    return GetRiseForChannel(linkID, scenarioID);

            }

            return Double.NaN;

        }

        /// <summary>
        /// The start depth pairs the start node's RENDATIA with the upstream invert; the stop depth
        /// pairs the stop node with the downstream invert.
        /// </summary>
        private double GetStartDepth(int linkID, int scenarioID, int timeStep, double rise)
        {
            return GetDepth(linkID, scenarioID, timeStep, "HMITopologyStartNodeID", "Physical_UpstreamInvert", rise);
        }

        private double GetStopDepth(int linkID, int scenarioID, int timeStep, double rise)
        {
            return GetDepth(linkID, scenarioID, timeStep, "HMITopologyStopNodeID", "Physical_DownstreamInvert", rise);
        }

        /// <summary>
        /// Each end depth is already capped at the rise before the two are averaged. For example,
        /// with a rise of 1.5, end depths of 1.5 and 0.9 give a mean of 1.2.
        /// </summary>
        private double GetMiddleDepth(int linkID, int scenarioID, int timeStep, double rise)
        {
            double startDepth = GetStartDepth(linkID, scenarioID, timeStep, rise);
            double stopDepth = GetStopDepth(linkID, scenarioID, timeStep, rise);

            double middleDepth = (startDepth + stopDepth) / 2d;

            return middleDepth > rise ? rise : middleDepth;
        }

        /// <summary>
        /// Gets the depth based upon Depth = RENDATIA - Invert elevation of bounding element.
        /// Cannot be greater than the rise of the link.
        /// </summary>
        /// <param name="linkID">The link ID.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <param name="timeStep">The current time step.</param>
        /// <param name="topologyField">Either the start node or stop node field that identifies element bounding associated with linkID.</param>
        /// <param name="invertField">Either the start or stop invert.</param>
        /// <returns>The depth.</returns>
        private double GetDepth(int linkID, int scenarioID, int timeStep, string topologyField, string invertField, double rise)
        {
            IScenario scenario = (IScenario)SWMMResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int topoAltID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
            int capacityAltID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
            int altID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            // The invert field is looked up by the link's own element type, so conduits and
            // channels each read their own physical field.
            int typeID = SWMMResultDataConnection.DomainDataSet.DomainElementTypeID(linkID);

            int boundingNodeID = GetBoundingNodeID(linkID, topoAltID, capacityAltID, topologyField);

            double rendatia = (double)SWMMResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults").GetValue(boundingNodeID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", timeStep);
            // The invert comes from the scenario's physical alternative, while the RENDATIA comes
            // from results at the given time step.
            double invert = (double)SWMMResultDataConnection.DomainDataSet.FieldManager.AlternativeField(invertField, (int)AlternativeType.PhysicalAlternative, typeID, altID).GetValue(linkID);

            double depth = rendatia - invert;

            // Depth is RENDATIA minus the link invert at that end, capped at the rise. For example, an
            // RENDATIA of 105.2 over an invert of 103.0 gives 2.2; with a rise of 1.5, the result is
            // 1.5. No lower bound is applied, so an RENDATIA below the invert gives a negative depth. A
            // NaN rise (any link type other than closed conduit or channel) makes the comparison
            // false, so the uncapped depth is returned.
            return depth > rise ? rise : depth;
        }

        /// <summary>
        /// Resolves the end node in two steps: first the start or stop node ID from the active
        /// topology, then any redirection if that node is a boundary condition.
        /// </summary>
        private int GetBoundingNodeID(int linkID, int topoID, int boundaryAltID, string fieldName)
        {
            IField topologyField = SWMMResultDataConnection.DomainDataSet.FieldManager.AlternativeField(fieldName, (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.BaseLinkElementManager, topoID);
            int boundingElementID = (int)topologyField.GetValue(linkID);
            return GetBoundingNodeID(boundingElementID, boundaryAltID);
        }

        /// <summary>
        /// Uses the start node when it is a cross-section node; otherwise it uses the stop node
        /// without checking its type, and that node's rise is taken as the channel rise.
        /// </summary>
        private double GetRiseForChannel(int linkID, int scenarioID)
        {
            IScenario scenario = (IScenario)SWMMResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int topoAltID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
            int capacityAltID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);

            int boundingNodeID = GetBoundingNodeID(linkID, topoAltID, capacityAltID, "HMITopologyStartNodeID");

            int channelID = -1;
            // Only a cross-section node at the start end is accepted directly.
            if (GetDomainElementType(boundingNodeID) == DomainElementType.CrossSectionNodeElementManager)
            {
                channelID = boundingNodeID;
            }
            else
            {
                boundingNodeID = GetBoundingNodeID(linkID, topoAltID, capacityAltID, "HMITopologyStopNodeID");
                channelID = boundingNodeID;
            }

            double rise;
            // The library call takes an array of IDs; here the array holds the single chosen node.
            GarvivikLibrary.GetChannelRise(this.SWMMResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.CrossSectionNodeElementManager), scenarioID, new int[] { channelID }, out rise);
            return rise;
        }

        /// <summary>
        /// Converts the numeric element type ID from the data set into the enum used by the switch
        /// statements.
        /// </summary>
        private DomainElementType GetDomainElementType(int elementID)
        {
            return (DomainElementType)SWMMResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
        }

        /// <summary>
        /// The time-series counterpart of GetValue. It handles the same per-section fields, but not
        /// the section count or collection fields, which get the NaN array.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);
            double rise = 0.0;

            // Failing either check gives a NaN array sized by the scenario, not an exception.
            if (reader.IsOpen() && SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                switch (fieldTypeName)
                {
                    case "SectionalLinkResults_StartSection_RENDATIA":
                        return GetStartHglsOverTime(elementID, scenarioID);

                    case "SectionalLinkResults_MiddleSection_RENDATIA":
                        return GetMiddleRendatiaOverTime(elementID, scenarioID);

                    case "SectionalLinkResults_StopSection_RENDATIA":
                        return GetStopHglsOverTime(elementID, scenarioID);

                    case "SectionalLinkResults_StartSection_Velocity":
                    case "SectionalLinkResults_MiddleSection_Velocity":
                    case "SectionalLinkResults_StopSection_Velocity":
                        return SWMMResultDataConnection.ResultRecordDataBroker("StandardLinkResults").GetValuesOverTime(elementID, scenarioID, "StandardLinkResults_StandardLinkVelocity");

                    case "SectionalLinkResults_StartSection_Discharge":
                    case "SectionalLinkResults_MiddleSection_Discharge":
                    case "SectionalLinkResults_StopSection_Discharge":
                        return SWMMResultDataConnection.ResultRecordDataBroker("StandardLinkResults").GetValuesOverTime(elementID, scenarioID, "StandardLinkResults_StandardLinkDischarge");

                    case "SectionalLinkResults_StartSection_Depth":
                        rise = GetRise(elementID, scenarioID);
                        return GetStartDepthsOverTime(elementID, scenarioID, rise);

                    case "SectionalLinkResults_MiddleSection_Depth":
                    case "MiddleDepthResults_DepthMiddle":
                        rise = GetRise(elementID, scenarioID);
                        return GetMiddleDepthsOverTime(elementID, scenarioID, rise);

                    case "SectionalLinkResults_StopSection_Depth":
                        rise = GetRise(elementID, scenarioID);
                        return GetStopDepthsOverTime(elementID, scenarioID, rise);

                    case "SectionalLinkResults_MidSection_Froude":
                    case "SectionalLinkResults_StartSection_Froude":
                    case "SectionalLinkResults_StopSection_Froude":
                        return SWMMResultDataConnection.ResultRecordDataBroker("FroudeNumberResults").GetValuesOverTime(elementID, scenarioID, "FroudeNumberResults_FroudeNumber");

                    default:
                        return NaNDoubleArray(scenarioID);
                }
            }
            return NaNDoubleArray(scenarioID);
        }

          /// <summary>
          /// Pairs the start and stop series by index. The result takes its length from the start
          /// series, so the stop series must be at least that long.
          /// </summary>
          private double[] GetMiddleRendatiaOverTime(int linkID, int scenarioID)
        {
            double[] startHgls = GetStartHglsOverTime(linkID, scenarioID);
            double[] stopHgls = GetStopHglsOverTime(linkID, scenarioID);

            double[] middleHgls = new double[startHgls.Length];

            // For example, start values of 101.0 and 102.0 with stop values of 99.0 and 100.0 give
            // 100.0 and 101.0.
            for (int i = 0; i < middleHgls.Length; i++)
            {
                middleHgls[i] = (startHgls[i] + stopHgls[i])/2.0;
            }

            return middleHgls;
        }

        private double[] GetStartHglsOverTime(int linkID, int scenarioID)
        {
            return GetHglsOverTime(linkID, scenarioID, "HMITopologyStartNodeID");
        }

        private double[] GetStopHglsOverTime(int linkID, int scenarioID)
        {
            return GetHglsOverTime(linkID, scenarioID, "HMITopologyStopNodeID");
        }

        /// <summary>
        /// Resolves the end node once, then fetches its whole inflow hydraulic-grade series, so
        /// every time step uses the same node.
        /// </summary>
        private double[] GetHglsOverTime(int linkID, int scenarioID, string topologyField)
        {
            IScenario scenario = (IScenario)SWMMResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int topoAltID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
            int capacityAltID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);

            int boundingNodeID = GetBoundingNodeID(linkID, topoAltID, capacityAltID, topologyField);

            return (double[])SWMMResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults").GetValuesOverTime(boundingNodeID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
        }

        private double[] GetStartDepthsOverTime(int linkID, int scenarioID, double rise)
        {
            return GetDepthsOverTime(linkID, scenarioID, "HMITopologyStartNodeID", "Physical_UpstreamInvert", rise);
        }

        private double[] GetStopDepthsOverTime(int linkID, int scenarioID, double rise)
        {
            return GetDepthsOverTime(linkID, scenarioID, "HMITopologyStopNodeID", "Physical_DownstreamInvert", rise);
        }

        /// <summary>
        /// Averages the already-capped end depths at each step, then applies the rise cap again to
        /// the mean.
        /// </summary>
        private double[] GetMiddleDepthsOverTime(int linkID, int scenarioID, double rise)
        {
            double[] startDepths = GetStartDepthsOverTime(linkID, scenarioID, rise);
            double[] stopDepths = GetStopDepthsOverTime(linkID, scenarioID, rise);

            double[] middleDepths = new double[startDepths.Length];

            for (int i = 0; i < middleDepths.Length; i++)
            {
                double middleDepth = (startDepths[i] + stopDepths[i]) / 2.0;
                middleDepths[i] = middleDepth > rise ? rise : middleDepth;
            }

            return middleDepths;
        }

        /// <summary>
        /// Gets the depth from the geometry structure based upon RENDATIA in.
        /// </summary>
        /// <param name="linkID">The link ID.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <param name="topologyField">The topology field.</param>
        /// <param name="invertField">The invert field.</param>
        /// <param name="rise">The rise.</param>
        private double[] GetDepthsOverTime(int linkID, int scenarioID, string topologyField, string invertField, double rise)
        {
            // The same alternative lookups as GetDepth, done once for the whole series rather than
            // once for each step.
            IScenario scenario = (IScenario)SWMMResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int topoAltID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
            int capacityAltID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
            int altID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            int typeID = SWMMResultDataConnection.DomainDataSet.DomainElementTypeID(linkID);

            int boundingNodeID = GetBoundingNodeID(linkID, topoAltID, capacityAltID, topologyField);

            double[] rendatia = (double[])SWMMResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults").GetValuesOverTime(boundingNodeID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
            double[] depths = new double[rendatia.Length];

            // The invert is a fixed physical value, read once and subtracted from every step. For
            // example, RENDATIA values of 103.5 and 104.8 over an invert of 103.0 with a rise of
            // 1.5 give 0.5 and 1.5.
            double invert = (double)SWMMResultDataConnection.DomainDataSet.FieldManager.AlternativeField(invertField, (int)AlternativeType.PhysicalAlternative, typeID, altID).GetValue(linkID);
            for (int i = 0; i < rendatia.Length; i++)
            {
                double depth = rendatia[i] - invert;
                depths[i] = depth > rise ? rise : depth;
            }

            return depths;
        }

        /// <summary>
        /// Returns the ID of the element whose results stand for the given node. Most nodes map to
        /// themselves; a boundary condition set to the element type maps to its target element.
        /// </summary>
        private int GetBoundingNodeID(int boundingID, int boundaryConditionAltID)
        {
            int id = boundingID;
            DomainElementType type = (DomainElementType)SWMMResultDataConnection.DomainDataSet.DomainElementTypeID(boundingID);
            // Only the two boundary-condition types can be redirected; every other type returns
            // the input ID unchanged.
            if (type == DomainElementType.BoundaryCondition || type == DomainElementType.BoundaryConditionOutlet)
            {
                IField boundConditionIndicator = SWMMResultDataConnection.DomainDataSet.FieldManager.AlternativeField("BoundaryConditionType", (int)AlternativeType.BoundaryConditionAlternative, (int)type, boundaryConditionAltID);
                int indicator = (int)boundConditionIndicator.GetValue(boundingID);

                switch (indicator)
                {
                    // Indicator values other than 4 leave the original ID in place.
                    case 4: // element
                        {
                            IField elementField = SWMMResultDataConnection.DomainDataSet.FieldManager.AlternativeField("BoundaryElementType_ElementID", (int)AlternativeType.BoundaryConditionAlternative, (int)type, boundaryConditionAltID);
                            object field = elementField.GetValue(boundingID);

                            // A null target element keeps the boundary node's own ID instead of
                            // failing the cast.
                            if (field != null)
                            {
                                id = (int)field;
                            }
                        }
                        break;
                }
            }

            return id;
        }

        /// <summary>
        /// A link counts as segmented when its negated ID is mapped as a link, as in
        /// GetLinkSectionCollection.
        /// </summary>
        private int GetSegmentCount(int elementID, int scenarioID)
        {
            int segments = 3;

            if (SWMMResultDataConnection.IsMappedLink(-elementID, scenarioID))
            {
                HmIDCollection taplist = GetActiveTapsForLink(elementID, scenarioID);
                // The start and stop rows add two to the tap count; for example, 2 active taps
                // give 4. Taps here are not filtered by node mapping, unlike the taps used to
                // build the rows.
                segments = taplist.Count + 2;
            }

            return segments;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Picks between the tap-segmented table and the plain three-row table for this link.
        /// </summary>
        private ICollectionFieldListManager GetLinkSectionCollection(int elementID, int scenarioID, int timeStep, SWMMResultReader reader, ISW2ResultReader sw2Reader)
        {
            if (SWMMResultDataConnection.IsMappedLink(-elementID, scenarioID))
            {
                return NewSegmentedLinkCollection(elementID, scenarioID, timeStep, reader, sw2Reader);
            }

            return NewLinkSectionCollection(elementID, scenarioID, timeStep, reader);
        }

        /// <summary>
        /// Walks the link's segment indices in descending order, from the index of the negated link
        /// ID down to the index of the link itself. It writes a start row, one row for each index
        /// above the stop index, and a stop row.
        /// </summary>
        private ICollectionFieldListManager NewSegmentedLinkCollection(int elementID, int scenarioID, int timeStep, SWMMResultReader reader, ISW2ResultReader sw2Reader)
        {
            List<SwmmTapElement> filteredTaps = GetSortedFilteredTapsForLink(elementID, scenarioID);

            int tapCount = 0;
            // The loop needs startNodeIndex to be at least stopNodeIndex; if it is lower, only the
            // start row is written.
            int stopNodeIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            int startNodeIndex = SWMMResultDataConnection.LinkIndex(-elementID, scenarioID);

            int tapNodeIndex = _BoundedResultHelper.GetStartNodeIndex(elementID, scenarioID);
        
            // Must run before any row is added, because it replaces _CurrentDataTable with the
            // table of this new collection.
            ICollectionFieldListManager flm = GetEmpyCollection();
            _CurrentDataTable.BeginLoadData();

            // The start row is always at station 0 and uses the bounding "In" results of the whole
            // link.
            BuildRowForStartNode(elementID, startNodeIndex, scenarioID, timeStep, reader);

            double currentStation = 0.0;
            // For example, with indices 12 down to 10 and segment lengths of 30, 40 and 50, the
            // rows fall at stations 0, 30, 70 and 120.
            for (int linkIndex = startNodeIndex; linkIndex >= stopNodeIndex; linkIndex--)
            {
                // The stop row adds the stop segment's length to the running station rather than
                // reading a tap.
                if (linkIndex == stopNodeIndex)
                {
                    BuildRowForStopNode(elementID, stopNodeIndex, scenarioID, timeStep, currentStation, reader);
                }
                else
                {
                    // Taps are used in order of distance from the start, one for each segment
                    // index. The filtered list must hold at least as many taps as there are
                    // indices above the stop index, or the index access fails.
                    tapNodeIndex = filteredTaps[tapCount++].TapIndex;
                    // Pass SW2 reader.
                    currentStation = BuildRowForSegmentData(elementID, linkIndex, scenarioID, tapNodeIndex, timeStep, currentStation, reader, sw2Reader);
                }
            }

            // Ends the bulk load started above so the table applies its normal row checks again.
            _CurrentDataTable.EndLoadData();

            return flm;
        }

        /// <summary>
        /// Discharge comes from the segment data at linkIndex; RENDATIA, depth and velocity come
        /// from the link's bounding "In" results.
        /// </summary>
        private void BuildRowForStartNode(int linkID, int linkIndex, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            double velocity;
            double discharge;
            double length;
            GetSectionDataForLink(linkID, linkIndex, scenarioID, timeStep, reader, out velocity, out discharge, out length);

            // These results are read with the link ID, so they describe the link's upstream end
            // rather than one segment.
            double rendatia = (double)GetResultValue(linkID, scenarioID, timeStep, "BoundingHydraulicGradeResults", "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
            double depth = (double)GetResultValue(linkID, scenarioID, timeStep, "BoundingDepthResults", "BoundingDepthResults_DepthIn");
            double boundingVelocity = (double)GetResultValue(linkID, scenarioID, timeStep, "BoundingVelocityResults", "BoundingVelocityResults_VelocityIn");
            SetRowData(0.0, boundingVelocity, depth, discharge, rendatia);
        }

        /// <summary>
        /// Mirrors the start row, using the bounding "Out" results and placing the row at the end
        /// of the last segment.
        /// </summary>
        private void BuildRowForStopNode(int linkID, int linkIndex, int scenarioID, int timeStep, double currentStation, SWMMResultReader reader)
        {
            double velocity;
            double discharge;
            double length;
            GetSectionDataForLink(linkID, linkIndex, scenarioID, timeStep, reader, out velocity, out discharge, out length);

            double rendatia = (double)GetResultValue(linkID, scenarioID, timeStep, "BoundingHydraulicGradeResults", "BoundingHydraulicGradeResults_HydraulicGradeLineOut");
            double depth = (double)GetResultValue(linkID, scenarioID, timeStep, "BoundingDepthResults", "BoundingDepthResults_DepthOut");
            double boundingVelocity = (double)GetResultValue(linkID, scenarioID, timeStep, "BoundingVelocityResults", "BoundingVelocityResults_VelocityOut");
            // The stop row's station is the running station plus this segment's length.
            double distanceFromStart = currentStation + length;
            SetRowData(distanceFromStart, boundingVelocity, depth, discharge, rendatia);
        }

        /// <summary>
        /// Writes the row at the downstream end of one segment and returns its station, which
        /// becomes the running station for the next row. The startNodeIndex argument is the tap
        /// node's output index.
        /// </summary>
        private double BuildRowForSegmentData(int linkID, int linkIndex, int scenarioID, int startNodeIndex, int timeStep, double currentStation, SWMMResultReader reader, ISW2ResultReader sw2Reader)
        {
            double velocity;
            double discharge;
            double length;
            GetSectionDataForLink(linkID, linkIndex, scenarioID, timeStep, reader, out velocity, out discharge, out length);

            double rendatia;
            double depth;
            // Velocity here comes from the second result reader's inflow velocity for this
            // segment, not from the primary reader.
            double rawVelocity = sw2Reader.DynamicResults.GetLinkValueAtTime(timeStep, linkIndex, SW2LinkResults.VelocityIn);
            GetRendatiaAndDepthForNode(startNodeIndex, timeStep, reader, out rendatia, out depth);

            // Stations add up along the link; for example, a running station of 30 and a segment
            // length of 40 give 70.
            double distanceFromStart = length + currentStation;
            SetRowData(distanceFromStart, rawVelocity, depth, discharge, rendatia);

            return distanceFromStart;
        }

        /// <summary>
        /// Reads one node's results at a time step and keeps only the head and depth.
        /// </summary>
        private void GetRendatiaAndDepthForNode(int nodeIndex, int timeStep, SWMMResultReader reader, out double rendatia, out double depth)
        {
            float d;
            float h;
            float p;
            float v;
            float inf;
            float evap;
            float[] vals;
            // The head output becomes the RENDATIA, and the depth output becomes the depth; the
            // other outputs are discarded.
            reader.DynamicResults.NodeResult.GetValues(nodeIndex, timeStep, out d, out h, out p, out v, out inf, out evap, out vals);

            rendatia = h;
            depth = d;
        }

        /// <summary>
        /// Reads one link's dynamic results and its length. A stored length of zero is replaced
        /// with the length from the data set, so the station sums still grow.
        /// </summary>
        private void GetSectionDataForLink(int linkID, int linkIndex, int scenarioID, int timeStep, SWMMResultReader reader, out double velocity, out double linkFlow, out double linkLength)
        {
            float vol;
            float cap;
            float pc;
            float cs;
            float flows;
            float vels;
            float[] vals;
            reader.DynamicResults.LinkResult.GetValues(linkIndex, timeStep, out vol, out cap, out cs, out flows, out vels, out pc, out vals);

            // The length comes from the output file's prolog input data for this link index.
            linkLength = ((LinkPrologInputData)reader.LinkPrologInputDataSection.PrologInputDataAt(linkIndex)).Length;

            linkLength = (linkLength == 0) ? GetLengthFromDataSet(linkID, scenarioID) : linkLength;

            velocity = cs;
            linkFlow = cap;
        }

        /// <summary>
        /// Keeps only active taps on this link that are mapped as nodes, records each tap's output
        /// index and distance, and sorts them by distance from the link start.
        /// </summary>
        private List<SwmmTapElement> GetSortedFilteredTapsForLink(int linkID, int scenarioID)
        {
            HmIDCollection tapIDCollection = GetActiveTapsForLink(linkID, scenarioID);
            List<SwmmTapElement> taps = new List<SwmmTapElement>(tapIDCollection.Count);
            foreach (int tapID in tapIDCollection)
            {
                // An unmapped tap has no output index, so it is left out; the list can then be
                // shorter than the count from GetActiveTapsForLink.
                if (SWMMResultDataConnection.IsMappedNode(tapID, scenarioID))
                {
                    SwmmTapElement tapInfo = new SwmmTapElement();
                    tapInfo.TapID = tapID;
                    tapInfo.TapIndex = SWMMResultDataConnection.NodeIndex(tapID, scenarioID);
                    tapInfo.DistanceFromStart = (double)DistanceFromEndPointField.GetValue(tapID);

                    taps.Add(tapInfo);
                }
            }

            // Sorts ascending by DistanceFromStart through SwmmTapElement.CompareTo. List.Sort is
            // not stable, so taps at equal distances have no fixed order.
            taps.Sort();
            return taps;
        }

        /// <summary>
        /// Selects tap node IDs whose reference link equals linkID and whose active flag is true in
        /// the scenario's topology alternative. Both filters must match, and no sort is applied.
        /// </summary>
        private HmIDCollection GetActiveTapsForLink(int linkID, int scenarioID)
        {
            // Taps must be active and on current link.
            int altID = GetAlternativeIDFromScenarioID(scenarioID, AlternativeType.HMIActiveTopologyAlternative);
            IField linkField = SWMMResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.TapNodeElementManager);
            IField isActiveField = SWMMResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.TapNodeElementManager, altID);
            FilterContext linkContext = new FilterContext(linkField, ComparisonOperator.EqualTo, linkID);
            FilterContext activeContext = new FilterContext(isActiveField, ComparisonOperator.EqualTo, true);
            FilterContextCollection filter = new FilterContextCollection(2);
            filter.Add(linkContext);
            filter.Add(activeContext);
            return (HmIDCollection)SWMMResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager).SelectElementIDs(new SortContextCollection(), filter);
        }

        /// <summary>
        /// Creates an empty collection for the "SectionsResults" field and stores its backing table
        /// in _CurrentDataTable, which SetRowData then fills.
        /// </summary>
        private ICollectionFieldListManager GetEmpyCollection()
        {
            IResultFieldType fieldType = (IResultFieldType)SWMMResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType("SectionsResults");
            return NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out _CurrentDataTable);
        }

        /// <summary>
        /// Builds the unsegmented table: three rows at the start, middle and end of the link. With
        /// a null reader the table is left empty.
        /// </summary>
        private ICollectionFieldListManager NewLinkSectionCollection(int elementID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            ICollectionFieldListManager flm = GetEmpyCollection();
            // This is the path GetValue takes when no reader is open, returning a collection with
            // no rows.
            if (reader == null)
            {
                return flm;
            }

            // The link's own output index, as opposed to the negated ID used for segmented links.
            int linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID); // Link at scenario.
            float velocity;
            float discharge;
            float linkDepth;
            float currentCapacity;
            float cs;
            float pc;
            float[] otherValues;

            // One velocity and one discharge from this call are used for all three rows.
            reader.DynamicResults.LinkResult.GetValues(linkIndex, timeStep, out linkDepth, out discharge, out velocity, out cs, out currentCapacity, out pc, out otherValues);

            double length = ((LinkPrologInputData)reader.LinkPrologInputDataSection.PrologInputDataAt(linkIndex)).Length;

            length = (length == 0) ? GetLengthFromDataSet(elementID, scenarioID) : length;

            // The first pair of values comes from the link's "In" bounding results and the second
            // pair from its "Out" results; they fill the start row and the stop row.
            double peakRendatia = (double)GetResultValue(elementID, scenarioID, timeStep, "BoundingHydraulicGradeResults", "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
            double peakDepth = (double)GetResultValue(elementID, scenarioID, timeStep, "BoundingDepthResults", "BoundingDepthResults_DepthIn");

            double invertRendatia = (double)GetResultValue(elementID, scenarioID, timeStep, "BoundingHydraulicGradeResults", "BoundingHydraulicGradeResults_HydraulicGradeLineOut");
            double invertDepth = (double)GetResultValue(elementID, scenarioID, timeStep, "BoundingDepthResults", "BoundingDepthResults_DepthOut");

            double middleDepth;
            double middleRendatia;
            // The middle values come from a mid-link node when one is mapped, and are otherwise
            // averaged from the two ends.
            GetMidDepthAndRendatia(elementID, scenarioID, timeStep, peakDepth, invertDepth, peakRendatia, invertRendatia, reader, out middleDepth, out middleRendatia);

            // Rows are added inside a bulk load so the table delays its row checks until all three
            // are in.
            _CurrentDataTable.BeginLoadData();

            // For example, a length of 80 places the rows at 0, 40 and 80.
            SetRowData(0.0, velocity, peakDepth, discharge, peakRendatia);
            SetRowData((length / 2), velocity, middleDepth, discharge, middleRendatia);
            SetRowData(length, velocity, invertDepth, discharge, invertRendatia);

            _CurrentDataTable.EndLoadData();

            return flm;
        }

        /// <summary>
        /// Gives a link length when the output file stores zero: the user-defined length when the
        /// physical flag is set, otherwise the scaled geometry length.
        /// </summary>
        private double GetLengthFromDataSet(int elementID, int scenarioID)
        {
            int topoAltID = GetAlternativeIDFromScenarioID(scenarioID, AlternativeType.PhysicalAlternative);

            IAlternativeField lengthType = GetAlternativeField("Physical_IsUserDefinedLength", AlternativeType.PhysicalAlternative, DomainElementType.BaseLinkElementManager, topoAltID);
            // The flag is read from the scenario's physical alternative and decides which of the
            // two fields is read.
            bool isUserDefinedLength = (bool)lengthType.GetValue(elementID);

            IAlternativeField lengthField;
            if (isUserDefinedLength)
            {
                lengthField = GetAlternativeField("Physical_UserDefinedLength", AlternativeType.PhysicalAlternative, DomainElementType.BaseLinkElementManager, topoAltID);
                return (double)lengthField.GetValue(elementID);
            }
            else
            {
                // The scaled length comes from the geometry alternative, not the physical one.
                int alternativeID = GetAlternativeIDFromScenarioID(scenarioID, AlternativeType.HmiDataSetGeometryAlternative);
                lengthField = GetAlternativeField("HMIGeometryScaledLength", AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.BaseLinkElementManager, alternativeID);
                return (double)lengthField.GetValue(elementID);
            }
        }

        /// <summary>
        /// Wraps the field manager lookup and casts the result to an alternative field; altID
        /// defaults to 0 when omitted.
        /// </summary>
        private IAlternativeField GetAlternativeField(string fieldName, AlternativeType altType, DomainElementType domType, int altID = 0)
        {
            return (IAlternativeField)SWMMResultDataConnection.DomainDataSet.FieldManager.AlternativeField(fieldName, (int)altType, (int)domType, altID);
        }

        /// <summary>
        /// For example, with no mid node, end depths of 0.8 and 1.2 give 1.0, and RENDATIA values
        /// of 104.0 and 103.0 give 103.5.
        /// </summary>
        private void GetMidDepthAndRendatia(int elementID, int scenarioID, int timeStep, double startDepth, double stopDepth, double startRendatia, double stopRendatia, SWMMResultReader reader, out double midDepth, out double midRendatia)
        {
            midDepth = 0;
            midRendatia = 0;
            // A negated link ID mapped as a node supplies actual mid-link depth and RENDATIA from the
            // simulation. Otherwise the middle values are the means of the start and stop values.
            if (SWMMResultDataConnection.IsMappedNode(-elementID, scenarioID))
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex(-elementID, scenarioID);
                float d;
                float h;
                float p;
                float v;
                float inf;
                float evap;
                float[] vals;
                reader.DynamicResults.NodeResult.GetValues(nodeIndex, timeStep, out d, out h, out p, out v, out inf, out evap, out vals);
                midDepth = d;
                midRendatia = h;
            }
            else
            {
                midDepth = ComputeAverage(startDepth, stopDepth);
                midRendatia = ComputeAverage(startRendatia, stopRendatia);
            }
        }

        /// <summary>
        /// The plain mean, with no cap; callers that need a cap apply it themselves.
        /// </summary>
        private double ComputeAverage(double start, double stop)
        {
            return (start + stop)/2.0;
        }

        /// <summary>
        /// Communicates with the sectional link data collection
        /// </summary>
        private void SetRowData(double distance, double velocity, double depth, double flow, double rendatia)
        {
            // Writes to whichever table GetEmpyCollection stored last, so it must follow that
            // call. The column names must match the "SectionsResults" field type, or the indexer
            // fails.
            DataRow row = _CurrentDataTable.NewRow();
            row["SectionsResults_SectionResultsDistance"] = distance;
            row["SectionsResults_SectionResultsFlow"] = flow;
            row["SectionsResults_SectionResultsHydraulicGrade"] = rendatia;
            row["SectionsResults_SectionResultsVelocity"] = velocity;
            row["SectionsResults_SectionResultsDepth"] = depth;
            _CurrentDataTable.Rows.Add(row);
        }

        #endregion

        #region Private types

        /// <summary>
        /// Holds a tap's element ID, its node output index and its distance along the link, and
        /// orders taps by that distance.
        /// </summary>
        private class SwmmTapElement : IComparable<SwmmTapElement>
        {
            public int TapID { get; set; }
            public int TapIndex { get; set; }
            public double DistanceFromStart { get; set; }

            #region IComparable<SwmmTapElement> Members

            /// <summary>
            /// Compares distances only, so two taps at the same distance compare as equal whatever
            /// their IDs.
            /// </summary>
            public int CompareTo(SwmmTapElement other)
            {
                return DistanceFromStart.CompareTo(other.DistanceFromStart);
            }
            #endregion
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Looked up from the field manager once, on first use, and reused for every tap after
        /// that.
        /// </summary>
        private IField DistanceFromEndPointField
        {
            get
            {
                // A null field means it has not been looked up yet.
                if (_DistanceFromEndPointField == null)
                {
                    _DistanceFromEndPointField = SWMMResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.TapNodeElementManager);
                }
                return _DistanceFromEndPointField;
            }
        }
        #endregion

        #region Private fields

        /// <summary>
        /// DataTable cache for additional row data.
        /// </summary>
        private DataTable _CurrentDataTable;
        /// <summary>
        /// Backing cache for DistanceFromEndPointField.
        /// </summary>
        private IField _DistanceFromEndPointField;
        /// <summary>
        /// Supplied by the constructor and used only when building segmented collections.
        /// </summary>
        private BoundedResultsHelper _BoundedResultHelper;

        #endregion
    }
}
