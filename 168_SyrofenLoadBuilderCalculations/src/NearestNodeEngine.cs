/*
 * Assigns each billing meter's usage to one demand node. The node is found either by a
 * nearest-node spatial search or by reading the node ID cached on the meter in the HMINNode field.
 * Layers and field names are set through the Initialize methods before Run. Run walks the meters
 * once, sums usage per node and usage type in a hashtable, then hands the node results to the
 * result object between Begin and End. When the spatial search was used, the node found for each
 * meter is written back to the cache field, so a later run with updateMeters set can skip the
 * search.
 */
#region

using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.LoadBuilder.Calculations
{
    /// <summary>
    /// Assigns the demand of each billing meter to the nearest demand node.
    /// </summary>
    public sealed class NearestNodeEngine : LoadBuildDemandEngineMethodBase
    {
        #region Members

        /// <summary>
        /// The engine owns both layers: Dispose disposes them and clears the references.
        /// </summary>
        private IDataLayer m_demandNodeLayer;
        private IDataLayer m_billingMeterLayer;
        private string m_usageTypeField;
        private string m_usageField;
        private string m_nodeIDField;
        private string m_meterIDField;
        private bool m_updateMeters;
        /// <summary>
        /// Optional filter; a meter for which it returns false is skipped entirely in Run.
        /// </summary>
        private DataLayerDelegate m_delegateBillingMeterLayerValidation;

        #endregion


        #region Public Functions

        public void InitializeDemandNodeLayer(IDataLayer demandNodeLayer, string nodeIDField)
        {
            m_demandNodeLayer = demandNodeLayer;
            m_nodeIDField = nodeIDField;
        }


        public void InitializeBillingMeterLayer(IDataLayer billingMeterLayer, string meterIDField, string usageTypeField,
                                                string usageField, UnitConversionManager.UnitIndex unit,
                                                bool updateMeters)
        {
            m_billingMeterLayer = billingMeterLayer;
            m_meterIDField = meterIDField;
            m_usageTypeField = usageTypeField;
            // An empty field name is stored as null, meaning no usage field: Run then places every
            // valid meter with a usage of 0.0 instead of skipping meters with non-positive usage.
            m_usageField = string.IsNullOrEmpty(usageField) ? null : usageField;
            m_updateMeters = updateMeters;
        }


        public void InitializeBillingMeterLayerValidation(DataLayerDelegate billingMeterLayerValidation)
        {
            m_delegateBillingMeterLayerValidation = billingMeterLayerValidation;
        }

        #endregion


        #region override functions

        /// <summary>
        /// Setting each layer to null after disposing keeps a second call from disposing it again.
        /// </summary>
        public sealed override void Dispose()
        {
            if (m_demandNodeLayer != null)
            {
                m_demandNodeLayer.Dispose();
                m_demandNodeLayer = null;
            }

            if (m_billingMeterLayer != null)
            {
                m_billingMeterLayer.Dispose();
                m_billingMeterLayer = null;
            }
        }


        protected sealed override bool Run(LoadBuildDemandResult pResult)
        {
            int nodeID;
            LoadBuildNodeResult nodeElement;

            int billingMeterCount = m_billingMeterLayer.FeatureCount;
            CalculationStarted(billingMeterCount);

            string[] uniqueTypes = GetUniqueTypes(m_billingMeterLayer, m_usageTypeField);
            // The cached node IDs are read only when requested and the HMINNode field already
            // exists; otherwise the nearest-node search runs and its results are saved at the end.
            bool updateMeters = m_updateMeters &&
                                m_billingMeterLayer.FieldExists(
                                    m_NearestNodeCacheFieldName);

            pResult.Begin();

            pResult.InitializeDemandTypes(uniqueTypes);

            // Keyed by node ID. The Hashtable indexer returns null for an absent key, which is how
            // a first-seen node is detected below.
            IDictionary resultCache = new Hashtable(m_demandNodeLayer.FeatureCount);

            // One entry per meter that passes validation, in visiting order, holding the node
            // found or 0.
            HmIDCollection potentialMeterNodes = new HmIDCollection(billingMeterCount);

            while (m_billingMeterLayer.MoveNext())
            {
                bool isCanceled = false;
                CalculationUpdateStep(ref isCanceled);
                if (isCanceled)
                {
                    return false;
                }

                IDataLayer billingMeterLayer = m_billingMeterLayer;
                DataLayerDelegate isValidMeter = m_delegateBillingMeterLayerValidation;
                if ((isValidMeter != null) && !isValidMeter(billingMeterLayer))
                {
                    continue;
                }

                // Reset per meter so a meter without a match records node 0 rather than the
                // previous meter's node.
                nodeID = 0;

                object meterID = (m_meterIDField != null) ? m_billingMeterLayer.GetObjectValue(m_meterIDField) : null;
                double usage = (m_usageField != null) ? m_billingMeterLayer.GetDoubleValue(m_usageField) : 0.0;
                // With a usage field, meters whose usage is zero or negative get no node; without
                // one, every meter is placed.
                if ((m_usageField == null) || usage > 0.0)
                {
                    if (updateMeters == false)
                    {
                        // Only the first node the filter returns is used; a node whose ID can't be
                        // read as an integer counts as no match (0).
                        m_demandNodeLayer.BeginFilter(new SpatialFilterContext(m_billingMeterLayer,
                                                                               SpatialFilterRelationType.Nearest),
                                                      true);
                        try
                        {
                            // don't care how many node are inside if multiple are selected.
                            if (m_demandNodeLayer.MoveNext())
                            {
                                try
                                {
                                    nodeID = m_demandNodeLayer.GetInt32Value(m_nodeIDField);
                                }
                                catch (Exception)
                                {
                                    nodeID = 0;
                                }
                            }
                        }
                        finally
                        {
                            m_demandNodeLayer.EndFilter();
                        }
                    }
                    else
                    {
                        nodeID = m_billingMeterLayer.GetInt32Value(m_NearestNodeCacheFieldName);
                    }
                }
                // Node 0 is added as well, so the list holds one value for every validated meter.
                potentialMeterNodes.Add(nodeID);

                if (meterID != null)
                {
                    // Meters without a node are mapped to 0, so they still appear in the map.
                    pResult.MeterIDToNodeIDMap[meterID] = nodeID;
                }

                if (nodeID != 0)
                {
                    int usageTypeIndex = 0;
                    // With a single usage type the type field is not read and all demand goes to
                    // slot 0; otherwise the slot is the position of the meter's type in
                    // uniqueTypes.
                    if (uniqueTypes.Length > 1)
                    {
                        usageTypeIndex = Array.IndexOf(uniqueTypes, m_billingMeterLayer.GetObjectValue(m_usageTypeField));
                    }

                    // Each node gets one result with a slot per usage type, and later meters on
                    // the same node and type add to that slot. For example, meters of 3 and 5 of
                    // the same type on node 12 leave 8 in that slot.
                    nodeElement = (LoadBuildNodeResult) resultCache[nodeID];
                    if (nodeElement == null)
                    {
                        nodeElement = new LoadBuildNodeResult(nodeID, new LoadBuildDemandResultPair[uniqueTypes.Length],
                                                              pResult);
                        resultCache[nodeID] = nodeElement;
                    }
                    if (nodeElement.DemandResults[usageTypeIndex] == null)
                    {
                        nodeElement.DemandResults[usageTypeIndex] = new LoadBuildDemandResultPair(usage, usageTypeIndex,
                                                                                                  nodeID, pResult);
                    }
                    else
                    {
                        LoadBuildDemandResultPair dr = nodeElement.DemandResults[usageTypeIndex];
                        dr.LocalDemand += usage;
                    }
                }
            }

            // Node results are added only after every meter has been summed, one per node, in
            // hashtable order.
            IDictionaryEnumerator iter = resultCache.GetEnumerator();
            if (iter.MoveNext())
            {
                do
                {
                    pResult.AddNodeResult((LoadBuildNodeResult) iter.Value);
                } while (iter.MoveNext());
            }

            pResult.End();

            // Only a search-based run writes the cache; a run that read the cache leaves the field
            // unchanged.
            if (updateMeters == false)
            {
                SaveMeterWithNode(potentialMeterNodes);
            }

            CalculationFinished();

            return true;
        }


        protected sealed override void InitializeEngineImp()
        {
            m_billingMeterLayer.InitializeDataLater(m_meterIDField);
            m_demandNodeLayer.InitializeDataLater(m_nodeIDField);
        }

        #endregion


        #region Private Function

        private void SaveMeterWithNode(HmIDCollection ids)
        {
            // Layers that don't implement IEditDataLayer get no cache.
            IEditDataLayer iEditDataLayer = m_billingMeterLayer as IEditDataLayer;
            if (iEditDataLayer != null)
            {
                try
                {
                    if (!m_billingMeterLayer.FieldExists(m_NearestNodeCacheFieldName))
                    {
                        iEditDataLayer.CreateField(m_NearestNodeCacheFieldName, FieldDataType.Integer);
                    }

                    iEditDataLayer.BeginUpdate();
                    try
                    {
                        // Values are written by position: each step advances the meter cursor and
                        // stores ids[i] on the record it lands on.
                        for (int i = 0; i < ids.Count; i++)
                        {
                            m_billingMeterLayer.MoveNext();
                            iEditDataLayer.SetInt32Value(m_NearestNodeCacheFieldName, ids[i]);
                        }
                    }
                    finally
                    {
                        iEditDataLayer.EndUpdate();
                    }
                }
                catch (Exception)
                {
                    // the layer does not support attaching a field.
                }
            }
        }


        /// <summary>
        /// Integer field on the meter layer that holds each meter's nearest node ID between runs.
        /// </summary>
        private static string m_NearestNodeCacheFieldName = "HMINNode";

        private bool MeterIsValid(IDataLayer billingMeterLayer)
        {
            DataLayerDelegate isValidMeter = m_delegateBillingMeterLayerValidation;
            return (((isValidMeter == null) || isValidMeter(billingMeterLayer)));
        }

        #endregion
    }
}
