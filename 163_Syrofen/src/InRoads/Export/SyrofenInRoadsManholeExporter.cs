/*
 * Exports manhole nodes into the InRoads "Manholes" table on top of the shared node exporter.
 * CreateElement makes one InRoadsManhole per label and registers it by name in the project's
 * manhole map. SetData fills rim elevation, shape, plan size and headloss from processor values
 * keyed by the current element id. InitializeResultsFields binds InRoads column names to domain
 * result fields, with a separate set for the "GVFEngine" engine. ExportElementSpecificDesignData
 * reads those same keys, so both methods must branch on the engine name in the same way.
 */
using Syrofen.StormSewer.Support.InRoads;
using System;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Export;
using Syrofen.Support.Support;

namespace Syrofen.InRoads.Export
{
    public class SyrofenInRoadsManholeExporter : InRoadsNodeExporter 
    {
        public SyrofenInRoadsManholeExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, bool syncMode)
            : base(proj, processor, dataSet, syncMode)
        {
        }

        protected override InRoadsElement CreateElement(string label)
        {
            InRoadsManhole newElement = new InRoadsManhole();
            newElement.Name = label;
            // The pump exporter adds its companion manholes, named "MH-" plus the pump label, to
            // this same map, so manhole labels and those names share one key space.
            ProjectData.ManholeMap.Add(newElement.Name, newElement);
            return newElement;
        }

        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.ManholeElementManager;
        }

        protected override void SetData()
        {
            // Base node data is filled first. The cast below gives null if the current element was
            // not created as an InRoadsManhole.
            base.SetData();
            InRoadsManhole manhole = CurrentInRoadsElement as InRoadsManhole;

            // When the set-to-ground flag is on, the ground elevation becomes the rim and the
            // stored rim value is ignored. For example, ground 100.5 with the flag on gives rim
            // 100.5.
            bool isSetToGround = (bool)Processor.GetValue("Physical_SetRimToGroundElevation", CurrentId);
            if (isSetToGround == true)
            {
                manhole.RimElevation = (double)Processor.GetValue("Physical_GroundElevation", CurrentId);
            }
            else
            {
                manhole.RimElevation = (double)Processor.GetValue("Physical_RimElevation", CurrentId);
            }

            // Only the Box structure type is exported as a box with its own width and length.
            // Every other type is written as a circle whose diameter fills both width and length.
            if ((int)Processor.GetValue("GravityStructureType", CurrentId) == (int)Syrofen.Domain.StormSewer.GravityStructureType.Box)
            {
                manhole.Shape = InRoadsManhole.SHAPE_BOX;
                manhole.Width = (double)Processor.GetValue("BoxStructureType_Width", CurrentId);
                manhole.Length = (double)Processor.GetValue("BoxStructureType_Length", CurrentId);
            }
            else
            {
                manhole.Shape = InRoadsManhole.SHAPE_CIRCLE;
                manhole.Width = (double)Processor.GetValue("CircularStructureType_Diameter", CurrentId);
                // For example, diameter 1.2 gives width 1.2 and length 1.2, so the SizedLength and
                // SizedWidth columns written later are equal.
                manhole.Length = manhole.Width;
            }

            // Headloss is always flagged as user specified and takes the absolute headloss value;
            // the UserSpecifiedLoss column written on export is set to 1 to match.
            manhole.UserSpecifiedHeadloss = true;
            manhole.HeadlossValue = (double)Processor.GetValue("AbsoluteType_AbsoluteHeadloss", CurrentId);

            SetUDXData(manhole.DomainElementType());
        }

        protected override string GetElementTable()
        {
            return "Manholes";
        }

        protected override void InitializeResultsFields()
        {
            // Keys in ResultsFields are InRoads column names. StormFlow and TotalFlow both point
            // at the same total-flow-out result.
            IDomainElementManager elementManager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);

            AddResultField(elementManager, "StormFlow", "FlowOutResults_TotalFlowOut", "FlowOutResults", ProjectData.Units.DischargeUnit);
            AddResultField(elementManager, "TotalFlow", "FlowOutResults_TotalFlowOut", "FlowOutResults", ProjectData.Units.DischargeUnit);
            AddResultField(elementManager, "SumCA", "GVFSystemFlowResults_SystemCA", "GVFSystemFlowResults", ProjectData.Units.AreaUnit);
            // TimeToStructure is added without a SetResultFieldUnit call, unlike the fields around
            // it.
            ResultsFields.Add("TimeToStructure", elementManager.ResultField("GVFSystemFlowResults_SystemFlowTime", "GVFSystemFlowResults"));
            // The GVF engine reports inlet and outlet RENDATIA separately; other engines supply a
            // single maximum RENDATIA.
            if (string.Equals(NumericalEngineName, "GVFEngine"))
            {
                ResultsFields.Add("RENDATIAIn", elementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults"));
                SetResultFieldUnit("RENDATIAIn", ProjectData.Units.LengthUnit);
                ResultsFields.Add("RENDATIAOut", elementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults"));
                SetResultFieldUnit("RENDATIAOut", ProjectData.Units.LengthUnit);
                ResultsFields.Add("SumInjStormFlow", elementManager.ResultField("NodeInflowResults_LocallyInjectedFlow", "NodeInflowResults"));
                SetResultFieldUnit("SumInjStormFlow", ProjectData.Units.DischargeUnit);
            }
            else
            {
                // Non-GVF engines supply a single RENDATIA from the maximum statistic, and their
                // injected-flow column comes from the maximum calculated inflow.
                ResultsFields.Add("RENDATIA", elementManager.ResultField("StandardStatistics_MaximumRENDATIA", "StandardStatistics"));
                SetResultFieldUnit("RENDATIA", ProjectData.Units.LengthUnit);
                ResultsFields.Add("SumInjStormFlow", elementManager.ResultField("StandardNodeStatistics_MaxCalcedInflow", "StandardNodeStatistics"));
                SetResultFieldUnit("SumInjStormFlow", ProjectData.Units.DischargeUnit);
            }

            // EGL always uses the inlet energy grade, whichever engine ran.
            ResultsFields.Add("EGL", elementManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn", "BoundingEnergyGradeLineResults"));
            SetResultFieldUnit("EGL", ProjectData.Units.LengthUnit);
            ResultsFields.Add("Headloss", elementManager.ResultField("BasicHeadlossResults_Headloss", "BasicHeadlossResults"));
            SetResultFieldUnit("Headloss", ProjectData.Units.LengthUnit);
        }

        protected override void ExportDesignData(DaoDatabase db)
        {
            base.ExportDesignData(db);
        }

        protected override void ExportElementSpecificDesignData(DaoRecordset recordset)
        {
            InRoadsManhole manhole = CurrentInRoadsElement as InRoadsManhole;
            double rendatiaOut;
            double rendatiaIn;

            if (string.Equals(NumericalEngineName, "GVFEngine"))
            {
                // These two keys exist only when InitializeResultsFields took the GVF branch.
                // Reading them under any other engine would fail the dictionary lookup.
                IField rendatiaInField = ResultsFields["RENDATIAIn"];
                IField rendatiaOutField = ResultsFields["RENDATIAOut"];

                rendatiaIn = (double)rendatiaInField.GetValue(CurrentInRoadsElement.HMId);
                // For example, an inlet value of 101.2 and an outlet value of 101.5 write 101.5.
                rendatiaOut = (double)rendatiaOutField.GetValue(CurrentInRoadsElement.HMId);

                // The higher of the two RENDATIA values is written; when they are equal, the inlet
                // value is used.
                if (rendatiaOut > rendatiaIn)
                {
                    recordset.SetFieldValue("RENDATIA", rendatiaOut);
                }
                else
                {
                    recordset.SetFieldValue("RENDATIA", rendatiaIn);
                }
            }
            else
            {
                // Other engines have a single RENDATIA field, which goes through the time-varying
                // writer like the columns below.
                SetFieldValueOverTime(recordset, "RENDATIA");
            }

            SetFieldValueOverTime(recordset, "Headloss");
            SetFieldValueOverTime(recordset, "EGL");
            SetFieldValueOverTime(recordset, "StormFlow");

            // These sizes were filled in SetData for the current element, so SetData must run
            // before this method.
            SetFieldValue(recordset, "SizedLength", manhole.Length);
            SetFieldValue(recordset, "SizedWidth", manhole.Width);
            // The frequency is written straight to the recordset instead of going through the
            // SetFieldValue helper.
            recordset.SetFieldValue("SizedFrequency", GetCurrentFrequency());
            SetFieldValue(recordset, "UserSpecifiedLoss", 1);
            SetFieldValueOverTime(recordset, "TotalFlow");
        }

        protected override string StatusFieldName
        {
            get { return "Design_DesignStructureElevation"; }
        }
    }
}
