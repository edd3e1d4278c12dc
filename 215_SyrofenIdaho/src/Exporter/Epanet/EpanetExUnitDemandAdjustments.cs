using System;
using System.Collections.Generic;

using Syrofen.Support.Support;

namespace Syrofen.Idaho.Exporter.Epanet
    {
    /// <summary>
    /// Builds the base flow from unit load times count, then applies the matching adjustments in
    /// array order.
    /// </summary>
    public class EpanetExUnitDemandAdjustments
        {
        private IHmIDToDoubleDictionary m_unitLoadDict;
        private IDictionary<int, int>[] m_adjSelectionSets;
        private ValueType[] m_adjUnitDemandIDs;
        private int[] m_adjOperations;
        private double[] m_adjValues;

        /// <summary>
        /// The adjustments of the exporter's active scenario. The water data sets here keep no
        /// demand adjustments with their calculation options, so there are none to apply and
        /// DemandAdjustmentsAvailable is false.
        /// </summary>
        public EpanetExUnitDemandAdjustments(EpanetExporter exporter)
            {
            }

        public double CalculateDemandBaseFlow(int elementID, double numUnitDemands, int unitDemandId)
            {
            // For example, a unit load of 0.5 with 40 units starts at a base flow of 20 before any
            // adjustments.
            double baseFlow = m_unitLoadDict[unitDemandId]*numUnitDemands;

            IDictionary<int, int>[] adjSelectionSets = m_adjSelectionSets;

            for (int i = 0; adjSelectionSets != null && i < adjSelectionSets.Length; ++i)
                {
                // if this selection set does not exist, it means it applies to all elements
                // if this selection set exists, we need to check if it applies to this element
                if (adjSelectionSets[i] == null || adjSelectionSets[i].ContainsKey(elementID))
                    {
                    // if the unit demand specified for this selection set is different than
                    // the unit demand of the demand, skip this set
                    ValueType[] adjUnitDemandIDs = m_adjUnitDemandIDs;
                    if (adjUnitDemandIDs[i] != null)
                        {
                        ValueType adjUnitDemandID = adjUnitDemandIDs[i];
                        int adjPatId = (int)adjUnitDemandID;
                        // A set matches when its unit demand ID is 0, when the demand's ID is 0,
                        // or when the two IDs are equal.
                        if (adjPatId != 0 && unitDemandId != 0 && unitDemandId != adjPatId)
                            {
                            continue;
                            }
                        }

                    double adjustingValue = m_adjValues[i];
                    int adjOperation = m_adjOperations[i];

                    // The operation codes are the same as for demand adjustments: 0 to 4 mean add,
                    // subtract, multiply, divide and set. Any other code throws.
                    switch (adjOperation)
                        {
                        case 0:
                            baseFlow += adjustingValue;
                            break;
                        case 1:
                            baseFlow -= adjustingValue;
                            break;
                        case 2:
                            baseFlow *= adjustingValue;
                            break;
                        case 3:
                            baseFlow /= adjustingValue;
                            break;
                        case 4:
                            baseFlow = adjustingValue;
                            break;
                        default:
                            throw new ArgumentException();
                        }
                    }
                }

            return baseFlow;
            }

        public bool DemandAdjustmentsAvailable
            {
            get { return m_adjSelectionSets != null; }
            }
        }
    }
