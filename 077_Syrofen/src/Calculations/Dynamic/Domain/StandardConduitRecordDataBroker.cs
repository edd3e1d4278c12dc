/*
 * Supplies conduit result fields from a scenario's dynamic output reader, both at a single time
 * step and as a whole series. Both methods share the same check on the reader and link and the
 * same switch on field name. Only roadway overtopping flow is read from the link results, and only
 * when the domain data set says the conduit has an overtopping weir. The capacity fields return
 * constant 0.0 or NaN values. A closed reader, an invalid link or a missing weir falls through to
 * NaN results.
 */
using Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
    public sealed class StandardConduitRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsLinkValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "StandardConduitResults_CalculatedDesignCapacity":
                        // At a single step, design capacity yields 0.0, while GetValuesOverTime
                        // yields a NaN array for the same field.
                        return 0.0;

                    case "StandardConduitResults_ExcessDesignCapacity":
                    case "StandardConduitResults_ExcessFullCapacity":                    
                    case "StandardConduitResults_FlowDesignCapacityRatio":
                    case "StandardConduitResults_FlowFullCapacityRatio":
                    case "StandardConduitResults_FullCapacity":
                        // The remaining capacity fields all share this NaN result for any valid
                        // link.
                        return double.NaN;

                    case "StandardConduitResults_RoadwayOvertoppingFlow":
                        if (HasOvertoppingWeir(elementID, scenarioID))
                        {
                            // The element id is passed straight to the link lookup with no index
                            // mapping, and the Total section position of the overtopping flow is
                            // read.
                            return outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.OverTopFlow, SectionPositions.Total);
                        }
                        // Without a weir the break leaves the switch and reaches the NaN return
                        // below, so such a conduit reports NaN rather than zero.
                        break;
                    default:
                        // Unknown field names throw even though invalid links only get NaN.
                        throw new System.IndexOutOfRangeException();
                }
            }

            return double.NaN;
        }

        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsLinkValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "StandardConduitResults_CalculatedDesignCapacity":
                        return NaNDoubleArray(scenarioID);

                    case "StandardConduitResults_ExcessDesignCapacity":
                    case "StandardConduitResults_ExcessFullCapacity":                    
                    case "StandardConduitResults_FlowDesignCapacityRatio":
                    case "StandardConduitResults_FlowFullCapacityRatio":
                    case "StandardConduitResults_FullCapacity":
                        return NaNDoubleArray(scenarioID);

                    case "StandardConduitResults_RoadwayOvertoppingFlow":
                        if (HasOvertoppingWeir(elementID, scenarioID))
                        {
                            // Reads the overtopping flow at the Total position across all time
                            // steps in one call.
                            return outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.OverTopFlow, SectionPositions.Total);
                        }
                        break;
                    default:
                        throw new System.IndexOutOfRangeException();
                }
            }

            // Reached when the reader is closed, the link is invalid or no weir exists.
            return NaNDoubleArray(scenarioID);
        }

        public StandardConduitRecordDataBroker(FLDResultDataConnection resultDataConnection)
        : base(resultDataConnection, "StandardConduitResults")
        {
         
        }

        /// <summary>
        /// The weir check is answered from the connection's domain data set through
        /// FLDResultLibrary, not from the output file.
        /// </summary>
        private bool HasOvertoppingWeir(int elementID, int scenarioID)
        {
            return FLDResultLibrary.HasOvertoppingWeir(FLDResultDataConnection.DomainDataSet, elementID, scenarioID);
        }
    }
}
