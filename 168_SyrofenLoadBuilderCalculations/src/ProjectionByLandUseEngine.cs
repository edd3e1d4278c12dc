/*
 * Turns land use polygons into node demand. Each service area polygon carries a node ID. Every
 * land use polygon that intersects it adds intersection area × the density for its land use type,
 * scaled to the target flow unit, to that node's total for the type. Land use types are read once
 * from the land use layer and set the order the densities array must follow. Layers, densities and
 * unit system are set before Run, which gathers all node totals first and then passes them to the
 * result between Begin and End.
 */
#region

using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.LoadBuilder.Calculations
{
    /// <summary>
    /// Apportion the demand to the nodes within the network that is overlaid with the land use area.
    /// </summary>
    public class ProjectionByLandUseEngine : LoadBuildDemandEngineMethodBase
    {
        #region Members

        /// <summary>
        /// The engine owns both layers; Dispose disposes them and clears the references.
        /// </summary>
        private IDataLayer m_serviceAreaLayer;
        private IDataLayer m_landUseLayer;
        private string m_nodeField;
        private string m_landUseTypeField;
        /// <summary>
        /// Indexed by a type's position in LandUseTypes(), so it needs one entry per type, in that
        /// order.
        /// </summary>
        private double[] m_densities;
        private string[] m_uniqueTypes;
        private bool m_isSI;
        private UnitConversionManager.UnitIndex m_flowDensityPerAreaUnit;
        private UnitConversionManager.UnitIndex m_flowUnit;

        #endregion


        #region Initialization

        public void InitializeServiceAreaLayer(IDataLayer serviceAreaLayer, string nodeField)
        {
            m_serviceAreaLayer = serviceAreaLayer;
            m_nodeField = nodeField;
        }


        public void InitializeLandUseLayer(IDataLayer landUseLayer, string landUseTypeField)
        {
            m_landUseLayer = landUseLayer;
            m_landUseTypeField = landUseTypeField;
        }

        #endregion


        #region Public Fuctions

        /// <summary>
        /// Computed on the first call and cached, so callers can read it to order the densities
        /// before Run uses the same array.
        /// </summary>
        public string[] LandUseTypes()
        {
            if (m_uniqueTypes == null)
            {
                m_uniqueTypes = GetUniqueTypes(m_landUseLayer, m_landUseTypeField);
            }
            return m_uniqueTypes;
        }


        public void SetDemandDensityPerArea(UnitConversionManager.UnitIndex flowDensityPerAreaUnit,
                                            UnitConversionManager.UnitIndex flowunit, double[] densities)
        {
            m_densities = densities;
            m_flowDensityPerAreaUnit = flowDensityPerAreaUnit;
            m_flowUnit = flowunit;
        }


        public void InitializeUnitSystem(bool isSI)
        {
            m_isSI = isSI;
        }

        #endregion


        #region Override functions

        public override void Dispose()
        {
            if (m_serviceAreaLayer != null)
            {
                m_serviceAreaLayer.Dispose();
                m_serviceAreaLayer = null;
            }

            if (m_landUseLayer != null)
            {
                m_landUseLayer.Dispose();
                m_landUseLayer = null;
            }
        }


        protected override bool Run(LoadBuildDemandResult pResult)
        {
            int nodeID;
            LoadBuildNodeResult nodeElement;

            int serviceAreaCount = m_serviceAreaLayer.FeatureCount;
            CalculationStarted(serviceAreaCount);

            string[] uniqueTypes = LandUseTypes();

            Unit units;
            if (m_isSI)
            {
                units = Unit.SquareMeters;
            }
            else
            {
                units = Unit.SquareFeet;
            }

            // Square meters in one area unit of the layer, chosen by m_isSI: 1 for SI, about
            // 0.0929 for square feet.
            double nintyAcrePerHaInSquareMeter = Unit.SquareMeters.ConvertFrom(1.0, units);
            // Liters per square meter per day in one unit of the configured density.
            double projectionDensityUnit =
                Unit.LitersPerSquareMeterPerDay.ConvertFrom(1.0, Unit.FromIndex(m_flowDensityPerAreaUnit));
            // Combined factor that turns area in layer units × density in its configured unit into
            // the target flow unit. For example, with SI, density in L/m²/day and flow in L/day
            // the factor is 1, so a 500 m² overlap at density 2 adds 1000.
            double reverseSacleFactor = Unit.FromIndex(m_flowUnit).ConvertFrom(1.0, Unit.LitersPerDay) *
                                        (projectionDensityUnit * nintyAcrePerHaInSquareMeter);

            // Keyed by node ID, so several service areas with the same node add into one result.
            IDictionary resultCache = new Hashtable(serviceAreaCount);

            object usageType;
            double nodeUsage;
            if (m_serviceAreaLayer.MoveNext())
            {
                do
                {
                    bool isCanceled = false;
                    CalculationUpdateStep(ref isCanceled);
                    if (isCanceled) return false;

                    nodeID = m_serviceAreaLayer.GetInt32Value(m_nodeField);

                    // Selects the land use polygons that intersect the current service area;
                    // EndFilter below closes the filter before the next service area.
                    m_landUseLayer.BeginFilter(
                        new SpatialFilterContext(m_serviceAreaLayer, SpatialFilterRelationType.Intersects), true);
                    if (m_landUseLayer.MoveNext())
                    {
                        do
                        {
                            // if it is null, we take it as the 0 index for these purposes.
                            usageType = m_landUseLayer.GetObjectValue(m_landUseTypeField);
                            string usageTypeString = usageType as string;
                            if ((usageTypeString == null) && (usageType != null))
                            {
                                // yeah, we don't want to suffer null reference exceptions for this case.
                                usageTypeString = usageType.ToString();
                            }
                            int usageTypeIndex = Array.IndexOf(uniqueTypes, usageTypeString);
                            // Any value not found in the type list falls back to index 0, so its
                            // area is charged at the first type's density.
                            usageTypeIndex = usageTypeIndex == -1 ? 0 : usageTypeIndex;

                            // Only the overlapping area counts, so a land use polygon split across
                            // several service areas is shared among their nodes by area.
                            nodeUsage = m_landUseLayer.GetIntersectionAreaWith(m_serviceAreaLayer) *
                                        (m_densities[usageTypeIndex]*reverseSacleFactor);

                            // this would have been better if there were a unified GetIMultiVariableDomainElementField
                            // and that had valid type checking and operator[].
                            nodeElement = (LoadBuildNodeResult) resultCache[nodeID];
                            if (nodeElement == null)
                            {
                                nodeElement = new LoadBuildNodeResult(nodeID,
                                                                      new LoadBuildDemandResultPair[uniqueTypes.Length],
                                                                      pResult);
                                resultCache[nodeID] = nodeElement;
                            }
                            if (nodeElement.DemandResults[usageTypeIndex] == null)
                            {
                                nodeElement.DemandResults[usageTypeIndex] = new LoadBuildDemandResultPair(nodeUsage,
                                                                                                          usageTypeIndex,
                                                                                                          nodeID, pResult);
                            }
                            else
                            {
                                LoadBuildDemandResultPair dr = nodeElement.DemandResults[usageTypeIndex];
                                dr.LocalDemand += nodeUsage;
                            }
                        } while (m_landUseLayer.MoveNext());
                    }
                    m_landUseLayer.EndFilter();
                } while (m_serviceAreaLayer.MoveNext());
            }

            IDictionaryEnumerator iter = resultCache.GetEnumerator();
            // Begin and the type setup happen only after all service areas are processed, and the
            // result then receives one node result per node ID.
            pResult.Begin();
            pResult.InitializeDemandTypes(uniqueTypes);
            if (iter.MoveNext())
            {
                do
                {
                    pResult.AddNodeResult((LoadBuildNodeResult) iter.Value);
                } while (iter.MoveNext());
            }
            pResult.End();

            CalculationFinished();

            return true; // successful.
        }


        protected override void InitializeEngineImp()
        {
            m_serviceAreaLayer.InitializeDataLater(m_nodeField);
            m_landUseLayer.InitializeDataLater(m_landUseTypeField);
        }

        #endregion
    }
}
