/*
 * Turns each storm-sewer link into an InRoads link and connects it to the InRoads nodes already
 * registered in the export project. SetData reads the plan length and end coordinates from the
 * link geometry. It then resolves the start and stop node IDs to labels and domain types: one
 * switch on the start node type sets the upstream side, and a second switch on the end node type
 * sets the downstream side. Outfalls and free-exit headwalls make the link a boundary link with
 * DownstreamID "FREE_EXT", and when they sit at the start the link is exported reversed. Inverts
 * come from the adjoining node when the link asks for it, falling back to the link's own values,
 * and the slope is computed last. Node lookups go through ProjectData.GetNodeForLabel, so only
 * nodes already in the project can be connected. Any other node produces an error notification.
 */
using System.Collections.Generic;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.StormSewer;


using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Export;

namespace Syrofen.InRoads.Export
{
    public class SyrofenInRoadsLinkExporter : InRoadsDomainElementExporter
    {
        /// <summary>
        /// Node processors keyed by node domain type. GetInvertFromNode returns NaN for any type
        /// that is not a key.
        /// </summary>
        protected IDictionary<DomainElementType, InRoadsNodeProcessor> _NodeProcessorDictionary;

        public SyrofenInRoadsLinkExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, IDictionary<DomainElementType, InRoadsNodeProcessor> nodeProcessorDictionary, bool syncMode)
            : base(proj, processor, dataSet, syncMode)
        {
            _NodeProcessorDictionary = nodeProcessorDictionary;
        }

        protected override InRoadsElement CreateElement(string label)
        {
            // Builds no element here; the lateral exporter overrides this to create and register
            // the concrete pipe.
            return null;
        }

        /// <summary>
        /// The IDs to export are set only through this method, because InitializeElementIds is left
        /// empty.
        /// </summary>
        public void SetElementIds(HmIDCollection elementIds)
        {
            ElementIds = elementIds;
        }

        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.BaseLinkElementManager;
        }

        protected override void SetData()
        {
            base.SetData();
            InRoadsLink link = CurrentInRoadsElement as InRoadsLink;

            // The plan length is the scaled geometry length. A subclass may replace it after this
            // method returns.
            link.PlanLength = (double)Processor.GetValue("HMIGeometryScaledLength", CurrentId);

            // Only the first and last geometry points are used, as the begin and end coordinates,
            // so intermediate vertices are not exported. A one-point geometry gives identical
            // begin and end coordinates.
            GeometryPoint[] geometryPts = Processor.GetValue("HMIGeometry", CurrentId) as GeometryPoint[];
            link.XBegin = geometryPts[0].X;
            link.YBegin = geometryPts[0].Y;

            link.XEnd = geometryPts[geometryPts.Length - 1].X;
            link.YEnd = geometryPts[geometryPts.Length - 1].Y;

            // The headwall boundary type result is fetched again on every call. Both switches
            // below use it when a headwall sits at either end.
            HeadwallBoundaryTypeField = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");

            int iEndid, iStartId;
            iStartId = (int)Processor.GetValue("HMITopologyStartNodeID", CurrentId);
            iEndid = (int)Processor.GetValue("HMITopologyStopNodeID", CurrentId);
            string endLabel;
            string startLabel;
            endLabel = Processor.GetLabel(iEndid);
            startLabel = Processor.GetLabel(iStartId);
            DomainElementType eFromType, eToType;
            // The domain types of the two end nodes select the branches of the two switches below.
            eFromType = (DomainElementType)DataSet.DomainElementTypeID(iStartId);
            eToType = (DomainElementType)DataSet.DomainElementTypeID(iEndid);

            switch (eFromType)
            {
                // A catch basin start becomes the upstream inlet. An inlet with IsFreeEnt passes
                // its injected storm flow on to the link.
                case DomainElementType.CatchBasinElementManager:
                    link.UpstreamID = startLabel;
                    InRoadsInlet inlet = ProjectData.GetNodeForLabel(startLabel) as InRoadsInlet;
                    if (inlet != null)
                    {
                        inlet.OutgoingConduits.Add(link);
                        if (inlet.IsFreeEnt)
                        {
                            link.InjStormFlow = inlet.InjStormFlow;
                        }
                    }
                    else
                    {
                        // A start node with no InRoads inlet is reported as an error against the
                        // current link, and UpstreamElement is left null.
                        ProjectData.AddNotification(3, CurrentId, NotificationLevel.Error, "InRoadsInactiveNode", "InRoads");
                    }
                    link.UpstreamElement = inlet;
                    break;
                // An outfall at the start reverses the link: the end node becomes upstream, and
                // the downstream side becomes a free exit.
                case DomainElementType.OutfallElementManager:
                case DomainElementType.MeshOutfall:
                    // Like the inlet and default branches, an end node with no InRoads counterpart
                    // is reported as inactive.
                    link.DownstreamID = "FREE_EXT";
                    link.UpstreamID = endLabel;
                    InRoadsNode outfallEndNode = ProjectData.GetNodeForLabel(endLabel) as InRoadsNode;
                    if (outfallEndNode != null)
                    {
                        outfallEndNode.OutgoingConduits.Add(link);
                    }
                    else
                    {
                        ProjectData.AddNotification(3, CurrentId, NotificationLevel.Error, "InRoadsInactiveNode", "InRoads");
                    }
                    link.UpstreamElement = outfallEndNode;
                    ProjectData.BoundaryLinks.Add(link);
                    break;
                // A free entrance start only sets the upstream label; no node object is attached
                // and UpstreamElement is left unset.
                case DomainElementType.FreeEnt:
                    link.UpstreamID = "FREE_ENT";
                    break;
                case DomainElementType.Headwall:
                    // The headwall's boundary type is read for the start node ID. Values that
                    // match no case leave the upstream side untouched.
                    int nodeType = (int)(HeadwallNetworkBoundaryType)HeadwallBoundaryTypeField.GetValue(iStartId);
                    switch (nodeType)
                    {
                        // Free and FreeEntrance headwalls are both exported as a free entrance.
                        case (int)HeadwallNetworkBoundaryType.Free:
                        case (int)HeadwallNetworkBoundaryType.FreeEntrance:
                            link.UpstreamID = "FREE_ENT";
                            break;
                        // A free-exit or natural-discharge headwall at the start reverses the link
                        // in the same way as an outfall start.
                        case (int)HeadwallNetworkBoundaryType.FreeExit:
                        case (int)HeadwallNetworkBoundaryType.NaturalDischarge:
                            link.DownstreamID = "FREE_EXT";

                            link.UpstreamID = endLabel;
                            // A missing end node is reported as inactive.
                            InRoadsNode upstreamNode = ProjectData.GetNodeForLabel(endLabel) as InRoadsNode;
                            if (upstreamNode != null)
                            {
                                upstreamNode.OutgoingConduits.Add(link);
                            }
                            else
                            {
                                ProjectData.AddNotification(3, CurrentId, NotificationLevel.Error, "InRoadsInactiveNode", "InRoads");
                            }
                            link.UpstreamElement = upstreamNode;

                            ProjectData.BoundaryLinks.Add(link);
                            break;
                        // An outlet-control headwall at the start is treated like an ordinary
                        // upstream node.
                        case (int)HeadwallNetworkBoundaryType.OutletControl:
                            link.UpstreamID = startLabel;
                            InRoadsNode startNodeUpstream = ProjectData.GetNodeForLabel(startLabel) as InRoadsNode;
                            if (startNodeUpstream != null)
                            {
                                startNodeUpstream.OutgoingConduits.Add(link);
                            }
                            else
                            {
                                ProjectData.AddNotification(3, CurrentId, NotificationLevel.Error, "InRoadsInactiveNode", "InRoads");
                            }
                            link.UpstreamElement = startNodeUpstream;
                            break;
                    }
                    break;
                // Any other start type, such as a manhole, becomes the upstream node, and the link
                // is added to its outgoing conduits.
                default:
                    link.UpstreamID = startLabel;
                    InRoadsNode node = ProjectData.GetNodeForLabel(startLabel) as InRoadsNode;
                    if (node != null)
                    {
                        node.OutgoingConduits.Add(link);
                    }
                    else
                    {
                        ProjectData.AddNotification(3, CurrentId, NotificationLevel.Error, "InRoadsInactiveNode", "InRoads");
                    }
                    link.UpstreamElement = node;
                    break;
            }
            // Sets the downstream side from the end node. A start branch may already have set
            // UpstreamID or UpstreamElement, and the branches here can overwrite them or add the
            // link a second time to BoundaryLinks.
            switch (eToType)
            {
                // The boundary type is read again, this time for the end node ID.
                case DomainElementType.Headwall:
                    switch ((int)(HeadwallNetworkBoundaryType)HeadwallBoundaryTypeField.GetValue(iEndid))
                    {
                        case (int)HeadwallNetworkBoundaryType.Free:
                        case (int)HeadwallNetworkBoundaryType.FreeEntrance:
                            link.UpstreamID = "FREE_ENT";
                            break;
                        case (int)HeadwallNetworkBoundaryType.FreeExit:
                        case (int)HeadwallNetworkBoundaryType.NaturalDischarge:
                            link.DownstreamID = "FREE_EXT";
                            ProjectData.BoundaryLinks.Add(link);
                            // For a free exit the start node is made upstream again; a link the
                            // start switch already attached to it is not added twice.
                            InRoadsNode startNode = ProjectData.GetNodeForLabel(startLabel) as InRoadsNode;
                            link.UpstreamElement = startNode;
                            if (startNode != null && !startNode.OutgoingConduits.Contains(link))
                            {
                                startNode.OutgoingConduits.Add(link);
                            }
                            break;
                        // An outlet-control headwall at the end becomes the downstream node, and
                        // the link is added to its incoming conduits.
                        case (int)HeadwallNetworkBoundaryType.OutletControl:
                            InRoadsNode outletNode = ProjectData.GetNodeForLabel(endLabel) as InRoadsNode;
                            if (outletNode != null)
                            {
                                outletNode.IncomingConduits.Add(link);
                            }
                            else
                            {
                                ProjectData.AddNotification(3, CurrentId, NotificationLevel.Error, "InRoadsInactiveNode", "InRoads");
                            }
                            link.DownstreamElement = outletNode;
                            link.DownstreamID = endLabel;
                            break;
                    }
                    break;
                // An outfall at the end makes the link a free exit with the start node upstream.
                // For example, a manhole M1 to an outfall O1 first goes through the default start
                // branch, which adds the link to M1's outgoing conduits. This branch then finds it
                // already there and does not add it again. DownstreamElement stays unset.
                case DomainElementType.OutfallElementManager:
                case DomainElementType.MeshOutfall:
                    link.DownstreamID = "FREE_EXT";
                    ProjectData.BoundaryLinks.Add(link);
                    InRoadsNode upstreamNode = ProjectData.GetNodeForLabel(startLabel) as InRoadsNode;
                    link.UpstreamElement = upstreamNode;
                    if (upstreamNode == null || upstreamNode.OutgoingConduits.Contains(link))
                    {
                        break;
                    }
                    upstreamNode.OutgoingConduits.Add(link);
                    break;
                default:
                    // A link that the start switch already reversed has its end node as upstream,
                    // so that node is not also attached as downstream. For example, an outfall O1
                    // to a manhole M2 keeps UpstreamID M2 and DownstreamID FREE_EXT.
                    if (link.DownstreamID == "FREE_EXT")
                    {
                        break;
                    }
                    InRoadsNode node = ProjectData.GetNodeForLabel(endLabel) as InRoadsNode;
                    if (node != null)
                    {
                        node.IncomingConduits.Add(link);
                    }
                    else
                    {
                        ProjectData.AddNotification(3, CurrentId, NotificationLevel.Error, "InRoadsInactiveNode", "InRoads");
                    }
                    link.DownstreamElement = node;
                    link.DownstreamID = endLabel;
                    break;
            }

            // Each flag chooses whether the invert at that end comes from the adjoining node or
            // from the link's own physical value.
            bool setInvertToDownStream = (bool)Processor.GetValue("Physical_SetInvertToDownstream", CurrentId);
            bool setInvertUpStream = (bool)Processor.GetValue("Physical_SetInvertToUpstream", CurrentId);
            if (setInvertUpStream)
            {
                // NaN means no node processor exists for the start node's type, so the link's own
                // upstream invert is used instead.
                link.InvertIn = GetInvertFromNode(iStartId);
                if (double.IsNaN(link.InvertIn))
                {
                    link.InvertIn = (double)Processor.GetValue("Physical_UpstreamInvert", CurrentId);
                }
            }
            else
            {
                link.InvertIn = (double)Processor.GetValue("Physical_UpstreamInvert", CurrentId);
            }
            if (setInvertToDownStream)
            {
                // As at the upstream end, NaN from the end node falls back to the link's stored
                // downstream invert.
                link.InvertOut = GetInvertFromNode(iEndid);
                if (double.IsNaN(link.InvertOut))
                {
                    link.InvertOut = (double)Processor.GetValue("Physical_DownstreamInvert", CurrentId);
                }
                
            }
            else
            {
                link.InvertOut = (double)Processor.GetValue("Physical_DownstreamInvert", CurrentId);
            }
            // Computed after the inverts and the plan length because overriding versions, such as
            // the lateral one, derive the slope from them.
            link.Slope = GetSlopeForElement();
        }

        protected override string GetElementTable()
        {
            return "Pipes";
        }

        protected override void InitializeElementIds()
        {
            // do nothing
        }

        protected override void ExportDesignData(DaoDatabase db)
        {
            base.ExportDesignData(db);
        }

        /// <summary>
        /// Reads the invert of a node through the processor for its domain type. The dictionary
        /// check comes first, so each case below applies only when that type has a processor.
        /// FreeOut then always returns 0.0, FreeEnt returns its ground elevation, MeshOutfall uses
        /// the processor's GetInvertValue, and every other type returns Physical_InvertElevation.
        /// </summary>
        protected virtual double GetInvertFromNode(int id)
        {
            DomainElementType eType = (DomainElementType)DataSet.DomainElementTypeID(id);
            if (!_NodeProcessorDictionary.ContainsKey(eType))
            {
                return double.NaN;
            }
            if (eType == DomainElementType.ManholeElementManager)
            {
                return (double)_NodeProcessorDictionary[DomainElementType.ManholeElementManager].GetValue("Physical_InvertElevation", id); 
            }
            else if (eType == DomainElementType.FreeOut)
            {
                return 0.0;                
            }
            else if (eType == DomainElementType.MeshManhole)
            {
                return (double)_NodeProcessorDictionary[DomainElementType.MeshManhole].GetValue("Physical_InvertElevation", id);
            }
            else if (eType == DomainElementType.FreeEnt)
            {
                return (double)_NodeProcessorDictionary[DomainElementType.FreeEnt].GetValue("Physical_GroundElevation", id);
            }
            else if (eType == DomainElementType.MeshOutfall)
            {
                return _NodeProcessorDictionary[DomainElementType.MeshOutfall].GetInvertValue(id);
            }
            else
            {
                return (double)_NodeProcessorDictionary[eType].GetValue("Physical_InvertElevation", id);
            }
            
        }

        /// <summary>
        /// The same design frequency is written to both Frequency and SizedFrequency.
        /// </summary>
        protected override void ExportElementSpecificDesignData(DaoRecordset recordset)
        {
            double frequency = GetCurrentFrequency();
            recordset.SetFieldValue("Frequency", frequency);
            recordset.SetFieldValue("SizedFrequency", frequency);
        }

        /// <summary>
        /// The base link exporter registers no result fields. Subclasses add their own.
        /// </summary>
        protected override void InitializeResultsFields()
        {            
        }

        /// <summary>
        /// The default slope is the model's derived link slope, not one recomputed from the
        /// exported inverts.
        /// </summary>
        protected virtual double GetSlopeForElement()
        {
            return (double)Processor.GetValue("DerivedLinkResults_Slope", CurrentId);
        }
        
    }
}
