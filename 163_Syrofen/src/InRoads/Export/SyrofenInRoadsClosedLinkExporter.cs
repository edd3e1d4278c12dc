/*
 * Exports closed conduits and serves as the base for the link-based channel exporter. It
 * translates conduit shape and size into the export element and writes hydraulic results to the
 * Channels table. SetData maps a numeric conduit shape code to a named shape with width and
 * height, and it raises an error notification for any other code. InitializeResultsFields
 * registers, per numerical engine, which domain result field backs each export key.
 * ExportElementSpecificDesignData and SetdOverDValue read those keys, so any key read during
 * export has to be registered for the same engine. Design status comes from the conduit design
 * field named by StatusFieldName.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Export;
using Syrofen.Support.Support;

namespace Syrofen.InRoads.Export
{
    public class SyrofenInRoadsClosedLinkExporter : SyrofenInRoadsLinkExporter
    {
        public SyrofenInRoadsClosedLinkExporter(InRoadsExporterProject proj,
                                                InRoadsElementProcessor processor,
                                                IDomainDataSet dataSet,
                                                IDictionary<DomainElementType, InRoadsNodeProcessor> nodeProcessorDictionary,
                                                bool syncMode)
            : base(proj, processor, dataSet, nodeProcessorDictionary, syncMode)
        { }

        /// <summary>
        /// The link-based channel exporter overrides this to create and register its own element.
        /// </summary>
        protected override InRoadsElement CreateElement(string label)
        {
            // dummy method
            return null;
        }

        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.ChannelElementManager;
        }

        protected override void SetData()
        {
            // When the current element is not an InRoadsClosedLink, only the base data is set.
            base.SetData();
            InRoadsClosedLink ClosedLink = CurrentInRoadsElement as InRoadsClosedLink;
            if (ClosedLink != null)
            {
                bool isUserDefinedLength = (bool)Processor.GetValue("Physical_IsUserDefinedLength", CurrentId);
                if (isUserDefinedLength)
                {
                    ClosedLink.PlanLength = (double)Processor.GetValue("Physical_UserDefinedLength", CurrentId);
                }
                // The flag is stored whether true or false, while PlanLength changes only when it
                // is true.
                ClosedLink.IsUserDefinedLength = isUserDefinedLength;

                ClosedLink.Material = Processor.GetValue("Physical_Material", CurrentId) as String;
                // Material is read with 'as', so a non-string value gives null. ManningsN and
                // ConduitShape use direct casts, which throw on a null or mismatched value.
                ClosedLink.Roughness = (double)Processor.GetValue("Physical_ManningsN", CurrentId);
                int shapeIndex = (int)Processor.GetValue("ConduitShape", CurrentId);

                switch (shapeIndex)
                {
                    // Circular conduits have one dimension, so Height copies the diameter.
                    case 2:
                        ClosedLink.Shape = InRoadsClosedLink.SHAPE_CIRCULAR;
                        ClosedLink.Width = (double)Processor.GetValue("ConduitDiameter", CurrentId);
                        ClosedLink.Height = ClosedLink.Width;
                        break;
                    case 3:
                        // Box, elliptical and pipe-arch shapes all take Width from span and Height
                        // from rise.
                        ClosedLink.Shape = InRoadsClosedLink.SHAPE_BOX;
                        ClosedLink.Width = (double)Processor.GetValue("ConduitSpan", CurrentId);
                        ClosedLink.Height = (double)Processor.GetValue("ConduitRise", CurrentId);
                        break;
                    case 5:
                        ClosedLink.Shape = InRoadsClosedLink.SHAPE_ELLIPTICAL;
                        ClosedLink.Width = (double)Processor.GetValue("ConduitSpan", CurrentId);
                        ClosedLink.Height = (double)Processor.GetValue("ConduitRise", CurrentId);
                        break;
                    case 10:
                        ClosedLink.Shape = InRoadsClosedLink.SHAPE_PIPE_ARCH;
                        ClosedLink.Width = (double)Processor.GetValue("ConduitSpan", CurrentId);
                        ClosedLink.Height = (double)Processor.GetValue("ConduitRise", CurrentId);
                        break;                    
                    default:
                        // An unsupported shape code is reported as an error against the conduit
                        // element type and this element's id. Shape, Width and Height keep their
                        // earlier values, and the method returns normally.
                        ProjectData.AddNotification((int)DomainElementType.ConduitElementManager, CurrentId, Syrofen.Support.User.NotificationLevel.Error, "InRoadsUnsupportedShapeExport", "InRoads");
                        break;
                }
            }
        }

        protected override string GetElementTable()
        {
            return "Channels";
        }

        /// <summary>
        /// Flow status is "Partial" unless the GVF engine reports negative excess full-flow
        /// capacity; other engines always write "Partial".
        /// </summary>
        protected override void ExportElementSpecificDesignData(DaoRecordset recordset)
        {
            base.ExportElementSpecificDesignData(recordset);
            // link is dereferenced for SizedHeight and SizedWidth at the end, so the current
            // element has to be an InRoadsLink.
            InRoadsLink link = CurrentInRoadsElement as InRoadsLink;

            string flowStatus = "Partial";
            // ExcessFull is registered only for the GVF engine, which matches this guard. A
            // negative excess, such as -0.3, marks the conduit Full.
            if (String.Equals(NumericalEngineName, "GVFEngine"))
            {
                double excessCapacity = 0;
                excessCapacity = GetFieldValueOverTime(recordset, ResultsFields["ExcessFull"] as IResultTimeVariantField);
                if (excessCapacity < 0) flowStatus = "Full";
            }
            SetFieldValue(recordset, "FlowStatus", flowStatus);

            double exitRENDATIA, entranceRENDATIA, depth;
            entranceRENDATIA = GetFieldValueOverTime(recordset, ResultsFields["EntranceRENDATIA"] as IResultTimeVariantField);
            exitRENDATIA = GetFieldValueOverTime(recordset, ResultsFields["ExitRENDATIA"] as IResultTimeVariantField);

            SetFieldValue(recordset, "EntranceRENDATIA", entranceRENDATIA);
            SetFieldValue(recordset, "ExitRENDATIA", exitRENDATIA);

            double exitVelocity, entranceVelocity;
            entranceVelocity = GetFieldValueOverTime(recordset, ResultsFields["EntranceVelocity"] as IResultTimeVariantField);
            exitVelocity = GetFieldValueOverTime(recordset, ResultsFields["ExitVelocity"] as IResultTimeVariantField);
            SetFieldValue(recordset, "EntranceVelocity", entranceVelocity);
            SetFieldValue(recordset, "ExitVelocity", exitVelocity);

            // Headloss reuses the two grade values read above, so it always agrees with the
            // EntranceRENDATIA and ExitRENDATIA fields written to the same record.
            SetFieldValue(recordset, "Headloss", entranceRENDATIA - exitRENDATIA);
            depth = GetFieldValueOverTime(recordset, ResultsFields["DepthOfFlow"] as IResultTimeVariantField);
            SetFieldValue(recordset, "DepthOfFlow", depth);
            // dOverD is written after depth, using a ratio field chosen by engine.
            SetdOverDValue(recordset);
            
            // The sized dimensions are the element's Width and Height from SetData, not result
            // values.
            SetFieldValue(recordset, "SizedHeight", link.Height);
            SetFieldValue(recordset, "SizedWidth", link.Width);
        }

        protected override void ExportDesignData(DaoDatabase db)
        {
            base.ExportDesignData(db);
        }

        protected override void InitializeResultsFields()
        {
            // All results below are looked up on the conduit element manager.
            IDomainElementManager manager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            // System Results
            if (string.Equals(NumericalEngineName, "GVFEngine"))
            {
                // GVF gets per-step flow plus excess full capacity. Other engines get only maximum
                // flow, so ExcessFull is absent for them.
                AddResultField(manager, "TotalFlow", "BasicFlowResults_Flow", "BasicFlowResults", ProjectData.Units.DischargeUnit);
                AddResultField(manager, "ExcessFull", "GravityDerivedCapacityResults_ExcessFullCapacity", "GravityDerivedCapacityResults", ProjectData.Units.DischargeUnit);

            }
            else
            {
                AddResultField(manager, "TotalFlow", "FlowStatisticsResults_MaxFlow", "FlowStatisticsResults", ProjectData.Units.DischargeUnit);
            }

            // Pipe resutls
            if (string.Equals(NumericalEngineName, "CivilStormDynamicEngine"))
                ResultsFields.Add("FroudeNumber", manager.ResultField("FroudeNumberResults_FroudeNumber", "FroudeNumberResults"));
            else
                ResultsFields.Add("FroudeNumber", manager.ResultField("GVFConduitResults_FroudeNumber", "GVFConduitResults"));

            // FroudeNumber, above, comes from the dynamic-engine results for
            // "CivilStormDynamicEngine" and from GVF conduit results otherwise. It is added
            // straight to ResultsFields with no unit argument, unlike these AddResultField
            // registrations.
            AddResultField(manager, "EntranceRENDATIA", "BoundingHydraulicGradeResults_HydraulicGradeLineIn", "IxsalioProductEngine", "BoundingHydraulicGradeResults", ProjectData.Units.LengthUnit);
            AddResultField(manager, "ExitRENDATIA", "BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults", ProjectData.Units.LengthUnit);
            AddResultField(manager, "EntranceVelocity", "BoundingVelocityResults_VelocityIn", "BoundingVelocityResults", ProjectData.Units.VelocityUnit);
            AddResultField(manager, "ExitVelocity", "BoundingVelocityResults_VelocityOut", "BoundingVelocityResults", ProjectData.Units.VelocityUnit);

            // Capacity exists only under GVF. CriticalDepth is registered for every engine from
            // the GVF conduit results group.
            if (string.Equals(NumericalEngineName, "GVFEngine"))
                AddResultField(manager, "Capacity", "GravityDerivedCapacityResults_FullFlowCapacity", "GravityDerivedCapacityResults", ProjectData.Units.DischargeUnit);
            AddResultField(manager, "CriticalDepth", "GVFConduitResults_CriticalDepth", "GVFConduitResults", ProjectData.Units.LengthUnit);

            // System Results

            ResultsFields.Add("TimeOfConcentration", manager.ResultField("GVFSystemFlowResults_SystemFlowTime", "GVFSystemFlowResults"));

            // TimeOfConcentration, above, is added without a unit. SumCA, Intensity and
            // SumInjStormFlow come from the same GVF system flow results group for every engine.
            AddResultField(manager, "SumCA", "GVFSystemFlowResults_SystemCA", "GVFSystemFlowResults", ProjectData.Units.AreaUnit);
            AddResultField(manager, "Intensity", "GVFSystemFlowResults_SystemIntensity", "GVFSystemFlowResults", ProjectData.Units.InfiltrationUnit);

            AddResultField(manager, "SumInjStormFlow", "GVFSystemFlowResults_SystemFixedFlow", "GVFSystemFlowResults", ProjectData.Units.DischargeUnit);
            AddResultField(manager, "DepthOfFlow", "BoundingDepthResults_DepthOut", "BoundingDepthResults", ProjectData.Units.LengthUnit);
            AddResultField(manager, "UnifiedRise", "DerivedPhysicalLinkResults_UnifiedRise", "DerivedPhysicalLinkResults", ProjectData.Units.LengthUnit);

            if (string.Equals(NumericalEngineName, "CivilStormDynamicEngine"))
                ResultsFields.Add("DepthRiseRatio", manager.ResultField("StandardLinkDepthResults_StandardLinkDepthRiseRatio", "StandardLinkDepthResults"));
            else
                ResultsFields.Add("DepthRiseRatio", manager.ResultField("StandardLinkDepthResults_StandardLinkDepthRiseRatio", "StandardLinkDepthResults"));

            // AverageEndDepthRise is registered against the same depth/rise ratio field that both
            // engine branches above use for DepthRiseRatio.
            ResultsFields.Add("AverageEndDepthRise", manager.ResultField("StandardLinkDepthResults_StandardLinkDepthRiseRatio", "StandardLinkDepthResults"));

        }

        protected override string StatusFieldName
        {
            get
            {
                // Design status is read from this conduit design field.
                return "Design_DesignConduit";
            }
        }

        /// <summary>
        /// Picks DepthRiseRatio for "CivilStormDynamicEngine" and "SwmmEngine", and
        /// AverageEndDepthRise for every other engine. InitializeResultsFields registers both keys
        /// unconditionally, so the lookup finds an entry whichever engine runs.
        /// </summary>
        private void SetdOverDValue(DaoRecordset recordset)
        {
            IResultTimeVariantField field;

            if (String.Equals(NumericalEngineName, "CivilStormDynamicEngine") || String.Equals(NumericalEngineName, "SwmmEngine"))
                field = ResultsFields["DepthRiseRatio"] as IResultTimeVariantField;
            else
                field = ResultsFields["AverageEndDepthRise"] as IResultTimeVariantField;

            double depthRiseRatio = GetFieldValueOverTime(recordset, field);

            // The ratio is written as read, with no scaling.
            SetFieldValue(recordset, "dOverD", depthRiseRatio);
        }
    }
}
