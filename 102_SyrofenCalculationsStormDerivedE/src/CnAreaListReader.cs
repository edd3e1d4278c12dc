/*
 * Computes SCS curve numbers for catchments from a scenario's hydrologic alternative, and the
 * retention S = 1000/CN − 10 from them. A composite CN is produced only for Rational-type runoff
 * with SCS curve number losses. The storm sewer path (Melrevik product) combines subareas sized as
 * shares of the catchment area, and the other path combines an explicit CN-area list. Both paths
 * fall back to a single CN field. Results can be cached per scenario and element until Dispose
 * clears the cache. ComputeCompositeCurveNumber records its scenario while it runs, so the scaled
 * catchment area is read from that scenario rather than the active one.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Support;

using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.Support;
using System.Collections;

namespace Syrofen.Calculations.StormDerivedEngine
{
    public class CnAreaListReader : IDisposable
    {
        #region Constructors

        /// <summary>
        /// The product value decides, through IsStormSewer, which composite CN path
        /// ComputeCompositeCn takes.
        /// </summary>
        public CnAreaListReader(IDomainDataSet domainDataSet, HmiProductBeta product)
        {
            m_domainDataSet = domainDataSet;
            m_product = product;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Only the cache is dropped. CnResultMap creates a new empty one on next access, so the
        /// reader keeps working afterwards with caching starting over.
        /// </summary>
        public void Dispose()
        {
            if (m_cnResultMap != null)
            {
                m_cnResultMap.Clear();
            }

            m_cnResultMap = null;
        }

        /// <summary>
        /// Weighted average of all SCS CN values for the given catchment
        /// </summary>
        /// <param name="elementID"></param>
        /// <returns></returns>
        public double CalculateCn(bool useCache , int scenarioID , int elementID)
        {
            // With caching, each scenario and element pair is computed once, and later calls
            // return the stored value, NaN included. Without caching, every call recomputes. A new
            // Pair finds its entry only if Pair compares its two IDs by value.
            if(useCache)
            {
                Pair pair = new Pair(scenarioID, elementID);

                if(!CnResultMap.ContainsKey(pair))
                {
                    CnResultMap.Add(pair, ComputeCompositeCurveNumber(scenarioID, elementID));
                }

                return CnResultMap[pair];
            }
            
            return ComputeCompositeCurveNumber(scenarioID, elementID);
        }

        /// <summary>
        /// Calculate weighted average of all SCS CN values for the given catchment
        /// </summary>
        /// <param name="elementID"></param>
        /// <returns></returns>
        public double ComputeCompositeCurveNumber(int scenarioID, int elementID)
        {
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            // The scenario's hydrologic alternative supplies every field read during the
            // calculation.
            int hydrologyID = scenario.AlternativeID("Hydrologic");

            // m_scenarioID is set for this call and cleared in finally even if the calculation
            // throws. Direct calls to ComputeCompositeCn or LoadScsCnCollection afterwards use the
            // active scenario.
            m_scenarioID = scenarioID;
            try
            {
                return ComputeCompositeCn(elementID, hydrologyID);
            }
            finally
            {
                m_scenarioID = null;
            }
        }

        /// <summary>
        /// Weighted average of all SCS CN values for the given catchment
        /// </summary>
        /// <param name="elementID"></param>
        /// <returns></returns>
        public double ComputeCompositeCn(int elementID, int hydrologyID)
        {
            IAlternativeManager hydrologyManager = DomainDataSet.AlternativeManager("Hydrologic");
            IField runoffMethodField = hydrologyManager.AlternativeField("RunoffMethodType", (int)DomainElementType.CatchmentElementManager, hydrologyID);
            // A CN is returned only when runoff is Rational or Rational_STSW and losses use SCS
            // curve numbers. Every other combination yields NaN, which ComputeMaximumRetention
            // passes on as NaN.
            if (((RunoffMethodTypeEnum)runoffMethodField.GetValue(elementID) == RunoffMethodTypeEnum.Rational_STSW)
                || ((RunoffMethodTypeEnum)runoffMethodField.GetValue(elementID) == RunoffMethodTypeEnum.Rational))
            {
                IField lossMethodField = hydrologyManager.AlternativeField("LossMethodType", (int)DomainElementType.CatchmentElementManager, hydrologyID);
                if ((LossMethodTypeEnum)lossMethodField.GetValue(elementID) == LossMethodTypeEnum.ScsCurveNumber)
                {
                    if (!( IsStormSewer ))
                    {
                        return ComputePondPackCompositeCn(elementID, hydrologyID, hydrologyManager);
                    }
                    else
                    {
                        return ComputeStormSewerCompositeCn(elementID, hydrologyID, hydrologyManager);
                    }
                }
            }

            return Double.NaN;
        }

        /// <summary>
        /// With Advanced CN input, this path combines the rows of the catchment's CN-area list.
        /// Otherwise it returns the single ScsCnType_CN value.
        /// </summary>
        private double ComputePondPackCompositeCn(int elementID, int hydrologyID, IAlternativeManager hydrologyManager)
        {
            //Determine input method
            IField cnInputTypeField = hydrologyManager.AlternativeField("CNInputType", (int)DomainElementType.CatchmentElementManager, hydrologyID);
            IField cnAreaListField = hydrologyManager.AlternativeField("CnAreaList", (int)DomainElementType.CatchmentElementManager, hydrologyID);
            ICollectionFieldListManager cnAreaListCollection = (ICollectionFieldListManager)cnAreaListField.GetValue(elementID);

            if ((CNInputTypeEnum)cnInputTypeField.GetValue(elementID) == CNInputTypeEnum.Advanced)
            {
                //Initialize our fields
                IUnitizedField areaField = (IUnitizedField)cnAreaListCollection.Field("CnAreaList_Area");
                IUnitizedField cnField = (IUnitizedField)cnAreaListCollection.Field("CnAreaList_CN");
                IUnitizedField percConnField = (IUnitizedField)cnAreaListCollection.Field("CnAreaList_PercentConnectedImperviousArea");
                IUnitizedField percUnconnField = (IUnitizedField)cnAreaListCollection.Field("CnAreaList_PercentUnconnectedImperviousArea");

                //Initialize the stored unit indexes to what they are during calculation
                areaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;
                // Working units fix how rows are read: areas in acres, CN unitless, and impervious
                // shares in percent.
                cnField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
                percConnField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
                percUnconnField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

                //Use the CN area list collection
                IScsCnCollection cnCollection = new ScsCnCollection(elementID);
                for (int i = 0; i < cnAreaListCollection.Count; i++)
                {
                    // AddScsData takes the CN, the area, then the unconnected before the connected
                    // impervious percent.
                    cnCollection.AddScsData(cnField.GetDoubleValue(i), areaField.GetDoubleValue(i), percUnconnField.GetDoubleValue(i), percConnField.GetDoubleValue(i));
                }
                cnCollection.Compute(true);

                // The local named area holds the composite CN, and that is the value returned.
                double area = (double)cnCollection.CompositeCN;
                double totalArea = (double)cnCollection.TotalArea;

                return area;
            }
            else
            {
                IUnitizedField cnField = (IUnitizedField)hydrologyManager.AlternativeField("ScsCnType_CN", (int)DomainElementType.CatchmentElementManager, hydrologyID);
                return cnField.GetDoubleValue(elementID);
            }
        }

        /// <summary>
        /// Subareas are combined only when the runoff method is not SCS CN and the area definition
        /// is Advanced. Otherwise the single ScsCnType_CN value is used.
        /// </summary>
        private double ComputeStormSewerCompositeCn(int elementID, int hydrologyID, IAlternativeManager hydrologyManager)
        {
            IField runoffMethodField = hydrologyManager.AlternativeField("RunoffMethodType", (int)DomainElementType.CatchmentElementManager, hydrologyID);
            IField areaDefinitionField = hydrologyManager.AlternativeField("AreaDefinitionType", (int)DomainElementType.CatchmentElementManager, hydrologyID);

            if ((((RunoffMethodTypeEnum)runoffMethodField.GetValue(elementID) != RunoffMethodTypeEnum.ScsCurveNumber))
                && ((AreaDefinitionTypeEnum)areaDefinitionField.GetValue(elementID) == AreaDefinitionTypeEnum.Advanced))
            {
                IScsCnCollection scsCnCollection = LoadScsCnCollection(elementID, hydrologyID, hydrologyManager);

                scsCnCollection.Compute(false);

                double compositeCn = (double)scsCnCollection.CompositeCN;
                return compositeCn;
            }
            else
            {
                IUnitizedField cnField = (IUnitizedField)hydrologyManager.AlternativeField("ScsCnType_CN", (int)DomainElementType.CatchmentElementManager, hydrologyID);
                return cnField.GetDoubleValue(elementID);
            }
        }

        /// <summary>
        /// Builds an uncomputed SCS collection from the catchment's subareas, each sized from the
        /// catchment area. Callers then run Compute themselves.
        /// </summary>
        public IScsCnCollection LoadScsCnCollection(int elementID, int hydrologyID, IAlternativeManager hydrologyManager)
        {
            IField subareaCollection = hydrologyManager.AlternativeField("SubareaCollection", (int)DomainElementType.CatchmentElementManager, hydrologyID);
            ICollectionFieldListManager subareaCollectionList = (ICollectionFieldListManager)subareaCollection.GetValue(elementID);

            //Get total area
            IUnitizedField areaField = (IUnitizedField)hydrologyManager.AlternativeField("Hydrologic_Area", (int)DomainElementType.CatchmentElementManager, hydrologyID);
            // The area is read in acres. When the use-scaled-area flag is set, the geometry's
            // scaled area from the requested scenario (or the active one if none) replaces it.
            areaField.WorkingUnitIndex = Unit.Acres.UnitIndex;
            double totalArea = areaField.GetDoubleValue(elementID);


            //Get Scaled Area
            IField useScaledAreaField = hydrologyManager.AlternativeField("Hydrologic_UseScaledArea", (int)DomainElementType.CatchmentElementManager, hydrologyID);

            // Falls back to the active scenario when not reached through
            // ComputeCompositeCurveNumber.
            int scenarioID = m_scenarioID ?? hydrologyManager.DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = hydrologyManager.DomainDataSet.ScenarioManager.Element(scenarioID) as Syrofen.Domain.IScenario;
            int geometryAlternativeID = scenario.AlternativeID("HmiDataSetGeometry");

            // The scaled area belongs to the scenario's geometry alternative, not to the
            // hydrologic alternative.
            IUnitizedField scaledAreaField = (IUnitizedField)hydrologyManager.DomainDataSet.FieldManager.AlternativeField("HMIGeometryScaledArea",
                    "HmiDataSetGeometry", "Catchment", geometryAlternativeID);
            scaledAreaField.WorkingUnitIndex = Unit.Acres.UnitIndex;

            if ((bool)useScaledAreaField.GetValue(elementID))
            {
                totalArea = scaledAreaField.GetDoubleValue(elementID);
            }

            //Load to totalArea
            IUnitizedField subareaPercentOfTotalAreaField = (IUnitizedField)subareaCollectionList.Field("SubareaCollection_PercentOfTotalArea");
            // PercentOfTotalArea is read unitless and multiplied by totalArea, while the
            // impervious shares are read in percent.
            subareaPercentOfTotalAreaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            IUnitizedField subareaPercentConnectedImperviousAreaField = (IUnitizedField)subareaCollectionList.Field("SubareaCollection_PercentConnectedImperviousArea");
            subareaPercentConnectedImperviousAreaField.WorkingUnitIndex = Unit.PercentPercent.UnitIndex;
            IUnitizedField subareaPercentUnconnectedImperviousAreaField = (IUnitizedField)subareaCollectionList.Field("SubareaCollection_PercentUnconnectedImperviousArea");
            subareaPercentUnconnectedImperviousAreaField.WorkingUnitIndex = Unit.PercentPercent.UnitIndex;
            IUnitizedField subareaScsCnField = (IUnitizedField)subareaCollectionList.Field("SubareaCollection_ScsCN");
            subareaScsCnField.WorkingUnitIndex = Unit.UnitlessUnit.UnitIndex;

            IScsCnCollection scsCnCollection = new ScsCnCollection(elementID);
            for (int i = 0; i < subareaCollectionList.Count; i++)
            {
                // For example, a value of 0.25 on a 40-acre catchment gives a 10-acre subarea.
                double currentSubareaArea = totalArea * subareaPercentOfTotalAreaField.GetDoubleValue(i);

                scsCnCollection.AddScsData(subareaScsCnField.GetDoubleValue(i), currentSubareaArea, subareaPercentUnconnectedImperviousAreaField.GetDoubleValue(i), subareaPercentConnectedImperviousAreaField.GetDoubleValue(i));
            }

            return scsCnCollection;
        }

        /// <summary>
        /// Array overload, with one row per entry of adoubleCNs. Each other array needs at least as
        /// many entries, or indexing throws. The collection is given ID 0.
        /// </summary>
        public void CalculateCn(double[] adoubleCNs, double[] adoubleAreas, double[] adoublePercentConnecteds, double[] adoublePercentUnconnecteds, out double adoubleCompositeCN, out double adoubleTotalArea)
        {
            IScsCnCollection scsCnCollection = new ScsCnCollection(0);
            for (int i = 0; i < adoubleCNs.Length; i++)
            {
                scsCnCollection.AddScsData(adoubleCNs[i], adoubleAreas[i], adoublePercentUnconnecteds[i], adoublePercentConnecteds[i]);
            }

            // Compute runs before CompositeCN and TotalArea are read out.
            scsCnCollection.Compute(false);

            adoubleCompositeCN = scsCnCollection.CompositeCN;
            adoubleTotalArea = scsCnCollection.TotalArea;
        }

        #endregion

        #region Public & Private Properties

        /// <summary>
        /// retention = 1000 / weightedAverageCN - 10
        /// 
        /// Retention ­ S (in) represents the potential maximum retention of rainfall by the
        ///  watershed upon runoff (after runoff begins) and includes initial abstractions; 
        ///  P and Q are in inches, and S is calculated as 
        ///  
        /// Page 3-6 of TR55
        /// </summary>
        /// <param name="elementID"></param>
        /// <returns></returns>
        public double ComputeMaximumRetention(bool useCache , int scenarioID , int elementID)
        {
            // For example, CN 80 gives 1000/80 − 10 = 2.5, and CN 100 gives 0. A NaN CN returns
            // NaN, while a CN of 0 is not filtered and gives positive infinity.
            double curveNumber = CalculateCn(useCache, scenarioID, elementID);

            if (!Double.IsNaN(curveNumber))
            {
                return (1000.0 / curveNumber) - 10.0;
            }

            return Double.NaN;
        }

        /// <summary>
        /// If using impervious area connected and DCIA method is SCS
        /// then calculate maxRetention based on SCS DCIA Curve Number
        /// </summary>
        /// <param name="scenarioID"></param>
        /// <param name="elementID"></param>
        /// <returns></returns>
        public double ComputeImperviousMaximumRetention(int scenarioID, int elementID)
        {
            // These flags are read as domain element fields of the Hydrologic Catchment, not
            // through the scenario's alternative.
            IField useIaField = DomainDataSet.FieldManager.DomainElementField("UnitHydrographTypeType_UseConnectedImperviousArea", "Hydrologic", "Catchment");
            // Retention is returned only when connected impervious area is used and the directly
            // connected loss method code is 0.
            if ((bool)useIaField.GetValue(elementID))
            {
                IField lossMethodField = DomainDataSet.FieldManager.DomainElementField("DirectlyConnectedLossMethod", "Hydrologic", "Catchment");
                int dcLossMethod = (int)lossMethodField.GetValue(elementID);

                //If uses SCS method
                if (dcLossMethod == 0)
                {
                    IUnitizedField dcCurveNumberField = DomainDataSet.FieldManager.DomainElementField("RunoffCNMethodType_RunoffCN", "Hydrologic", "Catchment") as IUnitizedField;
                    double dcCN = dcCurveNumberField.GetDoubleValue(elementID);
                    // The CN must be a number above zero. For example, 98 gives 1000/98 − 10 ≈
                    // 0.204.
                    if (!double.IsNaN(dcCN) && dcCN > 0)
                    {
                        return (1000.0 / dcCN) - 10.0;
                    }
                }
            }
            // Every case not handled above returns NaN.
            return double.NaN;
        }

        /// <summary>
        /// Created on first access, including the first access after Dispose.
        /// </summary>
        private IDictionary<Pair, double> CnResultMap
        {
            get
            {
                if (m_cnResultMap == null)
                {
                    m_cnResultMap = new Dictionary<Pair, double>();
                }

                return m_cnResultMap;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        /// <summary>
        /// Selects the storm sewer composite path, and is true only for the Melrevik product.
        /// </summary>
        private bool IsStormSewer
        {
            get
            {
                return m_product == HmiProductBeta.Melrevik;
            }
        }

        #endregion Public Properties

        #region fields

        private IDictionary< Pair, double > m_cnResultMap;
        private IDomainDataSet m_domainDataSet;
        private HmiProductBeta m_product;
        /// <summary>
        /// Null outside ComputeCompositeCurveNumber, in which case LoadScsCnCollection uses the
        /// active scenario.
        /// </summary>
        private int? m_scenarioID;

        #endregion fields
    }
}
