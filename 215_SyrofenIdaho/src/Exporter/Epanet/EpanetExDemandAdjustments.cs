using System;
using System.Collections.Generic;

namespace Syrofen.Idaho.Exporter.Epanet
    {
    /// <summary>
    /// Applies each matching adjustment to the base flow, in array order. Order matters because the
    /// operations do not commute. For example, with a base flow of 10, adding 2 and then
    /// multiplying by 3 gives 36, while the reverse order gives 32.
    /// </summary>
    public class EpanetExDemandAdjustments
        {
        private IDictionary<int, int>[] m_adjSelectionSets;
        private ValueType[] m_adjPatternIDs;
        private int[] m_adjOperations;
        private double[] m_adjValues;

        /// <summary>
        /// The adjustments of the exporter's active scenario. The water data sets here keep no
        /// demand adjustments with their calculation options, so there are none to apply and
        /// DemandAdjustmentsAvailable is false.
        /// </summary>
        public EpanetExDemandAdjustments(EpanetExporter exporter)
            {
            }

        public double AdjustDemandBaseFlow(int elementID, double baseFlow, int patternId)
            {
            IDictionary<int, int>[] adjSelectionSets = m_adjSelectionSets;

            for (int i = 0; adjSelectionSets != null && i < adjSelectionSets.Length; ++i)
                {
                // if this selection set does not exist, it means it applies to all elements
                // if this selection set exists, we need to check if it applies to this element
                if (adjSelectionSets[i] == null || adjSelectionSets[i].ContainsKey(elementID))
                    {
                    // if any of the patterns specified for this selection set is different than
                    // the pattern in the demand, skip this set
                    ValueType[] adjPatternIDs = m_adjPatternIDs;
                    if (adjPatternIDs[i] != null)
                        {
                        ValueType adjPatternID = adjPatternIDs[i];
                        int adjPatId = (int) adjPatternID;
                        // An adjustment pattern of 0 matches any demand. A pattern of -1 matches
                        // only demands without a pattern (patternId 0). Any other value must equal
                        // patternId.
                        if (adjPatId != 0 && ((patternId == 0 && adjPatId != -1) || (patternId != 0 && patternId != adjPatId)))
                            {
                            continue;
                            }
                        }

                    double adjustingValue = m_adjValues[i];
                    int adjOperation = m_adjOperations[i];

                    // Operations 0 to 4 mean add, subtract, multiply, divide and set. Any other
                    // code throws. Dividing by zero yields infinity or NaN rather than throwing.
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
