/*
 * Shared base for exporting storm-sewer conduits to InRoads as pipes, channels or culverts.
 * SetData reads the conduit's plan length and end coordinates. It takes inverts either from the
 * end nodes, through a second processor, or from the conduit itself, and derives the slope. It
 * then ties the link to its InRoads end nodes, which are looked up by label in the project. A node
 * that is not found gives an inactive-node warning. Links that touch an outfall get the downstream
 * ID "FREE_EXT" and are kept in BoundaryLinks. InitializeResultsFields maps result fields to
 * export names and units, and ExportElementSpecificDesignData writes design values from them.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.StormSewer.Support.InRoads.Export
{
    /// <summary>
    /// Provides the only way to create an InRoads element that represents
    /// a StormSewer Link.
    /// </summary>
    public abstract class InRoadsLinkExporter : InRoadsDomainElementExporter
    {
        /// <summary>
        /// Reads node values, such as invert elevations, by node id; Processor reads only conduit
        /// values.
        /// </summary>
        private InRoadsElementProcessor m_NodeProcessor;
        /// <summary>
        /// Contructs the object.
        /// </summary>
        /// <param name="proj">The project to add the lements to</param>
        /// <param name="processor">Our InRoadsElementProcessor.</param>
        /// <param name="dataSet">A DomainDataSet to iterator through.</param>
        /// <param name="nodeProcessor">Unfortunately we need to access our nodes.</param>
        public InRoadsLinkExporter(InRoadsExporterProject proj, 
            InRoadsElementProcessor processor, 
            IDomainDataSet dataSet, 
            InRoadsElementProcessor nodeProcessor,
            bool syncMode)
            : base(proj, processor, dataSet, syncMode)
        {
            m_NodeProcessor = nodeProcessor;
        }


        /// <summary>
        /// Allow user to set ids, used to limit on synchronyzation based on insite element status.
        /// </summary>
        public void SetElementIds(HmIDCollection elementIds)
        {
            // InitializeElementIds is empty in this class, so the set of link ids comes from this
            // call and not from the data set.
            ElementIds = elementIds;
        }

        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.ConduitElementManager;
        }

        /// <summary>
        /// Left empty so no ids are gathered here; SetElementIds supplies them.
        /// </summary>
        protected override void InitializeElementIds()
        {
        }

        protected override void SetData()
        {
            base.SetData();

            InRoadsLink link = CurrentInRoadsElement as InRoadsLink;

            // The scaled plan length is also the divisor for the slope below.
            link.PlanLength = (double)Processor.GetValue("HMIGeometryScaledLength", CurrentId);


            string fromNode;
            string toNode;

            // The geometry is a point list: its first point gives the begin coordinates and its
            // last point the end coordinates, with any bends in between ignored.
            GeometryPoint[] points = Processor.GetValue("HMIGeometry", CurrentId) as GeometryPoint[]; 

            GeometryPoint p1 = points[0];
            link.XBegin = p1.X;
            link.YBegin = p1.Y;

            p1 = points[points.Length-1];

            link.XEnd = p1.X;
            link.YEnd = p1.Y;
            
            int fromNodeId = (int)Processor.GetValue("HMITopologyStartNodeID", CurrentId);
            int toNodeId =  (int)Processor.GetValue("HMITopologyStopNodeID", CurrentId);


            fromNode = Processor.GetLabel(fromNodeId);
            toNode = Processor.GetLabel(toNodeId);
                
            // This flag chooses where the inverts come from: true takes the invert elevations of
            // the start and stop nodes, false takes the conduit's own upstream and downstream
            // inverts.
            bool setInverts = (bool)Processor.GetValue("Physical_SetInvertToUpstream", CurrentId);
                

            if (setInverts)
            {
                link.InvertIn = (double)m_NodeProcessor.GetValue("Physical_InvertElevation", fromNodeId);
                link.InvertOut = (double)m_NodeProcessor.GetValue("Physical_InvertElevation", toNodeId);
            }
            else
            {
                link.InvertIn = (double)Processor.GetValue("Physical_UpstreamInvert", CurrentId);
                link.InvertOut = (double)Processor.GetValue("Physical_DownstreamInvert", CurrentId);
            }

            // Slope is the invert drop over plan length, e.g. InvertIn 101.0 and InvertOut 100.5
            // over 50 give 0.01. A positive value means the link falls toward its stop node.
            link.Slope = (link.InvertIn - link.InvertOut) / link.PlanLength;

            // The start node's element type decides how the upstream end is wired in the switch
            // below.
            int typeId = DataSet.DomainElementTypeID(fromNodeId);

            switch (typeId)
            {
                case (int)DomainElementType.CatchBasinElementManager:

                    link.UpstreamID = fromNode;

                    InRoadsInlet inRoadsInlet = ProjectData.GetNodeForLabel(fromNode) as InRoadsInlet;

                    // If the inlet has no bypass, the inlet in InRoads is defined as a transition.  
                    // Hence inRoadsInlet is null.
                    if (inRoadsInlet != null)
                    {
                        inRoadsInlet.OutgoingConduits.Add(link);

                        if (inRoadsInlet.IsFreeEnt)
                        {
                            // A free-entry inlet passes its injected storm flow on to the outgoing
                            // link.
                            link.InjStormFlow = inRoadsInlet.InjStormFlow;
                        }
                    }
                    else
                    {
                        ProjectData.AddNotification(
                            (int)DomainElementType.ConduitElementManager,
                            CurrentId,
                            NotificationLevel.Warning,
                            "InRoadsInactiveNode",
                            "InRoads");
                    }

                    // Set even when no inlet was found, so UpstreamElement can be null.
                    link.UpstreamElement = inRoadsInlet;

                    break;
                // When the start node is an outfall, the link is exported reversed. Its stop node
                // becomes UpstreamID, and the free exit FREE_EXT becomes the downstream end.
                case (int)DomainElementType.OutfallElementManager:

                    // need to keep track of these guys to properly validate the project


                    link.DownstreamID = "FREE_EXT";
                    link.UpstreamID = toNode;

                    InRoadsNode outlet = ProjectData.GetNodeForLabel(toNode) as InRoadsNode;
                    // Like the other branches, an end node with no node record gives the warning.
                    if (outlet != null)
                    {
                        outlet.OutgoingConduits.Add(link); //ties the outlet to the conduit
                    }
                    else
                    {
                        ProjectData.AddNotification(
                            (int)DomainElementType.ConduitElementManager,
                            CurrentId,
                            NotificationLevel.Warning,
                            "InRoadsInactiveNode",
                            "InRoads");
                    }
                    link.UpstreamElement = outlet; //ties the conduit to the outlet


                    // Each link that ends at FREE_EXT is recorded in BoundaryLinks.
                    ProjectData.BoundaryLinks.Add(link);

                    break;
                // Any other start node type becomes the upstream end, and the link is added to
                // that node's outgoing conduits.
                default:

                    link.UpstreamID = fromNode;

                    InRoadsNode fromInRoadsNode = ProjectData.GetNodeForLabel(fromNode) as InRoadsNode;

                    if (fromInRoadsNode != null)
                    {
                        fromInRoadsNode.OutgoingConduits.Add(link);
                    }
                    else
                    {
                        ProjectData.AddNotification(
                            (int)DomainElementType.ConduitElementManager,
                            CurrentId,
                            NotificationLevel.Warning,
                            "InRoadsInactiveNode",
                            "InRoads");
                    }
                    link.UpstreamElement = fromInRoadsNode; //ties the conduit to the node

                    break;
            }



            // The stop node is wired in three cases. If the start is an outfall and the stop is
            // not, nothing more is done. If neither end is an outfall, the stop node gets the link
            // as incoming. If the stop is an outfall, the link drains to FREE_EXT from its start
            // node.
            if (typeId == (int)DomainElementType.OutfallElementManager && DataSet.DomainElementTypeID(toNodeId) != (int)DomainElementType.OutfallElementManager)
            {
                // A link reversed above already has its end node upstream and FREE_EXT downstream.
            }
            else if (DataSet.DomainElementTypeID(toNodeId) != (int)DomainElementType.OutfallElementManager)
            {
                InRoadsNode toInRoadsNode = ProjectData.GetNodeForLabel(toNode) as InRoadsNode;

                if (toInRoadsNode != null)
                {
                    toInRoadsNode.IncomingConduits.Add(link);
                }
                else
                {
                    ProjectData.AddNotification(
                            (int)DomainElementType.ConduitElementManager,
                            CurrentId,
                            NotificationLevel.Warning,
                            "InRoadsInactiveNode",
                            "InRoads");
                }

                // As upstream, the downstream element is set even when the lookup returned null.
                link.DownstreamElement = toInRoadsNode;
            }
            else
            {
                link.DownstreamID = "FREE_EXT";           //we only have one free external notes, so this works great
                // The start node is made upstream here, replacing any UpstreamID set in the
                // switch.
                link.UpstreamID = fromNode;

                ProjectData.BoundaryLinks.Add(link);

                InRoadsNode outlet = ProjectData.GetNodeForLabel(fromNode) as InRoadsNode;
                link.UpstreamElement = outlet; 
                // The Contains check stops a second copy of the link from going into the start
                // node's outgoing list, since the switch above may already have added it there.
                if (outlet != null && !outlet.OutgoingConduits.Contains(link))
                {
                    outlet.OutgoingConduits.Add(link); //ties the outlet to the conduit
                }
            }





            link.Material = Processor.GetValue("Physical_Material", CurrentId) as string;
            // Materials longer than 20 characters are cut to their first 19, so a 25-character
            // name is exported as 19 characters.
            if (link.Material.Length > 20)
            {
                link.Material = link.Material.Substring(0, 19);
            }

            // Once any link reports a user-defined length the project flag stays true, and later
            // links are not read for it.
            if (!ProjectData.HasUserDefinedLengths)
            {
                ProjectData.HasUserDefinedLengths = (bool)Processor.GetValue("Physical_IsUserDefinedLength", CurrentId);


            }

            int barrels = (int)Processor.GetValue("Physical_NumberOfBarrels", CurrentId);
            // Multi-barrel conduits are still exported; only a warning is recorded.
            if (barrels > 1)
            {
                ProjectData.AddNotification(
                        (int)DomainElementType.ConduitElementManager,
                        CurrentId,
                        NotificationLevel.Warning,
                        "InRoadsNoMultiBarrelExport",
                        "InRoads");
            }

            
        } 


        /// <summary>
        /// Each entry maps an export name to a conduit result field, and SetResultFieldUnit gives
        /// the unit its values are exported in. Derived classes call this first and then add their
        /// own fields.
        /// </summary>
        protected override void InitializeResultsFields()
        {
            IDomainElementManager manager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

            ResultsFields.Add("TotalFlow", manager.ResultField("GVFConduitResults_Flow", "GVFConduitResults"));
            SetResultFieldUnit("TotalFlow", ProjectData.Units.DischargeUnit);

            ResultsFields.Add("CriticalDepth", manager.ResultField("GVFConduitResults_CriticalDepth", "GVFConduitResults"));
            SetResultFieldUnit("CriticalDepth", ProjectData.Units.LengthUnit);
        
            ResultsFields.Add("TimeOfConcentration", manager.ResultField("GVFSystemFlowResults_SystemFlowTime", "GVFSystemFlowResults"));
            ResultsFields.Add("Intensity", manager.ResultField("GVFSystemFlowResults_SystemIntensity", "GVFSystemFlowResults"));
            SetResultFieldUnit("Intensity", ProjectData.Units.InfiltrationUnit);
        
            ResultsFields.Add("SumInjStormFlow", manager.ResultField("GVFSystemFlowResults_SystemFixedFlow", "GVFSystemFlowResults"));
            SetResultFieldUnit("SumInjStormFlow",ProjectData.Units.DischargeUnit);
        
            ResultsFields.Add("Headloss", manager.ResultField("GVFConduitResults_Headloss", "GVFConduitResults"));
            SetResultFieldUnit("Headloss", ProjectData.Units.LengthUnit);
        
            // EntranceRENDATIA and ExitRENDATIA carry the hydraulic grade at the in and out ends
            // of the conduit.
            ResultsFields.Add("EntranceRENDATIA", manager.ResultField("GVFConduitResults_HydraulicGradeIn", "GVFConduitResults"));
            SetResultFieldUnit("EntranceRENDATIA", ProjectData.Units.LengthUnit);
        
            ResultsFields.Add("ExitRENDATIA", manager.ResultField("GVFConduitResults_HydraulicGradeOut", "GVFConduitResults"));
            SetResultFieldUnit("ExitRENDATIA", ProjectData.Units.LengthUnit);
        
            ResultsFields.Add("ExcessFull", manager.ResultField("GravityDerivedCapacityResults_ExcessFullCapacity", "GravityDerivedCapacityResults"));
            SetResultFieldUnit("ExcessFull", ProjectData.Units.DischargeUnit);
        
            ResultsFields.Add("Capacity", manager.ResultField("GravityDerivedCapacityResults_FullFlowCapacity", "GravityDerivedCapacityResults"));
            SetResultFieldUnit("Capacity", ProjectData.Units.DischargeUnit);
        
            ResultsFields.Add("Velocity", manager.ResultField("GVFConduitResults_AverageVelocity", "GVFConduitResults"));
            SetResultFieldUnit ("Velocity",ProjectData.Units.VelocityUnit);
        
            ResultsFields.Add("DepthIn", manager.ResultField("GVFConduitResults_DepthIn", "GVFConduitResults"));
            SetResultFieldUnit("DepthIn",ProjectData.Units.LengthUnit);

            ResultsFields.Add("DepthOut", manager.ResultField("GVFConduitResults_DepthOut", "GVFConduitResults"));

            // UnifiedRise is a physical-link result, so it comes from a different manager than the
            // conduit fields.
            IDomainElementManager derivedLinkManager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.PhysicalLinkElementManager);
            SetResultFieldUnit("DepthOut", ProjectData.Units.LengthUnit);

            ResultsFields.Add("UnifiedRise", derivedLinkManager.ResultField("DerivedPhysicalLinkResults_UnifiedRise", "DerivedPhysicalLinkResults"));
            SetResultFieldUnit("UnifiedRise", ProjectData.Units.LengthUnit);

            ResultsFields.Add("NormalDepth", manager.ResultField("GVFConduitResults_NormalDepth", "GVFConduitResults"));
            SetResultFieldUnit("NormalDepth", ProjectData.Units.LengthUnit);
         }

        protected override void ExportElementSpecificDesignData(DaoRecordset recordset)
        {
            double depthOfFlow;
        

            // All results are read by the element's HMId from the fields built in
            // InitializeResultsFields.
            double capacityExcess = (double)ResultsFields["ExcessFull"].GetValue(CurrentInRoadsElement.HMId);
            // A negative excess over full capacity writes "Full"; zero or any positive excess
            // writes "Partial".
            if (capacityExcess < 0)
            {
                recordset.SetFieldValue("FlowStatus", "Full");
            }
            else
            {
                recordset.SetFieldValue("FlowStatus", "Partial");
            }

            IField depthInField = ResultsFields["DepthIn"];
            IField depthOutField = ResultsFields["DepthOut"];

            double sizedDepth = (double)depthInField.GetValue(CurrentInRoadsElement.HMId);
            double downstreamDepth = (double)depthOutField.GetValue(CurrentInRoadsElement.HMId);
            double unifiedRise = (double)ResultsFields["UnifiedRise"].GetValue(CurrentInRoadsElement.HMId);

            // Depth of flow is the mean of the in and out depths, e.g. 0.4 and 0.6 give 0.5. A NaN
            // in either depth makes the mean NaN, which is then written as 0.
            depthOfFlow = (downstreamDepth + sizedDepth) * .5;
            if (double.IsNaN(depthOfFlow))
            {
                depthOfFlow = 0;
            }

            if (double.IsNaN(unifiedRise))
            {
                // A missing rise becomes 0, which then caps the depth of flow at 0 (or lower) in
                // the Math.Min below.
                unifiedRise = 0;
            }

            // The depth is capped at the conduit rise: a mean of 0.5 with a rise of 0.45 writes
            // 0.45.
            depthOfFlow = Math.Min(depthOfFlow, unifiedRise);
            recordset.SetFieldValue("DepthOfFlow", depthOfFlow);
            
            int freq = GetCurrentFrequency();
            // The same frequency value fills both the Frequency and SizedFrequency columns.
            recordset.SetFieldValue("Frequency", freq);
            recordset.SetFieldValue("SizedFrequency", freq);

            double capacity = (double)ResultsFields["Capacity"].GetValue(CurrentInRoadsElement.HMId);

            // Capacity is written as an absolute value, so a negative result is exported as its
            // magnitude.
            recordset.SetFieldValue("Capacity", Math.Abs(capacity));
        }

    }
}
