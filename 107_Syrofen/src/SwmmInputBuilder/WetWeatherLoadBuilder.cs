/*
 * Builds wet-weather inflow loads on top of the base load builder, supplying the inflow list's
 * column names and handling fixed loads itself. Pattern and hydrograph load types are recognised
 * by their enum values and left to the base class, which also gets every type other than fixed.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.SwmmInputBuilder
{
    public class WetWeatherLoadBuilder : LoadBuilderBase
    {
        /// <summary>
        /// The fixed-load column of the current loads list, resolved in InitializeCollectionFields
        /// and read at CurrentIndex.
        /// </summary>
        private IField _FixedLoadField;
  
        public WetWeatherLoadBuilder(IDomainDataSet domainDataSet)
            : base(domainDataSet)
        {
        }

        protected override void InitializeFields()
        {
        }

        /// <summary>
        /// The fixed-load column is looked up on CurrentLoadsList after the base setup has run.
        /// </summary>
        protected override void InitializeCollectionFields()
        {
            base.InitializeCollectionFields();
            _FixedLoadField = CurrentLoadsList.Field("FixedLoadType_FixedLoad");
        }

        /// <summary>
        /// Fixed loads return early, so unlike the sanitary builder the base handling does not also
        /// run for them.
        /// </summary>
        protected override void ApplyLoadForLoadType(int loadType)
        {
            if (loadType == (int)InflowTypeEnum.FixedLoadType)
            {
                double fixedLoad = (double)_FixedLoadField.GetValue(CurrentIndex);
                ApplyFixedLoad(fixedLoad);
                return;
            }

            base.ApplyLoadForLoadType(loadType);
        }

        protected override bool IsPatternType(int loadType)
        {
            return loadType == (int)InflowTypeEnum.InflowPatternType;
        }

        /// <summary>
        /// PatternTypeCount must be exactly 1, so a pattern mixing kinds, such as hourly with
        /// monthly, is rejected; a lone hourly pattern must also pass the SWMM hourly check.
        /// Example: monthly only or daily only passes, hourly only passes when valid.
        /// </summary>
        protected override bool ValidateSwmmPatternForLoadType(CachedPattern patternData)
        {
            var hasPureMonthly = patternData.PatternTypeCount == 1;
            var hasGoodHourly = !patternData.HasHourly || patternData.GetIsValidSWMMHourlyPattern();

            return hasPureMonthly && hasGoodHourly;
        }

        protected override bool IsHydrograph(int loadType)
        {
            return loadType == (int)InflowTypeEnum.HydrographLoadType;
        }

        /// <summary>
        /// Column names handed to the base class for the inflow list's hydrograph index, pattern
        /// base flow, pattern ID and inflow type.
        /// </summary>
        protected override string HydrographIndex
        {
            get { return "HydrographLoadType_HydrographIndex"; }
        }

        protected override string PatternBaseFlow
        {
            get { return "InflowPatternType_BaseInflow"; }
        }

        protected override string PatternID
        {
            get { return "InflowPatternType_InflowPattern"; }
        }

        protected override string LoadType
        {
            get { return "InflowType"; }
        }

        protected override string LoadCollectionName
        {
            get { return "InflowList"; }
        }

        /// <summary>
        /// Column names of the inflow hydrograph rows: index, time and flow.
        /// </summary>
        protected override string Hydrograph_Index
        {
            get { return "InflowHydrographList_HydrographIndex"; }
        }

        protected override string Hydrograph_Time
        {
            get { return "InflowHydrographList_HydrographTime"; }
        }

        protected override string Hydrograph_Flow
        {
            get { return "InflowHydrographList_HydrographFlow"; }
        }
    }
}
