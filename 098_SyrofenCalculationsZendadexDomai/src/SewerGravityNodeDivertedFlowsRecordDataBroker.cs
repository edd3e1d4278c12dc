/*
 * Serves diverted-flow results for gravity nodes, boundaries and outfall elements at a hydraulic
 * time step translated by the ZendadexResultDataConnection. Gravity nodes read fields directly,
 * except GlobalDivertedFlowIn, which is derived as total minus local diverted flow in. Boundaries
 * read directly. An element that is neither but passes IsBoundaryElementOutfall gets the sum of
 * GetValue over the start nodes of its incoming links. GetValuesOverTime gives a one-value array
 * for non-EPS readers and the NaN array for EPS readers.
 */
namespace Syrofen.Calculations.Zendadex.Domain
{
    using Syrofen.Calculations.StormSewer.Domain;
    using Syrofen.Calculations.StormSewer.OutputReader;
    using Syrofen.Domain;
    using Syrofen.Support.Support;
    using System;
    using Syrofen.Calculations.Zendadex.OutputReader;

    public class SewerGravityNodeDivertedFlowsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public SewerGravityNodeDivertedFlowsRecordDataBroker(IResultDataConnection resultDataConnection) : base(resultDataConnection, "GVFDivertedFlowResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper reader = (IGravityOutputReaderWrapper) base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase base2 = reader.GetOutputReaderFor(scenarioID);
            if (base2.IsOpen())
            {
                // A -1 index means the requested step has no hydraulic counterpart, and every
                // element kind then reports NaN.
                int num = ((ZendadexResultDataConnection) base.StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
                if (num == -1)
                {
                    return double.NaN;
                }
                if (base2.IsGravityNodeValid(elementID))
                {
                    switch (fieldTypeName)
                    {
                        case "GVFDivertedFlowResults_GlobalDivertedFlowIn":
                            // Example: a total diverted flow in of 5.0 and a local one of 2.0 give
                            // a global diverted flow in of 3.0; NaN in either read makes the
                            // result NaN.
                            double num3 = base2.GetDoubleResult(num, ElementResultType.GravityNode, elementID, "GVFDivertedFlowResults_TotalDivertedFlowIn");
                            double num4 = base2.GetDoubleResult(num, ElementResultType.GravityNode, elementID, "GVFDivertedFlowResults_LocalDivertedFlowIn");
                            return (num3 - num4);

                        default:
                            return base2.GetDoubleResult(num, ElementResultType.GravityNode, elementID, fieldTypeName);
                    }
                }
                if (base2.IsBoundaryValid(elementID))
                {
                    return base2.GetDoubleResult(num, ElementResultType.Boundary, elementID, fieldTypeName);
                }
                // Only IDs the reader knows as neither a gravity node nor a boundary reach the
                // outfall check.
                if (this.IsBoundaryElementOutfall(elementID))
                {
                    return this.GetDivertedResultFromOutfallBoundaryElement(elementID, scenarioID, base2, fieldTypeName);
                }
            }
            return double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper reader = (IGravityOutputReaderWrapper) base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase base2 = reader.GetOutputReaderFor(scenarioID);
            // Non-EPS readers get a one-element array from GetValue at step 0; EPS readers get the
            // base class's NaN array.
            if (!(base2 is SewerGravityEPSOutputReader))
            {
                object obj2 = this.GetValue(elementID, scenarioID, fieldTypeName, 0);
                return new double[] { Convert.ToDouble(obj2) };
            }
            return base.NaNDoubleArray(scenarioID);
        }

        private double GetDivertedResultFromOutfallBoundaryElement(int elementID, int scenarioID, IGravityOutputReader outputReader, string fieldName)
        {
            // Collects the outfall's incoming links, skipping the conduit the header names as the
            // node's downstream conduit and any link whose element type ID is 10.
            HmIDCollection values = new HmIDCollection();
            HmIDCollection collection2 = ((IDomainDataSetSearch) base.ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);
            // The HMITopologyStartNodeID field of element manager 0x15 gives each kept link's
            // start node, whose result is summed below.
            IField field = base.ResultDataConnection.DomainDataSet.DomainElementManager(0x15).DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            int nodeDownstreamConduitId = ((GravityOutputHeaderReader) outputReader.Header).GetNodeDownstreamConduitId(elementID);
            int num2 = 0;
            int num3 = 0;
            if (collection2.Count > 0)
            {
                for (int i = 0; i < collection2.Count; i++)
                {
                    num2 = collection2[i];
                    int type = base.ResultDataConnection.DomainDataSet.DomainElementTypeID(num2);
                    if ((num2 != nodeDownstreamConduitId) && (type != 10))
                    {
                        values.Add(num2);
                        num3++;
                    }
                }
            }
            // Each start node's value is read through GetValue at step 0 rather than the caller's
            // step, then summed; with no kept links the sum is 0.0. Example: start nodes giving
            // 1.5 and 2.5 sum to 4.0.
            double num4 = 0.0;
            HmIDCollection.IHmIDCollectionEnumerator enumerator = values.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int current = enumerator.Current;
                int element = (int) field.GetValue(current);
                object objA = this.GetValue(element, scenarioID, fieldName, 0);
                num4 += Convert.ToDouble(objA);
            }
            return num4;
        }

        /// <summary>
        /// True only when the node's element type ID is 5 or 800 and its BoundaryConditionType
        /// field, read through that type's element manager, converts to 4.
        /// </summary>
        private bool IsBoundaryElementOutfall(int nodeID)
        {
            int id = base.ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID);
            if ((id == 5) || (id == 800))
            {
                object obj2 = base.ResultDataConnection.DomainDataSet.DomainElementManager(id).DomainElementField("BoundaryConditionType", "BoundaryCondition").GetValue(nodeID);
                if (Convert.ToInt32(obj2) == 4)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
