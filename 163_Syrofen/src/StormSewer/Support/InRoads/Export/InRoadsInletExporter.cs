/*
 * Exports catch-basin inlets into InRoads inlet elements and inlet design records, supplying the
 * inlet-specific overrides of InRoadsNodeExporter. CreateElement registers each new InRoadsInlet
 * in ProjectData.InletMap by label. SetData copies elevation, vault shape and size and inlet
 * location for CurrentId. For on-grade inlets it also finds a bypass target through
 * GetBypassTarget, which walks the node's outgoing links. InitializeResultsFields registers
 * system, structure and catch-basin result fields under keys that ExportElementSpecificDesignData
 * reads back to write grade line, carry-over, grate size, headloss, area and flow values, while
 * CurrentElementIsValid rejects inlets flagged as free.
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
    public class InRoadsInletExporter : InRoadsNodeExporter
    {
        public InRoadsInletExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, bool syncMode)
            : base(proj, processor, dataSet, syncMode)
        {
        }

        /// <summary>
        /// The link processor is used by GetBypassTarget to read a link's stop node and that node's
        /// label, since those values belong to links rather than to the current node.
        /// </summary>
        private InRoadsElementProcessor m_LinkProcessor;
        private object m_parentExporter;

        protected override DomainElementType GetDomainElementType()
        {
            // Inlets are handled as the CatchBasinElementManager type, the same manager whose
            // catch-basin result fields are registered below.
            return DomainElementType.CatchBasinElementManager;
        }

        /// <summary>
        /// Storing the inlet in ProjectData.InletMap under its label lets it be found by that name
        /// later.
        /// </summary>
        protected override InRoadsElement CreateElement(string label)
        {
            InRoadsInlet inlet = new InRoadsInlet();
            inlet.Name = label;
            ProjectData.InletMap.Add(inlet.Name, inlet);
            return inlet;
        }

        protected override string GetElementTable()
        {
            return "Inlets";
        }

        protected override void SetData()
        {
            base.SetData();

            // The as cast assumes the current element is an InRoadsInlet; any other type gives
            // null and the first property set below throws.
            InRoadsInlet inlet = CurrentInRoadsElement as InRoadsInlet;
            // Inlets keep the chosen value in Elevation; the ground elevation replaces the rim
            // value when the flag is set, e.g. ground 55.2 and rim 55.6 give 55.2.
            bool setRimToGround = (bool)Processor.GetValue("Physical_SetRimToGroundElevation", CurrentId);
            if (setRimToGround)
            {
                inlet.Elevation = (double)Processor.GetValue("Physical_GroundElevation", CurrentId);
            }
            else
            {
                inlet.Elevation = (double)Processor.GetValue("Physical_RimElevation", CurrentId);
            }

            //The two shape types are Circular and Box. Box translates to Rectangle.
            int structType = (int)(GravityStructureType)Processor.GetValue("GravityStructureType", CurrentId);
            // A circular vault gets the diameter in both VaultLength and VaultWidth; a structure
            // type other than Circular or Box matches no case and leaves the vault fields
            // unchanged.
            switch (structType)
            {
                case (int)GravityStructureType.Circular:
                    inlet.VaultShape = InRoadsInlet.VAULT_SHAPE_CIRCLE;
                    inlet.VaultLength = (double)Processor.GetValue("CircularStructureType_Diameter", CurrentId);
                    inlet.VaultWidth = (double)Processor.GetValue("CircularStructureType_Diameter", CurrentId);
                    break;
                case (int)GravityStructureType.Box:
                    inlet.VaultShape = InRoadsInlet.VAULT_SHAPE_BOX;
                    inlet.VaultLength = (double)Processor.GetValue("BoxStructureType_Length", CurrentId);
                    inlet.VaultWidth = (double)Processor.GetValue("BoxStructureType_Width", CurrentId);
                    break;
            }

            int inletLocation = (int)(InletLocation)Processor.GetValue("InletLocation", CurrentId);
            // On-grade inlets also get SecondID from GetBypassTarget, which can be null. Sag
            // inlets are written as Sump with no SecondID set here, and any other location value
            // sets nothing.
            switch (inletLocation)
            {
                case (int)InletLocation.OnGrade:
                    inlet.InletLocation = "On-Grade";
                    inlet.SecondID = GetBypassTarget();
                    break;
                case (int)InletLocation.InSag:
                    inlet.InletLocation = "Sump";
                    break;
            }

            // UDX data is set last, after every inlet field above has been filled.
            SetUDXData(CurrentInRoadsElement.DomainElementType());
        }

        /// <summary>
        /// Fields come from three managers: system flow, structure results and catch-basin results.
        /// Keys must match those read later: RENDATIAIn, RENDATIAOut, CarryOverRational and
        /// CarryOverFixed in ExportElementSpecificDesignData, and TotalFlow, which is the key
        /// passed to SetFieldValueOverTime. TimeToStructure, ActIntercepted and RunoffCoef get no
        /// unit here.
        /// </summary>
        protected override void InitializeResultsFields()
        {
            //System capacity
            IDomainElementManager gvfElementManager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.GVFSystemFlowResult);
            ResultsFields.Add("SumCA", gvfElementManager.ResultField(@"GVFSystemFlowResults_SystemCA", "GVFSystemFlowResults"));
            SetResultFieldUnit("SumCA", ProjectData.Units.AreaUnit);
            ResultsFields.Add("TimeToStructure", gvfElementManager.ResultField(@"GVFSystemFlowResults_SystemFlowTime", "GVFSystemFlowResults"));
            ResultsFields.Add("Intensity", gvfElementManager.ResultField(@"GVFSystemFlowResults_SystemIntensity", "GVFSystemFlowResults"));
            SetResultFieldUnit("Intensity", ProjectData.Units.InfiltrationUnit);
            ResultsFields.Add("SumInjStormFlow", gvfElementManager.ResultField(@"GVFSystemFlowResults_SystemFixedFlow", "GVFSystemFlowResults"));
            SetResultFieldUnit("SumInjStormFlow", ProjectData.Units.DischargeUnit);

            IDomainElementManager elementManager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.GVFStructureResult);
            ResultsFields.Add("Headloss", elementManager.ResultField(@"GravityStructureResults_Headloss", "GravityStructureResults"));
            SetResultFieldUnit("Headloss", ProjectData.Units.LengthUnit);
            ResultsFields.Add("RENDATIAIn", elementManager.ResultField(@"GVFGravityNodeResults_HydraulicGradeLineIn", "GVFGravityNodeResults"));
            SetResultFieldUnit("RENDATIAIn", ProjectData.Units.LengthUnit);
            ResultsFields.Add("RENDATIAOut", elementManager.ResultField(@"GVFGravityNodeResults_HydraulicGradeLineOut", "GVFGravityNodeResults"));
            SetResultFieldUnit("RENDATIAOut", ProjectData.Units.LengthUnit);
            ResultsFields.Add("EGL", elementManager.ResultField(@"GVFGravityNodeResults_EnergyGradeLineIn", "GVFGravityNodeResults"));
            SetResultFieldUnit("EGL", ProjectData.Units.LengthUnit);

            //Catch basin node
            IDomainElementManager cbElementManager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager);
            ResultsFields.Add("TotalFlow", cbElementManager.ResultField(@"GVFGravityNodeResults_TotalFlowOut", "GVFGravityNodeResults"));
            SetResultFieldUnit("TotalFlow", ProjectData.Units.DischargeUnit);

            //Inlet specific
            ResultsFields.Add("GutterDepth", cbElementManager.ResultField(@"GVFCatchBasinResults_GutterDepth", "GVFCatchBasinResults"));
            SetResultFieldUnit("GutterDepth", ProjectData.Units.LengthUnit);
            ResultsFields.Add("Spread", cbElementManager.ResultField(@"GVFCatchBasinResults_GutterSpread", "GVFCatchBasinResults"));
            SetResultFieldUnit("Spread", ProjectData.Units.LengthUnit);
            ResultsFields.Add("ActIntercepted", cbElementManager.ResultField(@"GVFCatchBasinResults_CaptureEfficiency", "GVFCatchBasinResults"));
            // BypassTo is added through AddResultField, which takes the manager, key, field, table
            // and unit in one call.
            AddResultField(cbElementManager, "BypassTo", @"GVFBypassedFlowResults_BypassedTotalFlow", "GVFBypassedFlowResults", ProjectData.Units.DischargeUnit);
            ResultsFields.Add("DrainageArea", cbElementManager.ResultField(@"GravityDerivedInletResults_InletDrainageArea", "GravityDerivedInletResults"));
            SetResultFieldUnit("DrainageArea", ProjectData.Units.AreaUnit);
            ResultsFields.Add("RunoffCoef", cbElementManager.ResultField(@"GravityDerivedInletResults_InletC", "GravityDerivedInletResults"));
            ResultsFields.Add("CarryOverRational", cbElementManager.ResultField(@"GVFCarryoverFlowResults_CarryoverRationalFlow", "GVFCarryoverFlowResults"));
            SetResultFieldUnit("CarryOverRational", ProjectData.Units.DischargeUnit);
            ResultsFields.Add("CarryOverFixed", cbElementManager.ResultField(@"GVFCarryoverFlowResults_CarryoverFixedFlow", "GVFCarryoverFlowResults"));
            SetResultFieldUnit("CarryOverFixed", ProjectData.Units.DischargeUnit);
            ResultsFields.Add("Capacity", cbElementManager.ResultField(@"GVFCatchBasinResults_CapturedFlow", "GVFCatchBasinResults"));
            SetResultFieldUnit("Capacity", ProjectData.Units.DischargeUnit);

            // AreaRunoff is read from the structure-result manager as the node's TotalFlowIn, not
            // from a catch-basin field.
            ResultsFields.Add("AreaRunoff", elementManager.ResultField(@"GVFGravityNodeResults_TotalFlowIn", "GVFGravityNodeResults"));
            SetResultFieldUnit("AreaRunoff", ProjectData.Units.DischargeUnit);
        }

        /// <summary>
        /// The same current frequency is written to both Frequency and SizedFrequency.
        /// </summary>
        protected override void ExportElementSpecificDesignData(Syrofen.Domain.DaoInterop.DaoRecordset recordset)
        {
            recordset.SetFieldValue("Frequency", GetCurrentFrequency());
            recordset.SetFieldValue("SizedFrequency", GetCurrentFrequency());

            //RENDATIA
            IField RENDATIAInField = ResultsFields["RENDATIAIn"];
            double rendatiaIn = (double)(RENDATIAInField.GetValue(CurrentInRoadsElement.HMId));
            IField RENDATIAOutField = ResultsFields["RENDATIAOut"];
            double rendatiaOut = (double)(RENDATIAOutField.GetValue(CurrentInRoadsElement.HMId));
            // The higher of the two grade lines is written, as in the other exporters. A tie takes
            // RENDATIAIn.
            if (rendatiaOut > rendatiaIn)
            {
                recordset.SetFieldValue("RENDATIA", rendatiaOut);
            }
            else
            {
                recordset.SetFieldValue("RENDATIA", rendatiaIn);
            }

            // BypassFrom is the sum of the two carry-over flows, e.g. fixed 0.3 and rational 1.2
            // give 1.5.
            IField carryOverRationalField = ResultsFields["CarryOverRational"];
            IField carryOverFixedField = ResultsFields["CarryOverFixed"];
            double carryOverRational = (double)(carryOverRationalField.GetValue(CurrentInRoadsElement.HMId));
            double carryOverFixed = (double)(carryOverFixedField.GetValue(CurrentInRoadsElement.HMId));
            recordset.SetFieldValue("BypassFrom", carryOverFixed + carryOverRational);

            InRoadsInlet inlet = CurrentInRoadsElement as InRoadsInlet;
            // Grate sizes come from the inlet object's Length and Width, not from the vault sizes
            // set in SetData.
            recordset.SetFieldValue("SizedGrateLength", inlet.Length);
            recordset.SetFieldValue("SizedGrateWidth", inlet.Width);

            // UserSpecifiedLoss is written as 1 or 0, and Headloss only in the user-specified
            // case.
            if (inlet.UserSpecifiedHeadloss)
            {
                recordset.SetFieldValue("UserSpecifiedLoss", 1);
                recordset.SetFieldValue("Headloss", inlet.HeadlossValue);
            }
            else
            {
                recordset.SetFieldValue("UserSpecifiedLoss", 0);
            }

            // The associated area and the TotalFlow values over time are written last, after all
            // single-value fields.
            FindAssociatedArea(recordset);
            SetFieldValueOverTime(recordset, "TotalFlow");
        }

        /// <summary>
        ///This test is used to ignore free inlets, which are defined as inlets with no outcomming links,
        ///in this case we get an invalid bypass target so we can just ignore them
        /// </summary>
        /// <returns>boolean if valid</returns>
        protected override bool CurrentElementIsValid()
        {
            // The cast assumes the current element is an InRoadsInlet; a null from the cast would
            // throw when IsFreeEnt is read.
            return !(CurrentInRoadsElement as InRoadsInlet).IsFreeEnt;
        }

        /// <summary>
        /// Finds the label of the node at the far end of the current node's first outgoing base
        /// link, searched in the current GVF alternative. It returns null when there is no such
        /// link, when that link's ID is -1, or when the stop node is an Outlet. For example, a link
        /// ending at node MH-2 gives "MH-2", and a link ending at an outlet gives null.
        /// </summary>
        private string GetBypassTarget()
        {
            int currentAlternativeID = Processor.GetAlternativeId(AlternativeType.GVF);
            // The data set must also implement IDomainDataSetSearch; otherwise this cast yields
            // null and the search call below throws.
            IDomainDataSetSearch searchableData = DataSet as IDomainDataSetSearch;
            HmIDCollection idList = new HmIDCollection();
            // The type filter limits the search to links of the BaseLinkElementManager type.
            idList.Add((int)DomainElementType.BaseLinkElementManager);
            HmIDCollection associatedIdList = searchableData.GetOutcomingLinkIDsFromNode(CurrentId, currentAlternativeID, idList);
            //No outcomming links... this is a special case that causes the bypass target to be empty
            for (int i = 0; i < associatedIdList.Count; i++)
            {
                // Only the first link whose type is BaseLinkElementManager is used; the method
                // returns inside that branch, so later links are never examined.
                int linkID = associatedIdList[i];
                if (DataSet.DomainElementTypeID(linkID) == (int)DomainElementType.BaseLinkElementManager)
                {
                    if (linkID != -1)
                    {
                        int stopNodeID = (int)m_LinkProcessor.GetValue("HMITopologyStopNodeID", linkID);
                        string bypassTarget = null;
                        // An Outlet stop node leaves bypassTarget null, so an on-grade inlet
                        // draining straight to an outlet gets no bypass target.
                        if (DataSet.DomainElementTypeID(stopNodeID) != (int)DomainElementType.Outlet)
                        {
                            bypassTarget = m_LinkProcessor.GetLabel(stopNodeID);
                        }
                        return bypassTarget;
                    }
                    return null;
                }
            }

            // Reached when the list is empty or holds no BaseLinkElementManager link.
            return null;
        }
    }
}
