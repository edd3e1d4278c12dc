/*
 * Reports results for the conduit downstream of a gravity structure: the conduit's id, inlet
 * depth, flow, velocity, velocity head, the outgoing invert, and a flow-type class. GetValue first
 * resolves one conduit id. For a valid gravity node with a pipe connection, it takes the output
 * header's downstream conduit; for a headwall, it takes the first outgoing link from the domain
 * data set. The field name then decides which conduit result to read at the time step. The unified
 * rise field, fetched once in the constructor, supplies the divisor for the depth-ratio flow
 * classification.
 */
using System;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer.Domain
{
    public class GravityStructureDownstreamRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        ///////////////////////////////////////////////////////////////////////////////////////////
        #region private members
        private IUnitizedField m_unifiedRiseField;
        #endregion


        ///////////////////////////////////////////////////////////////////////////////////////////
        #region constructors

        public GravityStructureDownstreamRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, "GVFGravityStructureDownstreamResults")
        {

            // The rise field is resolved once here and reused for every DownstreamPipeFlowType
            // request.
            m_unifiedRiseField = (IUnitizedField)ResultDataConnection.DomainDataSet.DomainElementManager(
                (int)DomainElementType.PhysicalLinkElementManager).ResultField("DerivedPhysicalLinkResults_UnifiedRise",
                "DerivedPhysicalLinkResults");

            }

        #endregion

        protected override void InitializeFields()
        {
            // Adds ConduitRise, taken from the physical alternative of physical link elements,
            // through AddAlternativeField.
            AddAlternativeField("ConduitRise", DomainElementType.PhysicalLinkElementManager, AlternativeType.PhysicalAlternative);
        }


        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {

            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)(StormSewerResultDataConnection.GetOutputReaderFor(scenarioID));
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            // A value of 0 means no downstream conduit was found; most cases check for it and
            // return NaN.
            int conduitID = 0;
            // When the reader is not open, every field name gives NaN.
            if (!outputReader.IsOpen())
            {
                return double.NaN;
            }

            // Headwalls are accepted even when the output does not list them as gravity nodes,
            // because their conduit comes from the domain topology instead.
            if (outputReader.IsGravityNodeValid(elementID) ||
                (StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) ==
                 (int)DomainElementType.Headwall))
            {
                if (outputReader.IsGravityNodeValid(elementID))
                {
                    // A node without a gravity pipe connection keeps conduitID at 0.
                    if (((GravityResultDataConnectionBase) ResultDataConnection).HasGravityPipeConnection(elementID))
                    {
                        conduitID = ((GravityOutputHeaderReader) outputReader.Header).GetNodeDownstreamConduitId(
                                         elementID);
                    }
                }
                else
                {
                    // This is a headwall node, which does not have have a downstream
                    // conduit concept because all of its outgoing connectivity is through conduits.
                    // Therefore, just grab the first one.
                    Syrofen.Support.Support.HmIDCollection links =
                        ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID);
                    // A headwall with no outgoing links leaves conduitID at 0.
                    if (links.Count > 0)
                    {
                        conduitID = links[0];
                    }
                }

                switch (fieldTypeName)
                {
                    case "GVFGravityStructureDownstreamResults_InvertElevationOut":
                        {
                            // For a headwall, conduitID is taken again from the first outgoing
                            // link. This replaces the header value when the headwall was also a
                            // valid gravity node; the header value stays if there are no links.
                            if (StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) ==
                                (int)DomainElementType.Headwall)
                            {

                                Syrofen.Support.Support.HmIDCollection links =
                                    ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID);
                                if (links.Count > 0)
                                {
                                    conduitID = links[0];
                                }

                                // This check uses > 0, while the other cases use != 0.
                                if (conduitID > 0)
                                {
                                    int startNodeID = 0, stopNodeID = 0;
                                    double startNodeOffset = 0, stopNodeOffset = 0;
                                    DataBrokerHelperLibrary.GetStartAndStopInvert(ResultDataConnection.DomainDataSet,
                                                                                  conduitID,
                                                                                  scenarioID,
                                                                                  out startNodeOffset,
                                                                                  out stopNodeOffset,
                                                                                  out startNodeID,
                                                                                  out stopNodeID);

                                    // The conduit may be drawn either way, so the offset comes
                                    // from whichever end is this node; for example, a start node
                                    // of 12 with elementID 12 returns the start offset, and any
                                    // other id returns the stop offset.
                                    if (startNodeID == elementID)
                                    {
                                        return startNodeOffset;
                                    }
                                    return stopNodeOffset;
                                }
                                return double.NaN;
                            }

                            // Nodes that are not headwalls get their invert from GetInvertOut,
                            // which asks the output header again.
                            return GetInvertOut(elementID, scenarioID, outputReader);
                        }
                    case "GVFGravityStructureDownstreamResults_DownstreamConduitDepth":
                        {
                            // The depth is read at the conduit's inlet end through the DepthIn
                            // field.
                            if (conduitID != 0)
                            {
                                return outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit,
                                                                    conduitID, "GVFConduitResults_DepthIn");
                            }
                            return double.NaN;
                        }
                    case "GVFGravityStructureDownstreamResults_DownstreamConduitFlow":
                        {
                            if (conduitID != 0)
                            {
                                return outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, conduitID,
                                                                    "GVFConduitResults_Flow");
                            }
                            return double.NaN;
                        }
                    case "GVFGravityStructureDownstreamResults_DownstreamConduitVelocity":
                        {
                            if (conduitID != 0)
                            {
                                // Velocity is recovered from the velocity head, V = sqrt(2 g (EGL
                                // - RENDATIA)). For example, a head of 0.5 gives sqrt(2 * g * 0.5). A
                                // negative head makes Math.Sqrt return NaN.
                                double energyGradeLineIn = outputReader.GetDoubleResult(timeStep,
                                                                                        ElementResultType.Conduit,
                                                                                        conduitID,
                                                                                        "GVFConduitResults_EnergyGradeLineIn");
                                double hydraulicGradeIn = outputReader.GetDoubleResult(timeStep,
                                                                                       ElementResultType.Conduit,
                                                                                       conduitID,
                                                                                       "GVFConduitResults_HydraulicGradeIn");
                                double velocityHead = energyGradeLineIn - hydraulicGradeIn;
                                return Math.Sqrt(2 * GRAVITY_ACCELERATION_US * velocityHead);
                            }
                            return double.NaN;
                        }
                    case "GVFGravityStructureDownstreamResults_DownstreamConduitVelocityHead":
                        {
                            if (conduitID != 0)
                            {
                                double energyGradeLineIn = outputReader.GetDoubleResult(timeStep,
                                                                                        ElementResultType.Conduit,
                                                                                        conduitID,
                                                                                        "GVFConduitResults_EnergyGradeLineIn");
                                double hydraulicGradeIn = outputReader.GetDoubleResult(timeStep,
                                                                                       ElementResultType.Conduit,
                                                                                       conduitID,
                                                                                       "GVFConduitResults_HydraulicGradeIn");
                                // The difference is returned as is, so a negative head is returned
                                // here, where the velocity case would give NaN.
                                return energyGradeLineIn - hydraulicGradeIn;
                            }
                            return double.NaN;
                        }
                    case "GVFGravityStructureDownstreamResults_DownstreamConduit":
                        {
                            // Unlike the other cases, a missing conduit returns 0 here, not NaN.
                            return conduitID;
                        }
                    case "DownstreamPipeFlowType":
                        {
                            if (conduitID != 0)
                            {
                                // The flow type comes from depthIn / unifiedRise. Above 3.2 is
                                // Pressure, below 1 is FreeSurface, and 1 through 3.2 inclusive is
                                // Transitional. For example, depth 2 with rise 1.5 gives 1.33,
                                // which is Transitional. A zero rise with positive depth gives
                                // Infinity, which is Pressure, while 0/0 gives NaN, which fails
                                // both tests and lands on Transitional.
                                double depthIn = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit,
                                                                              conduitID, "GVFConduitResults_DepthIn");
                                double unifiedRise = m_unifiedRiseField.GetDoubleValue(conduitID);
                                if ((depthIn / unifiedRise) > 3.2)
                                {
                                    return (int)DownstreamFlowTypeEnum.Pressure;
                                }
                                else if ((depthIn / unifiedRise) < 1)
                                {
                                    return (int)DownstreamFlowTypeEnum.FreeSurface;
                                }
                                else
                                {
                                    return (int)DownstreamFlowTypeEnum.Transitional;
                                }
                            }
                            return double.NaN;
                        }

                    default:
                        {
                            // Unrecognised field names are read as conduit results using the
                            // element's own id and the requested field name.
                            return outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID,
                                                                fieldTypeName);
                        }
                }
            }

            // This is reached for elements that are neither valid gravity nodes nor headwalls.
            return double.NaN;
        }

        /// <summary>
        /// Finds the node's downstream conduit from the output header and returns the invert offset
        /// at that conduit's end that matches the node; returns NaN when the header gives no
        /// positive conduit id.
        /// </summary>
        private double GetInvertOut(int nodeID, int scenarioID, IGravityOutputReader outputReader)
        {
            int conduitID = ((GravityOutputHeaderReader) outputReader.Header).GetNodeDownstreamConduitId(nodeID);

            if (conduitID > 0)
            {
                int startNodeID = 0, stopNodeID = 0;
                double startNodeOffset = 0, stopNodeOffset = 0;
                DataBrokerHelperLibrary.GetStartAndStopInvert(ResultDataConnection.DomainDataSet, conduitID, scenarioID,
                                                              out startNodeOffset, out stopNodeOffset, out startNodeID,
                                                              out stopNodeID);

                if (startNodeID == nodeID)
                {
                    return startNodeOffset;
                }
                return stopNodeOffset;
            }
            return double.NaN;
        }

    }
}
