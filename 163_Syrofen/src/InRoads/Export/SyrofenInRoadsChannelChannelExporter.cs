/*
 * Exports an open channel link whose geometry comes from a neighbouring cross-section node rather
 * than from the link itself. CreateElement builds the export element and registers it by label in
 * the project's channel-channel map. SetData then fills its trapezoidal geometry, roughness,
 * material and outlet invert from the node that GetCrossSectionID picks. InitializeResultsFields
 * decides which domain result field backs each export key, and ExportElementSpecificDesignData
 * reads those same keys to write results into the Channels recordset, so the keys used by the two
 * must match. Node values are fetched through the node processor registered for that node's
 * element type.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Export;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.InRoads.Export
{
    /// <summary>
    /// Writes to the same Channels table and channel element type as the link-based channel
    /// exporter, but builds SyrofenInRoadsChannel elements whose section data lives on an end node.
    /// </summary>
    public class SyrofenInRoadsChannelChannelExporter : SyrofenInRoadsLinkExporter
    {
        public SyrofenInRoadsChannelChannelExporter(InRoadsExporterProject proj,
                                                    InRoadsElementProcessor processor,
                                                    IDomainDataSet dataSet,
                                                    IDictionary<DomainElementType, InRoadsNodeProcessor> nodeProcessorDictionary,
                                                    bool syncMode)
            : base(proj, processor, dataSet, nodeProcessorDictionary, syncMode)
        { }

        protected override InRoadsElement CreateElement(string label)
        {
            // The label is both the element's Name and its key in ChannelChannelMap, so a later
            // lookup by label finds this same object.
            var Channel = new SyrofenInRoadsChannel { Name = label };
            ProjectData.ChannelChannelMap.Add(Channel.Name, Channel);
            return Channel;
        }

        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.ChannelElementManager;
        }

        protected override void SetData()
        {
            // Base fields are set first. Everything below is skipped when the current element is
            // not a SyrofenInRoadsChannel.
            base.SetData();
            SyrofenInRoadsChannel Channel = CurrentInRoadsElement as SyrofenInRoadsChannel;
            if (Channel != null)
            {
                // A result of -1 means neither end is a cross-section node or a headwall flagged
                // as having one. The channel then keeps whatever shape, slopes, width, roughness
                // and material it already had.
                int csID = GetCrossSectionID(Channel);
                double depth, rightSlope, leftSlope, width, manningsN;
                if (csID != -1)
                {
                    // All five numbers and the material come from the same node through its
                    // element type's processor, so a headwall's values come from the headwall
                    // processor and a cross-section node's from the cross-section processor.
                    depth = GetUpstreamCrossSectionValue("TrapizoidalCxType_CxChannelDepth", csID);
                    rightSlope = GetUpstreamCrossSectionValue("TrapizoidalCxType_CxRightSideSlope", csID);
                    leftSlope = GetUpstreamCrossSectionValue("TrapizoidalCxType_CxLeftSideSlope", csID);
                    width = GetUpstreamCrossSectionValue("TrapizoidalCxType_CxBottomWidth", csID);
                    manningsN = GetUpstreamCrossSectionValue("Physical_ManningsN", csID);
                    Channel.Material = GetUpstreamCrossSectionStringValue("Physical_Material", csID);
                    // Shape is always written as trapezoidal here; no shape field is read from the
                    // node.
                    Channel.Shape = "Trapezoidal";
                    Channel.MaxDepth = depth;
                    Channel.LeftSlope = leftSlope;
                    Channel.RightSlope = rightSlope;
                    Channel.Roughness = manningsN;
                    Channel.Width = width;

                    // InvertOut is set only when a downstream node exists, and it is read from
                    // that node even when the geometry above came from the upstream end. Both
                    // branches read Physical_InvertElevation through the processor for the
                    // downstream node's type.
                    if (Channel.DownstreamElement != null)
                    {
                        if ((int)DomainElementType.CrossSectionNodeElementManager == DataSet.DomainElementTypeID(Channel.DownstreamElement.HMId))
                        {
                            Channel.InvertOut = GetUpstreamCrossSectionValue("Physical_InvertElevation", Channel.DownstreamElement.HMId);
                        }
                        else
                        {
                            Channel.InvertOut = GetUpstreamCrossSectionValue("Physical_InvertElevation", Channel.DownstreamElement.HMId);
                        }
                    }

                }
            }
        }

        protected override string GetElementTable()
        {
            return "Channels";
        }

        /// <summary>
        /// Headloss is entrance grade minus exit grade: an entrance RENDATIA of 102.4 and an exit RENDATIA of
        /// 101.9 give 0.5, and a negative value means the grade rises along the link.
        /// </summary>
        protected override void ExportElementSpecificDesignData(DaoRecordset recordset)
        {
            base.ExportElementSpecificDesignData(recordset);

            double exitRENDATIA;
            double entranceRENDATIA;
            double depth;
            double entranceVelocity;
            double exitVelocity;

            // Channel is dereferenced without a null check for SizedWidth below, so this method
            // expects CurrentInRoadsElement to be the SyrofenInRoadsChannel made by CreateElement.
            SyrofenInRoadsChannel Channel = CurrentInRoadsElement as SyrofenInRoadsChannel;

            entranceRENDATIA = GetFieldValueOverTime(recordset, ResultsFields["EntranceRENDATIA"] as IResultTimeVariantField);
            exitRENDATIA = GetFieldValueOverTime(recordset, ResultsFields["ExitRENDATIA"] as IResultTimeVariantField);
            entranceVelocity = GetFieldValueOverTime(recordset, ResultsFields["EntranceVelocity"] as IResultTimeVariantField);
            exitVelocity = GetFieldValueOverTime(recordset, ResultsFields["ExitVelocity"] as IResultTimeVariantField);
            // DepthOfFlow is registered against the outlet depth result, so this writes the
            // downstream depth.
            depth = GetFieldValueOverTime(recordset, ResultsFields["DepthOfFlow"] as IResultTimeVariantField);

            SetFieldValue(recordset, "EntranceRENDATIA", entranceRENDATIA);
            SetFieldValue(recordset, "ExitRENDATIA", exitRENDATIA);
            SetFieldValue(recordset, "EntranceVelocity", entranceVelocity);
            SetFieldValue(recordset, "ExitVelocity", exitVelocity);
            SetFieldValue(recordset, "DepthOfFlow", depth);

            SetFieldValue(recordset, "Headloss", entranceRENDATIA - exitRENDATIA);
            // SizedWidth is the bottom width copied from the cross-section node in SetData, not a
            // result value.
            SetFieldValue(recordset, "SizedWidth", Channel.Width);

            // Only the GVF engine gets time-series TotalFlow and Velocity written here. For other
            // engines those keys are registered against maximum statistics but not written by this
            // method.
            if (String.Equals(NumericalEngineName, "GVFEngine"))
            {
                SetFieldValueOverTime(recordset, "TotalFlow");
                SetFieldValueOverTime(recordset, "Velocity");
            }
        }

        protected override void ExportDesignData(DaoDatabase db)
        {
            base.ExportDesignData(db);
        }

        protected override void InitializeResultsFields()
        {
            // Every result below is looked up on the channel element manager.
            IDomainElementManager manager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.ChannelElementManager);

            // System Results
            if (String.Equals(NumericalEngineName, "GVFEngine"))
            {
                // GVF exposes a per-step flow. Other engines expose only the maximum-flow
                // statistic, which is registered under the same TotalFlow key.
                AddResultField(manager, "TotalFlow", "BasicFlowResults_Flow", "BasicFlowResults", ProjectData.Units.DischargeUnit);
            }
            else
            {
                AddResultField(manager, "TotalFlow", "FlowStatisticsResults_MaxFlow", "FlowStatisticsResults", ProjectData.Units.DischargeUnit);
            }
            
            if (String.Equals(NumericalEngineName, "GVFEngine"))
            {
                AddResultField(manager, "Velocity", "BasicVelocityResults_Velocity", "BasicVelocityResults", ProjectData.Units.VelocityUnit);
            }
            else
            {
                AddResultField(manager, "Velocity", "VelocityStatistics_MaxVelocity", "VelocityStatistics", ProjectData.Units.VelocityUnit);
            }

            AddResultField(manager, "ExcessFull", "GravityDerivedCapacityResults_ExcessFullCapacity", "GravityDerivedCapacityResults", ProjectData.Units.DischargeUnit);
            AddResultField(manager, "EntranceRENDATIA", "BoundingHydraulicGradeResults_HydraulicGradeLineIn", "IxsalioProductEngine", "BoundingHydraulicGradeResults", ProjectData.Units.LengthUnit);
            AddResultField(manager, "ExitRENDATIA", "BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults", ProjectData.Units.LengthUnit);
            AddResultField(manager, "EntranceVelocity", "BoundingVelocityResults_VelocityIn", "BoundingVelocityResults", ProjectData.Units.VelocityUnit);
            AddResultField(manager, "ExitVelocity", "BoundingVelocityResults_VelocityOut", "BoundingVelocityResults", ProjectData.Units.VelocityUnit);
            // DepthIn, DepthOut and DepthOfFlow are all registered, and DepthOfFlow shares the
            // DepthOut source; the export method reads DepthOfFlow.
            AddResultField(manager, "DepthIn", "BoundingDepthResults_DepthIn", "BoundingDepthResults", ProjectData.Units.LengthUnit);
            AddResultField(manager, "DepthOut", "BoundingDepthResults_DepthOut", "BoundingDepthResults", ProjectData.Units.LengthUnit);
            AddResultField(manager, "DepthOfFlow", "BoundingDepthResults_DepthOut", "BoundingDepthResults", ProjectData.Units.LengthUnit);
        }

        /// <summary>
        /// The upstream node is checked first. For example, an upstream node of another type with a
        /// downstream cross-section node of HMId 42 returns 42, while a flagged headwall upstream
        /// wins over a cross-section node downstream.
        /// </summary>
        protected int GetCrossSectionID(SyrofenInRoadsChannel channel)
        {
            if (channel.UpstreamElement != null)
            {
                int upID = channel.UpstreamElement.HMId;

                if ((int)DomainElementType.CrossSectionNodeElementManager == DataSet.DomainElementTypeID(upID)
                    || IsHeadwallAndHasCrossSection(upID))
                    return upID;
            }
            if (channel.DownstreamElement != null)
            {
                int downID = channel.DownstreamElement.HMId;

                if ((int)DomainElementType.CrossSectionNodeElementManager == DataSet.DomainElementTypeID(downID)
                    || IsHeadwallAndHasCrossSection(downID))
                    return downID;
            }

            // No qualifying end, including a channel with neither end element set, gives -1.
            return -1;
        }

        protected double GetUpstreamCrossSectionValue(string fieldName, int nodeID)
        {
            // The node's element type selects the processor. The IDictionary indexer throws
            // KeyNotFoundException when no processor is registered for that type, and the double
            // unboxing cast throws if the stored value is null or not a boxed double. Any node ID
            // can be passed, upstream or downstream.
            var domainElementType = (DomainElementType)DataSet.DomainElementTypeID(nodeID);
            var nodeProcessor = _NodeProcessorDictionary[domainElementType];
            double value = (double)nodeProcessor.GetValue(fieldName, nodeID);

            return value;
        }

        protected string GetUpstreamCrossSectionStringValue(string fieldName, int nodeID)
        {
            // Uses the same lookup as the numeric version, but a non-string value makes the direct
            // cast throw, and a null value is returned as null.
            var domainElementType = (DomainElementType)DataSet.DomainElementTypeID(nodeID);
            var nodeProcessor = _NodeProcessorDictionary[domainElementType];
            string value = (string)nodeProcessor.GetValue(fieldName, nodeID);

            return value;
        }

        private bool IsCrossSectionElement(int elementId)
        {
            return (int) DomainElementType.CrossSectionNodeElementManager == DataSet.DomainElementTypeID(elementId);
        }

        private bool IsHeadwallAndHasCrossSection(int elementId)
        {
            // Only headwalls are asked for Physical_HeadwallHasCrossSection; any other element
            // type returns false without reading it.
            if ((int)DomainElementType.Headwall == DataSet.DomainElementTypeID(elementId))
            {
                bool hasCrossSection = (bool)DataSet.DomainElementManager((int)DomainElementType.Headwall).
                                                     DomainElementField("Physical_HeadwallHasCrossSection", "Physical").
                                                     GetValue(elementId);
                return hasCrossSection;
            }
            return false;
        }
    }
}
