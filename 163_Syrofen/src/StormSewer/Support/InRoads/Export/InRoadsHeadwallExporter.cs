/*
 * Exports manhole-like headwall structures from the model as InRoads headwall elements and their
 * design records, filling in only the headwall-specific overrides of InRoadsNodeExporter.
 * CreateElement makes a named InRoadsHeadwall and registers it in ProjectData.HeadwallMap. SetData
 * copies rim elevation, shape and size from the Processor for CurrentId. InitializeResultsFields
 * fills ResultsFields with system-flow and structure result fields.
 * ExportElementSpecificDesignData reads two of those fields back by key and writes grade line,
 * sized dimensions and the headloss flag into the recordset, so the fields must be registered
 * before any export reads them.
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
    public class InRoadsHeadwallExporter : InRoadsNodeExporter
    {
        public InRoadsHeadwallExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, bool syncMode)
            : base(proj, processor, dataSet, syncMode)
        {
        }

        /// <summary>
        /// The Headwall type returned here is the same value used for the bolted warning raised in
        /// SetData.
        /// </summary>
        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.Headwall;
        }

        /// <summary>
        /// The new headwall is stored in ProjectData.HeadwallMap under the same label it is named
        /// with, so a later lookup by that name finds the object returned here.
        /// </summary>
        protected override InRoadsElement CreateElement(string label)
        {
            InRoadsHeadwall headwall = new InRoadsHeadwall();
            headwall.Name = label;
            ProjectData.HeadwallMap.Add(headwall.Name, headwall);
            return headwall;
        }

        protected override void SetData()
        {
            // The base part runs first, so whatever it puts on the current element is in place
            // before the headwall fields below are filled.
            base.SetData();

            // The as cast relies on CurrentInRoadsElement being an InRoadsHeadwall; any other type
            // gives null, and the first property set below throws.
            InRoadsHeadwall headwall = CurrentInRoadsElement as InRoadsHeadwall;
            // With the flag set, the ground elevation is used instead of the stored rim, e.g.
            // ground 102.4 and rim 103.0 give a RimElevation of 102.4.
            bool setRimToGround = (bool)Processor.GetValue("Physical_SetRimToGroundElevation", CurrentId);
            if (setRimToGround)
            {
                headwall.RimElevation = (double)Processor.GetValue("Physical_GroundElevation", CurrentId);
            }
            else
            {
                headwall.RimElevation = (double)Processor.GetValue("Physical_RimElevation", CurrentId);
            }

            //The two shape types are Circular and Box. Box translates to Rectangle.
            int structType = (int)(GravityStructureType)Processor.GetValue("GravityStructureType", CurrentId);
            // A structure type other than Circular or Box matches no case and leaves Shape, Length
            // and Width unchanged; for Circular only Length is set, to the diameter, and Width is
            // left as is.
            switch (structType)
            {
                case (int)GravityStructureType.Circular:
                    headwall.Shape = InRoadsHeadwall.SHAPE_CIRCLE;
                    headwall.Length = (double)Processor.GetValue("CircularStructureType_Diameter", CurrentId);
                    break;
                case (int)GravityStructureType.Box:
                    headwall.Shape = InRoadsHeadwall.SHAPE_BOX;
                    headwall.Length = (double)Processor.GetValue("BoxStructureType_Length", CurrentId);
                    headwall.Width = (double)Processor.GetValue("BoxStructureType_Width", CurrentId);
                    break;
            }

            // A bolted headwall is still exported; the flag only adds a warning notification for
            // this element.
            bool bolted = (bool)Processor.GetValue("Physical_IsBolted", CurrentId);
            if (bolted)
            {
                ProjectData.AddNotification((int)DomainElementType.Headwall, CurrentId, NotificationLevel.Warning, "InRoadsHeadwallIsBolted", "InRoads");
            }
            // UDX data is set last, after all the headwall fields above.
            SetUDXData(CurrentInRoadsElement.DomainElementType());
        }
        protected override string GetElementTable()
        {
            return "Headwalls";
        }

        /// <summary>
        /// Each field is stored under the key the export code reads, and
        /// ExportElementSpecificDesignData looks up RENDATIAIn and RENDATIAOut by these keys, so
        /// renaming one here breaks that lookup. TimeToStructure has no SetResultFieldUnit call and
        /// gets no unit here.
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
            // These node fields use the same GVFStructureResult manager as the structure results,
            // and StormFlow and TotalFlow both read TotalFlowOut.
            ResultsFields.Add("StormFlow", elementManager.ResultField(@"GVFGravityNodeResults_TotalFlowOut", "GVFGravityNodeResults"));
            SetResultFieldUnit("StormFlow", ProjectData.Units.DischargeUnit);
            ResultsFields.Add("TotalFlow", elementManager.ResultField(@"GVFGravityNodeResults_TotalFlowOut", "GVFGravityNodeResults"));
            SetResultFieldUnit("TotalFlow", ProjectData.Units.DischargeUnit);
        }

        /// <summary>
        /// Grade line values are read through ResultsFields by the element's HMId; the sizes are
        /// read again from the Processor rather than from the headwall object.
        /// </summary>
        protected override void ExportElementSpecificDesignData(Syrofen.Domain.DaoInterop.DaoRecordset recordset)
        {
            recordset.SetFieldValue("SizedFrequency", GetCurrentFrequency());

            //RENDATIA
            IField RENDATIAInField = ResultsFields["RENDATIAIn"];
            double rendatiaIn = (double)(RENDATIAInField.GetValue(CurrentInRoadsElement.HMId));
            IField RENDATIAOutField = ResultsFields["RENDATIAOut"];
            double rendatiaOut = (double)(RENDATIAOutField.GetValue(CurrentInRoadsElement.HMId));
            // The higher of the inlet and outlet grade lines is written. For example, RENDATIAIn 101.2
            // and RENDATIAOut 100.8 give 101.2. When they are equal, RENDATIAIn is used.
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
                // A circular structure writes its diameter to both fields, e.g. a diameter of 1.5
                // gives SizedLength 1.5 and SizedWidth 1.5.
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

            InRoadsHeadwall headwall = CurrentInRoadsElement as InRoadsHeadwall;
            // UserSpecifiedLoss is written as 1 or 0; Headloss is written only when the loss is
            // user-specified and is not touched otherwise.
            if (headwall.UserSpecifiedHeadloss)
            {
                recordset.SetFieldValue("UserSpecifiedLoss", 1);
                recordset.SetFieldValue("Headloss", headwall.HeadlossValue);
            }
            else
            {
                recordset.SetFieldValue("UserSpecifiedLoss", 0);
            }
        }
    }
}
