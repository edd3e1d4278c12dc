/*
 * Exports a channel whose geometry is stored on the link itself, reusing the closed-link exporter
 * for table, status and shared results. CreateElement registers the new channel in the project's
 * channel map by label. After the base runs, SetData fills length, material, roughness and a
 * trapezoidal, V-shaped or rectangular section from the link's own conduit fields. Results add a
 * Velocity field on top of the base set, and it is written over time only for the GVF engine.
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
    public class SyrofenInRoadsChannelExporter : SyrofenInRoadsClosedLinkExporter
    {
        public SyrofenInRoadsChannelExporter(InRoadsExporterProject proj,
                                             InRoadsElementProcessor processor,
                                             IDomainDataSet dataSet,
                                             IDictionary<DomainElementType, InRoadsNodeProcessor> nodeProcessorDictionary,
                                             bool syncMode)
            : base(proj, processor, dataSet, nodeProcessorDictionary, syncMode)
        { }

        protected override InRoadsElement CreateElement(string label)
        {
            InRoadsChannel Channel = new InRoadsChannel { Name = label };
            // The channel is keyed by label in ChannelMap, a separate map from the one used for
            // channels that take their section from a cross-section node.
            ProjectData.ChannelMap.Add(Channel.Name, Channel);
            return Channel;
        }

        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.ChannelElementManager;
        }

        protected override void SetData()
        {
            base.SetData();
            InRoadsChannel Channel = CurrentInRoadsElement as InRoadsChannel;
            if (Channel != null)
            {

                // PlanLength is replaced only when a user length is flagged; otherwise the value
                // set earlier stays.
                bool isUserDefined = (bool)Processor.GetValue("Physical_IsUserDefinedLength", CurrentId);
                if (isUserDefined)
                {
                    Channel.PlanLength = (double)Processor.GetValue("Physical_UserDefinedLength", CurrentId);
                }

                Channel.Material = Processor.GetValue("Physical_Material", CurrentId) as String;
                Channel.Roughness = (double)Processor.GetValue("Physical_ManningsN", CurrentId);

                int shapeIndex = (int)Processor.GetValue("ConduitShape", CurrentId);
                                                  
                // The unit system follows ProjectData.IsMetric. Rise and span are converted from
                // the project's dimension unit into meters when metric and into feet otherwise, so
                // depth and width below are in that length unit.
                string unitsSystem = ProjectData.IsMetric ? InRoadsProjectBase.UNIT_SYSTEM_METRIC : InRoadsProjectBase.UNIT_SYSTEM_IMPERIAL;
                double depth, width;

                if (unitsSystem == InRoadsProjectBase.UNIT_SYSTEM_METRIC)
                {
                    depth = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Meters).ConvertFrom((double)Processor.GetValue("ConduitRise", CurrentId), UnitConversionManager.Current.UnitAt(ProjectData.Units.DimensionUnit));
                    width = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Meters).ConvertFrom((double)Processor.GetValue("ConduitSpan", CurrentId), UnitConversionManager.Current.UnitAt(ProjectData.Units.DimensionUnit));
                }
                else
                {
                    depth = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Feet).ConvertFrom((double)Processor.GetValue("ConduitRise", CurrentId), UnitConversionManager.Current.UnitAt(ProjectData.Units.DimensionUnit));
                    width = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Feet).ConvertFrom((double)Processor.GetValue("ConduitSpan", CurrentId), UnitConversionManager.Current.UnitAt(ProjectData.Units.DimensionUnit));
                }

                switch (shapeIndex)
                {
                    // Trapezoidal side slopes are stored scaled by 100 and divided back here, so a
                    // stored 200 becomes 2. Base width is used as stored, without the rise/span
                    // conversion above.
                    case 1:
                        Channel.Shape = "Trapezoidal";
                        Channel.LeftSlope = (double)Processor.GetValue("TrapezoidalChannelType_LeftSideSlope", CurrentId)/100;                    
                        Channel.RightSlope = (double)Processor.GetValue("TrapezoidalChannelType_RightSideSlope", CurrentId)/100;
                        Channel.Width = (double)Processor.GetValue("TrapezoidalChannelType_BaseWidth", CurrentId);
                        Channel.MaxDepth = depth;
                        break;

                    case 20:
                        Channel.Shape = "V-Shaped";                      
                        // Both sides take depth over full width: a depth of 1.5 and a width of 6
                        // give 0.25. A zero width gives an infinite or NaN slope rather than an
                        // exception.
                        double vSlope = (depth  / width);
                        Channel.LeftSlope = vSlope;                        
                        Channel.RightSlope = vSlope;
                        Channel.Width = width;
                        Channel.MaxDepth = depth;
                        break;

                    case 21:
                        // Rectangular is expressed as zero side slopes, with the converted span as
                        // width.
                        Channel.Shape = "Rectangular";
                        Channel.MaxDepth = depth;
                        Channel.LeftSlope = 0;
                        Channel.RightSlope = 0;
                        Channel.Width = width;
                        break;
                }
                // Any other shape index leaves Shape and the dimensions unset by this method and
                // raises no notification. User-defined extra data is still written for every
                // channel.
                SetUDXData(Channel.DomainElementType());
            }
        }

        protected override string GetElementTable()
        {
            return "Channels";
        }

        protected override void ExportElementSpecificDesignData(DaoRecordset recordset)
        {
            base.ExportElementSpecificDesignData(recordset);

            // Velocity over time is written only under the GVF engine. For other engines the
            // maximum-velocity field is registered but not written here.
            if (String.Equals(NumericalEngineName, "GVFEngine"))
                SetFieldValueOverTime(recordset, "Velocity");
        }

        protected override void InitializeResultsFields()
        {
            // Base closed-link fields are registered first. Velocity is then added on the conduit
            // element manager, choosing per-step or maximum velocity by engine.
            base.InitializeResultsFields();

            IDomainElementManager manager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

            if (String.Equals(NumericalEngineName, "GVFEngine"))
            {
                AddResultField(manager, "Velocity", "BasicVelocityResults_Velocity", "BasicVelocityResults", ProjectData.Units.VelocityUnit);
            }
            else
            {
                AddResultField(manager, "Velocity", "VelocityStatistics_MaxVelocity", "VelocityStatistics", ProjectData.Units.VelocityUnit);
            }                
        }

        protected int GetCrossSectionID(InRoadsChannel channel)
        {
            // Only cross-section nodes qualify here, with upstream checked before downstream; -1
            // when neither end is one.
            if (channel.UpstreamElement != null
                && (int)DomainElementType.CrossSectionNodeElementManager == DataSet.DomainElementTypeID(channel.UpstreamElement.HMId))
                return channel.UpstreamElement.HMId;
            if (channel.DownstreamElement != null
                && (int)DomainElementType.CrossSectionNodeElementManager == DataSet.DomainElementTypeID(channel.DownstreamElement.HMId))
                return channel.DownstreamElement.HMId;

            return -1;
        }

    }
}
