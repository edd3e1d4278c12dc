/*
 * Exports manholes from the model as InRoads manhole elements and manhole design records,
 * supplying the manhole-specific overrides of InRoadsNodeExporter. CreateElement registers each
 * new InRoadsManhole in ProjectData.ManholeMap by label. SetData fills rim elevation, shape and
 * size for CurrentId and raises a warning for bolted covers. InitializeResultsFields stores
 * system-flow and structure result fields in ResultsFields. ExportElementSpecificDesignData reads
 * the two grade-line fields back by key, so registration has to happen before export.
 */
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Calculations.GravityDerived;
using Syrofen.Calculations.StormSewer;
using Syrofen.Drawing;
using Syrofen.Drawing.Domain;
using Syrofen.StormSewer.Support.InRoads.Data;

namespace Syrofen.StormSewer.Support.InRoads.Export
{
    public class InRoadsManholeExporter : InRoadsNodeExporter
    {
        public InRoadsManholeExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, bool syncMode)
            : base(proj, processor, dataSet, syncMode)
        {
        }

        /// <summary>
        /// The ManholeElementManager type returned here is also the type given to the bolted
        /// warning in SetData.
        /// </summary>
        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.ManholeElementManager;
        }

        /// <summary>
        /// The manhole is added to ProjectData.ManholeMap under the same label it is named with, so
        /// the name is the map key.
        /// </summary>
        protected override InRoadsElement CreateElement(string label)
        {
            InRoadsManhole manhole = new InRoadsManhole();
            manhole.Name = label;
            ProjectData.ManholeMap.Add(manhole.Name, manhole);
            return manhole;
        }

        protected override void SetData()
        {
            // The base part runs first so its work on the current element is done before the
            // manhole fields below are set.
            base.SetData();

            // The as cast expects an InRoadsManhole; any other element type gives null, and
            // setting RimElevation below then throws.
            InRoadsManhole manhole = CurrentInRoadsElement as InRoadsManhole;
            // When the flag is set, ground elevation wins over the stored rim, e.g. ground 87.1
            // and rim 87.4 give a RimElevation of 87.1.
            bool setRimToGround = (bool)Processor.GetValue("Physical_SetRimToGroundElevation", CurrentId);
            if (setRimToGround)
            {
                manhole.RimElevation = (double)Processor.GetValue("Physical_GroundElevation", CurrentId);
            }
            else
            {
                manhole.RimElevation = (double)Processor.GetValue("Physical_RimElevation", CurrentId);
            }

            //The two shape types are Circular and Box. Box translates to Rectangle.
            int structType = (int)(GravityStructureType)Processor.GetValue("GravityStructureType", CurrentId);
            // Circular sets only Length, to the diameter, and leaves Width as it was; a type other
            // than Circular or Box matches no case and changes nothing.
            switch (structType)
            {
                case (int)GravityStructureType.Circular:
                    manhole.Shape = InRoadsManhole.SHAPE_CIRCLE;
                    manhole.Length = (double)Processor.GetValue("CircularStructureType_Diameter", CurrentId);
                    break;
                case (int)GravityStructureType.Box:
                    manhole.Shape = InRoadsManhole.SHAPE_BOX;
                    manhole.Length = (double)Processor.GetValue("BoxStructureType_Length", CurrentId);
                    manhole.Width = (double)Processor.GetValue("BoxStructureType_Width", CurrentId);
                    break;
            }

            // A bolted manhole is still exported; the flag only adds a warning notification for
            // this element.
            bool bolted = (bool)Processor.GetValue("Physical_IsBolted", CurrentId);
            if (bolted)
            {
                ProjectData.AddNotification((int)DomainElementType.ManholeElementManager, CurrentId, NotificationLevel.Warning, "InRoadsManholeIsBolted", "InRoads");
            }
            // UDX data is set after all the manhole fields above.
            SetUDXData(CurrentInRoadsElement.DomainElementType());
        }
        protected override string GetElementTable()
        {
            return "Manholes";
        }

        /// <summary>
        /// Keys here must match the ones the export reads, RENDATIAIn and RENDATIAOut above all, or
        /// the lookup in ExportElementSpecificDesignData fails. TimeToStructure is registered
        /// without a unit.
        /// </summary>
        protected override void InitializeResultsFields()
        {
            //System capacity
            IDomainElementManager elementManager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.GVFSystemFlowResult);
            ResultsFields.Add("SumCA", elementManager.ResultField(@"GVFSystemFlowResults_SystemCA", "GVFSystemFlowResults"));
            SetResultFieldUnit("SumCA", ProjectData.Units.AreaUnit);
            ResultsFields.Add("TimeToStructure", elementManager.ResultField(@"GVFSystemFlowResults_SystemFlowTime", "GVFSystemFlowResults"));
            ResultsFields.Add("Intensity", elementManager.ResultField(@"GVFSystemFlowResults_SystemIntensity", "GVFSystemFlowResults"));
            SetResultFieldUnit("Intensity", ProjectData.Units.InfiltrationUnit);
            ResultsFields.Add("SumInjStormFlow", elementManager.ResultField(@"GVFSystemFlowResults_SystemFixedFlow", "GVFSystemFlowResults"));
            SetResultFieldUnit("SumInjStormFlow", ProjectData.Units.DischargeUnit);

            //Structure results
            elementManager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.GVFStructureResult);
            ResultsFields.Add("Headloss", elementManager.ResultField(@"GravityStructureResults_Headloss", "GravityStructureResults"));
            SetResultFieldUnit("Headloss", ProjectData.Units.LengthUnit);
            ResultsFields.Add("RENDATIAIn", elementManager.ResultField(@"GVFGravityNodeResults_HydraulicGradeLineIn", "GVFGravityNodeResults"));
            SetResultFieldUnit("RENDATIAIn", ProjectData.Units.LengthUnit);
            ResultsFields.Add("RENDATIAOut", elementManager.ResultField(@"GVFGravityNodeResults_HydraulicGradeLineOut", "GVFGravityNodeResults"));
            SetResultFieldUnit("RENDATIAOut", ProjectData.Units.LengthUnit);
            ResultsFields.Add("EGL", elementManager.ResultField(@"GVFGravityNodeResults_EnergyGradeLineIn", "GVFGravityNodeResults"));
            SetResultFieldUnit("EGL", ProjectData.Units.LengthUnit);

            //Node
            elementManager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.GVFStructureResult);
            // StormFlow and TotalFlow both read TotalFlowOut from the same GVFStructureResult
            // manager used for the structure results.
            ResultsFields.Add("StormFlow", elementManager.ResultField(@"GVFGravityNodeResults_TotalFlowOut", "GVFGravityNodeResults"));
            SetResultFieldUnit("StormFlow", ProjectData.Units.DischargeUnit);
            ResultsFields.Add("TotalFlow", elementManager.ResultField(@"GVFGravityNodeResults_TotalFlowOut", "GVFGravityNodeResults"));
            SetResultFieldUnit("TotalFlow", ProjectData.Units.DischargeUnit);
        }

        /// <summary>
        /// Grade lines come from ResultsFields by the element's HMId, while sizes are read again
        /// from the Processor instead of from the manhole object.
        /// </summary>
        protected override void ExportElementSpecificDesignData(Syrofen.Domain.DaoInterop.DaoRecordset recordset)
        {
            recordset.SetFieldValue("SizedFrequency", GetCurrentFrequency());

            //RENDATIA
            IField RENDATIAInField = ResultsFields["RENDATIAIn"];
            double rendatiaIn = (double)(RENDATIAInField.GetValue(CurrentInRoadsElement.HMId));
            IField RENDATIAOutField = ResultsFields["RENDATIAOut"];
            double rendatiaOut = (double)(RENDATIAOutField.GetValue(CurrentInRoadsElement.HMId));
            // The higher of the inlet and outlet grade lines is written. For example, RENDATIAIn 98.5
            // and RENDATIAOut 99.0 give 99.0.
            if (rendatiaOut > rendatiaIn)
            {
                recordset.SetFieldValue("RENDATIA", rendatiaOut);
            }
            else
            {
                recordset.SetFieldValue("RENDATIA", rendatiaIn);
            }

            // Both sizes start at zero, so a structure type that is neither Circular nor Box
            // writes 0 to SizedLength and SizedWidth.
            double length = 0;
            double width = 0;
            //The two shape types are Circular and Box. Box translates to Rectangle.
            int structType = (int)(GravityStructureType)Processor.GetValue("GravityStructureType", CurrentId);
            switch (structType)
            {
                // A circular manhole writes its diameter to both fields, e.g. diameter 1.2 gives
                // SizedLength 1.2 and SizedWidth 1.2.
                case (int)GravityStructureType.Circular:
                    length = (double)Processor.GetValue("CircularStructureType_Diameter", CurrentId);
                    width = length;
                    break;
                case (int)GravityStructureType.Box:
                    length = (double)Processor.GetValue("BoxStructureType_Length", CurrentId);
                    width = (double)Processor.GetValue("BoxStructureType_Width", CurrentId);
                    break;
            }
            recordset.SetFieldValue("SizedLength", length);
            recordset.SetFieldValue("SizedWidth", width);

            InRoadsManhole manhole = CurrentInRoadsElement as InRoadsManhole;
            // UserSpecifiedLoss is written as 1 or 0, and Headloss is written only when the loss
            // is user-specified.
            if (manhole.UserSpecifiedHeadloss)
            {
                recordset.SetFieldValue("UserSpecifiedLoss", 1);
                recordset.SetFieldValue("Headloss", manhole.HeadlossValue);
            }
            else
            {
                recordset.SetFieldValue("UserSpecifiedLoss", 0);
            }
        }
    }
}
