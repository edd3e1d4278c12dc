/*
 * Returns upstream-related conduit results for a scenario; only valid conduits on an open reader
 * get values. Most fields are read from the gravity output, some under translated keys. Upstream
 * drainage area and C coefficient are built from the catchments whose outflow node is the
 * conduit's upstream node. Those catchments are found by searching the Hydrologic_OutflowNode
 * field within the scenario's hydrologic alternative. InitializeFields must have added the
 * catchment fields to m_FieldManager, because the helpers fetch them by name. Each helper disposes
 * its catchment ID collection in a finally block.
 */
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.GVFResultReader;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.Melrevik.Domain
{
	public class StormConduitUpstreamResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
        public StormConduitUpstreamResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection) : base(resultDataConnection, "RatConduitResults")
        {
        }
        
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                // Only valid conduit IDs get results; nodes and other elements return NaN.
                if (outputReader.IsConduitValid(elementID))
                {
                    switch (fieldTypeName)
                    {
                        case "RatConduitResults_UpstreamInletDrainageArea":
                            return GetUpstreamInletArea(outputReader, elementID, scenarioID);
                        case "RatConduitResults_UpstreamInletC":
                            // C coefficient needs the reader to be a GVFOutputReader; the cast
                            // throws InvalidCastException for any other reader type.
                            GVFOutputReader gvfOutputReader = (GVFOutputReader)outputReader;
                            return GetUpstreamInletC(gvfOutputReader, elementID, scenarioID);
                        case "RatConduitResults_UpstreamStructureLabel":
                            {
                                // The structure label is read as an Int32 at the requested time
                                // step and returned as a boxed int, not a double.
                                int nodeLabel = outputReader.GetInt32Result(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);
                                return nodeLabel;
                            }
                        case "RatConduitResults_BranchElementID":
                            // The branch element ID comes from the header's conduit-to-branch map,
                            // not from per-step output.
                            return ((GravityOutputHeaderReader)outputReader.Header).ConduitIdBranchElementIdMap[elementID];

                        case "RatConduitResults_InletTime":
                        case "RatConduitResults_TotalRationalFlowToInlet":
                        case "RatConduitResults_FlowNotCapturedByInlet":
                        case "RatConduitResults_DesignPointRENDATIA":
                        case "RatConduitResults_UpstreamVelocity":
                        case "RatConduitResults_UpstreamVelocityHead":
                        case "RatConduitResults_DownstreamVelocityHead":
                        case "RatConduitResults_MinorLossK":
                        case "RatConduitResults_TotalMinorLoss":
                        case "RatConduitResults_UpstreamStructureEnergyGradeLineIn":
                            // These fields are stored under their own names and are read at time
                            // step 0 whatever timeStep is passed.
                            return outputReader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);
                        case "RatConduitResults_FlowArea":
                            // Flow area and wetted perimeter are stored under GVF conduit keys, so
                            // the requested name is translated before the read.
                            return outputReader.GetDoubleResult(0, ElementResultType.Conduit, elementID, "GVFConduitResults_FlowArea");
                        case "RatConduitResults_WettedPerimeter":
                            return outputReader.GetDoubleResult(0, ElementResultType.Conduit, elementID, "GVFConduitResults_WettedPerimeter");
                        default:
                            return double.NaN;
                    }
                }
                
                return double.NaN;
            }

            return double.NaN;
        }

        protected override void InitializeFields()
		{
			// Base fields are set up first. The four catchment alternative fields are then added
			// under the same names that the helpers pass to GetField and GetFieldValue.
			base.InitializeFields();

            m_FieldManager.Add("Hydrologic_OutflowNode", base.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Hydrologic_OutflowNode", "Hydrologic", "Catchment"));
            m_FieldManager.Add("RationalMethodType_RationalCCoefficient", base.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("RationalMethodType_RationalCCoefficient", "Hydrologic", "Catchment"));
            m_FieldManager.Add("Hydrologic_UseScaledArea", base.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Hydrologic_UseScaledArea", "Hydrologic", "Catchment"));
            // The scaled area field is taken from the HmiDataSetGeometry alternative, not the
            // Hydrologic one.
            m_FieldManager.Add("HMIGeometryScaledArea", base.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMIGeometryScaledArea", "HmiDataSetGeometry", "Catchment"));
		}

        /// <summary>
        /// Sums the area of every catchment that drains to the conduit's upstream node, in acres.
        /// Each catchment uses its scaled area or its hydrologic area, as its UseScaledArea flag
        /// selects. For example, catchments of 1.5 and 2.0 acres give 3.5. No matching catchments
        /// gives NaN rather than 0.
        /// </summary>
        private double GetUpstreamInletArea(GravityOutputReaderBase outputReader, int elementID, int scenarioID)
        {
            int upstreamNodeId = ((GravityOutputHeaderReader)outputReader.Header).GetConduitUpstreamNodeId(elementID);

            int altID = GetAltID(AlternativeType.HydrologicAlternative, scenarioID);
            int existingAltID = GetAltID(AlternativeType.HmiDataSetGeometryAlternative, scenarioID);

            // The active alternative is set on the outflow node field before the search, so
            // catchments are matched on their outflow node in this scenario's hydrologic
            // alternative.
            IField outflowNodeField = GetField("Hydrologic_OutflowNode");
            ((IAlternativeField)outflowNodeField).ActiveAlternativeID = altID;

            IDomainElementManager catchmentElementManager = base.ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            IHmIDDelayedCollection catchmentIDsForUpstreamNode = GetElementIDsForFieldValue(outflowNodeField, upstreamNodeId, catchmentElementManager);

            try
            {
                if (catchmentIDsForUpstreamNode.Count > 0)
                {
                    double drainageArea = 0;

                    for(int i = 0; i < catchmentIDsForUpstreamNode.Count; i++)
                    {
                        int catchID = catchmentIDsForUpstreamNode[i];

                        // The flag is read against the hydrologic alternative and must return a
                        // boxed bool.
                        bool useScaledArea = (bool)GetFieldValue("Hydrologic_UseScaledArea", catchID, altID);

                        double area = 0.0;

                        if (useScaledArea)
                        {
                            IUnitizedField scaledAreaField = (IUnitizedField)catchmentElementManager.DomainElementField("HMIGeometryScaledArea", "HmiDataSetGeometry");
                            // The working unit is set to acres before each read, so every term
                            // added to the sum is in acres.
                            scaledAreaField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Acres;
                            area = scaledAreaField.GetDoubleValue(catchID);
                        }
                        else
                        {
                            IUnitizedField alternativeArea = (IUnitizedField)catchmentElementManager.DomainElementField("Hydrologic_Area", "Hydrologic");
                            alternativeArea.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Acres;
                            area = alternativeArea.GetDoubleValue(catchID);
                        }

                        drainageArea += area;
                    }

                    return drainageArea;
                }
                else
                    return double.NaN;
            }
            finally
            {
                // The ID collection is disposed even when a field read or cast throws part-way
                // through the loop.
                DisposeLibrary.SafeDispose(ref catchmentIDsForUpstreamNode);
            }
        }

        /// <summary>
        /// Returns the area-weighted mean C of the catchments draining to the upstream node, sum(C
        /// × area) / sum(area). For example, C 0.9 on 1 acre and C 0.3 on 3 acres give (0.9 + 0.9)
        /// / 4 = 0.45. Zero total area or no catchments give NaN.
        /// </summary>
        private double GetUpstreamInletC(GVFOutputReader outputReader, int elementID, int scenarioID)
        {
            int upstreamNodeId = ((GVFHeader)outputReader.Header).GetConduitUpstreamNodeId(elementID);

            int altID = GetAltID(AlternativeType.HydrologicAlternative, scenarioID);
            int existingAltID = GetAltID(AlternativeType.HmiDataSetGeometryAlternative, scenarioID);

            IField outflowNodeField = GetField("Hydrologic_OutflowNode");
            ((IAlternativeField)outflowNodeField).ActiveAlternativeID = altID;

            IDomainElementManager catchmentElementManager = base.ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            IHmIDDelayedCollection catchmentIDsForUpstreamNode = GetElementIDsForFieldValue(outflowNodeField, upstreamNodeId, catchmentElementManager);

            try
            {
                if (catchmentIDsForUpstreamNode.Count > 0)
                {
                    if (catchmentIDsForUpstreamNode.Count > 1)
                    {
                        double areaSum = 0;
                        double productSum = 0;

                        for(int i = 0; i < catchmentIDsForUpstreamNode.Count; i++)
                        {
                            int catchID = catchmentIDsForUpstreamNode[i];
                            double singleC = (double)GetFieldValue("RationalMethodType_RationalCCoefficient", catchID, altID);
                            bool useScaledArea = (bool)GetFieldValue("Hydrologic_UseScaledArea", catchID, altID);

                            double area = 0.0;
                            // The scaled area is read against the HmiDataSetGeometry alternative
                            // ID, and the other fields against the hydrologic alternative ID.
                            if (useScaledArea)
                                area = (double)GetFieldValue("HMIGeometryScaledArea", catchID, existingAltID);
                            else
                                area = (double)GetFieldValue("Hydrologic_Area", catchID, altID);

                            areaSum += area;
                            productSum += (singleC * area);
                        }

                        if (areaSum != 0)
                            return productSum / areaSum;
                        else
                            return double.NaN;
                    }
                    else
                    {
                        // With exactly one catchment, its C is returned directly and no area is
                        // read.
                        return (double)GetFieldValue("RationalMethodType_RationalCCoefficient", catchmentIDsForUpstreamNode[0], altID);
                    }
                }
                return double.NaN;
            }
            finally
            {
                DisposeLibrary.SafeDispose(ref catchmentIDsForUpstreamNode);
            }
        }       
	}
}
