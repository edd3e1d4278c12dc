#region Using Directives

using System.Collections.Generic;

using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Calculations.Support;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;

using Syrofen.Calculations.HandH;
using Syrofen.Calculations.HandH.Support;
using Syrofen.Calculations.HandH.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HandH.Loading.Support.Common.TimeOfConcentration;
using Syrofen.Calculations.HandH.Calculations.Hydrology;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Calculations.HydrologyHydraulics.Loading.Hydrology.UnitHydrograph
{
    /// <summary>
    /// Abstract class for time of concentration collections
    /// </summary>
    public abstract class TimeAreaCatchmentDataLoaderBase : UnitHydrographCatchmentDataLoaderBase
    {
        public TimeAreaCatchmentDataLoaderBase(int ownerId, int id, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, Syrofen.Calculations.Support.INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache)
        {
        }

        /// <summary>
        /// The area is returned in acres because the working unit is set before the read.
        /// </summary>
        protected double GetUnifiedAreaInAcres()
        {
            IResultNonTimeVariantField unifiedAreaField = DomainDataSet.FieldManager.ResultField(
                "GravityDerivedPolygonResults_UnifiedArea",
                "GravityDerivedEngine",
                "GravityDerivedPolygonResults")
                as IResultNonTimeVariantField;
            ((IUnitizedField)unifiedAreaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;
            return (double)unifiedAreaField.GetValue(ID, EngineInput.ActiveScenario);
        }

        protected override void ReadBaseFlow(UnitHydrographCatchmentAdvancedOptions options)
        {
            //Get "baseflow" from inflow list
            IInflowListHydrograph inflowListHydrograph = new InflowListHydrograph(ID, DomainDataSet);

            // The baseflow hydrograph is only set when the inflow list loads. Otherwise the
            // options keep their existing baseflow.
            if (inflowListHydrograph.Load())
            {
                ITimeSeries ts = inflowListHydrograph.ComputeInflowHydrograph();

                // The time step is taken from the first two points. The series needs at least two
                // entries, and it is assumed to be evenly spaced.
                IHydrograph hydrograph = new Hydrograph(OwnerID, ID, ts[0].Time, ts[1].Time - ts[0].Time, ts[ts.Count - 1].Time);

                double[] timeVals, metricFlowVals;
                ts.ToArray(out timeVals, out metricFlowVals);

                hydrograph.Series.AddRange(timeVals, metricFlowVals);

                options.BaseflowHydrograph = hydrograph;
            }
        }

        protected override void GetAreaDefinitionType(UnitHydrographCatchmentBase catchment)
        {
            // The value is cast straight to the enum, so the stored field must hold a matching
            // value.
            AreaDefinitionTypeEnum areaDefinitionType = Val<AreaDefinitionTypeEnum>("AreaDefinitionType");
            
            catchment.AreaDefinitionType = areaDefinitionType;
        }

        /// <summary>
        /// Loads the time of concentration collection of the subareas.
        /// </summary>
        protected ITimeOfConcentrationCollection CreateSubareaTimeOfConcentrationCollection(ICollectionFieldListManager subareaCollection, IRainfallCurve rainfallCurve)
        {
            SubareaCollectionTcDataLoader collectionTCDataLoader = new SubareaCollectionTcDataLoader(DomainDataSet, EngineInput);
            TimeOfConcentrationCollection timeOfConcentrationCollection = new TimeOfConcentrationCollection();

            // The rainfall curve is passed via "as", so a curve that is not an intensity curve
            // arrives as null.
            collectionTCDataLoader.LoadTimeOfConcentration(timeOfConcentrationCollection, ID, subareaCollection, rainfallCurve as IIntensityRainfallCurve);
            return timeOfConcentrationCollection;
        }

        /// <summary>
        /// Convenience method to get a (valued) field using the unique name in the maintained defintion.
        /// </summary>
        protected T Val<T>(string fieldLabel)
        {
            // Every lookup is scoped to the Hydrologic field group of the Catchment element for
            // this ID. The cast throws if the stored type differs from T.
            return (T)GetDomainElementValue("Catchment", "Hydrologic", fieldLabel, ID);
        }

        protected double DoubleVal(string fieldLabel, UnitConversionManager.UnitIndex unitIndex)
        {
            return GetDomainElementDoubleValue("Catchment", "Hydrologic", fieldLabel, ID, unitIndex);
        }

        /// <param name="options"></param>
        protected override void ReadImperviousData(UnitHydrographCatchmentAdvancedOptions options)
        {
            // do nothing in the base -- as it restricted logic of subclasses.
        }

        protected override void ReadCalculationIncrement(UnitHydrographCatchmentAdvancedOptions options)
        {
            // do nothing in the base -- as it restricted logic of subclasses.
        }

        #region UnitHydrographCatchmentDataLoaderBase overrides

        /// <summary>
        /// Validates the advanced options for the catchment
        /// </summary>
        /// <param name="catchment"></param>
        protected override void ValidateAdvancedOptions(UnitHydrographCatchmentBase catchment)
        {
            // don't validate because these hydrographs do not create infiltration headers.
        }

        /// <summary>
        /// This catchments do not support these options, so we will return null
        /// </summary>
        /// <param name="catchment"></param>
        /// <returns></returns>
        protected override IDataHeader GetInfiltrationHeader(UnitHydrographCatchmentBase catchment)
        {
            // Returning null tells the base loader there is no infiltration header for these
            // catchments.
            return null;
        }

        #endregion

    }
}
