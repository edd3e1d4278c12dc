/*
 * Builds sanitary loads by giving the base load builder the sanitary collection's column names and
 * handling a third load type, unit sanitary load. A unit sanitary load multiplies the row's
 * loading-unit count by a unit load read from a data chunk, then goes out as a pattern load when
 * the pattern setup named in the calculation options maps that unit load to a pattern, or as a
 * fixed load when it does not. The unit-load-to-pattern map is built once per builder, on first
 * need. Hourly patterns must pass the SWMM hourly check, while daily or monthly data alone are
 * accepted.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;

namespace Syrofen.SwmmInputBuilder
{
    public class SanitaryLoadBuilder : LoadBuilderBase
    {
        // The node fields the sanitary load adapter reads its loads and inflow hydrographs from
        // (named as 137's schema and the sanitary loads editors (202, 139) name
        // them, with the Count fields the other collections carry).
        public const string LOAD_ARRAY_LABEL = "SanitaryLoads";
        public const string LOAD_COUNT_LABEL = "SanitaryLoadsCount";
        public const string HYDROGRAPH_ARRAY_LABEL = "SanitaryInflowHydrographCurve";
        public const string HYDROGRAPH_COUNT_LABEL = "SanitaryInflowHydrographCurveCount";

        /// <summary>
        /// Per-row columns of the current loads list, resolved in InitializeCollectionFields and
        /// read at CurrentIndex.
        /// </summary>
        private IField _UnitSanitaryLoadIDField;
        private IField _LoadingUnitNumberField;
        /// <summary>
        /// Unit load ID to pattern ID; null until UnitLoadToPattern first builds it, so setup data
        /// is read only when a unit sanitary load is applied.
        /// </summary>
        private Dictionary<int, int> _UnitLoadToPattern;
        private SwmmDataHelper.DataChunk _PatternSetupDataChunk;
        private SwmmDataHelper.DataChunk _UnitLoadsDataChunk;
        
        public SanitaryLoadBuilder(IDomainDataSet domainDataSet) : base(domainDataSet)
        {
        }

        /// <summary>
        /// Prepares two data chunks: unit loads looked up by unit sanitary load ID, and pattern
        /// setup collections looked up by setup ID.
        /// </summary>
        protected override void InitializeFields()
        {
            var dataManager = new SwmmDataHelper.DataManager();

            dataManager.AddEntry("UnitSanitaryLoad_UnitLoad", SupportElementType.UnitSanitaryLoadElementManager,
                        false, DataChunkletType.Individual);

            _UnitLoadsDataChunk = SwmmDataHelper.Instance.GetDataChunk(dataManager);

            var patternDataManager = new SwmmDataHelper.DataManager();

            patternDataManager.AddEntry("PatternSetupCollection",
                SupportElementType.PatternSetupElementManager, false, DataChunkletType.Individual);

            _PatternSetupDataChunk = SwmmDataHelper.Instance.GetDataChunk(patternDataManager);
        }

        /// <summary>
        /// The two unit-load columns are looked up on CurrentLoadsList after the base setup has
        /// run.
        /// </summary>
        protected override void InitializeCollectionFields()
        {
            base.InitializeCollectionFields();

            _UnitSanitaryLoadIDField = CurrentLoadsList.Field("SanitaryUnitLoadType_UnitSanitaryLoadId");
            _LoadingUnitNumberField = CurrentLoadsList.Field("SanitaryUnitLoadType_LoadingUnitNumber");
        }

        /// <summary>
        /// Column names handed to the base class for the sanitary collection's hydrograph index,
        /// pattern base flow, pattern ID and load type.
        /// </summary>
        protected override string HydrographIndex
        {
            get { return "SanitaryHydrographType_HydrographIndex"; }
        }

        protected override string PatternBaseFlow
        {
            get { return "SanitaryPatternLoadType_SanitaryBaseFlow"; }
        }

        protected override string PatternID
        {
            get { return "SanitaryPatternLoadType_PatternID"; }
        }
        
        protected override string LoadType
        {
            get { return "LoadDefinition"; }
        }

        protected override string LoadCollectionName
        {
            get { return "SanitaryLoads"; }
        }

        /// <summary>
        /// With hourly data the SWMM hourly check decides; without it, daily or monthly data is
        /// enough. A daily-only pattern passes, a pattern with no kinds fails.
        /// </summary>
        protected override bool ValidateSwmmPatternForLoadType(CachedPattern patternData)
        {
            return patternData.HasHourly
                       ? patternData.GetIsValidSWMMHourlyPattern()
                       : (patternData.HasDaily || patternData.HasMonthly);
        }

        protected override bool IsHydrograph(int loadType)
        {
            return loadType == (int)SanitaryLoadType.Hydrograph;
        }

        protected override bool IsPatternType(int loadType)
        {
            return loadType == (int)SanitaryLoadType.Pattern;
        }

        /// <summary>
        /// Unit sanitary loads are applied here and the base handling still runs afterwards for
        /// every load type, this one included.
        /// </summary>
        protected override void ApplyLoadForLoadType(int loadType)
        {
            if (loadType == (int)SanitaryLoadType.UnitSanitaryLoad)
            {
                ApplyUnitSanitaryLoad();
            }

            base.ApplyLoadForLoadType(loadType);
        }

        /// <summary>
        /// With an ID, the flow goes out as a pattern load when the setup maps the unit load to a
        /// pattern, otherwise as a fixed load.
        /// </summary>
        private void ApplyUnitSanitaryLoad()
        {
            int? unitSanitaryLoadID = (int?)_UnitSanitaryLoadIDField.GetValue(CurrentIndex);

            //Just exit for Null records. This is for the case where there are some records that are Unit Type Wet 
            if (unitSanitaryLoadID.HasValue)
            {
                double unitSanitaryFlow = ComputeUnitSanitaryFlow(unitSanitaryLoadID.Value);
                int? patternID = GetPatternIDForUnitLoadID(unitSanitaryLoadID.Value);

                if (patternID != null)
                {
                    ApplyPatternLoad(unitSanitaryFlow, patternID.Value);
                }
                else
                {
                    ApplyFixedLoad(unitSanitaryFlow);
                }
            }
        }

        /// <summary>
        /// Zero loading units raises a user notification but does not stop the build; the flow then
        /// comes out as 0. Example: 40 units at a unit load of 0.5 give 20.
        /// </summary>
        private double ComputeUnitSanitaryFlow(int unitSanitaryLoadID)
        {
            var numberLoadingUnits = (double)_LoadingUnitNumberField.GetValue(CurrentIndex);

            if (numberLoadingUnits == 0)
            {
                var validator = SwmmValidatorLibrary.Instance[MessageKeys.WrongNumberOfLoadingUnits];
                validator.ApplyUserNotificationWithoutValidating(
                    new ValidatorArgs("", CurrentElementID, (int)CurrentDomType));
            }

            var unitLoad = (double)_UnitLoadsDataChunk.GetValue("UnitSanitaryLoad_UnitLoad", unitSanitaryLoadID);
            
            return numberLoadingUnits * (double)unitLoad;
        }

        /// <summary>
        /// Returns null when the unit load has no mapped pattern, which sends the caller to a fixed
        /// load.
        /// </summary>
        private int? GetPatternIDForUnitLoadID(int unitLoadID)
        {
            int? patternID = null;

            if (UnitLoadToPattern.ContainsKey(unitLoadID))
            {
                patternID = UnitLoadToPattern[unitLoadID];
            }
            
            return patternID;
        }

        private Dictionary<int, int> UnitLoadToPattern
        {
            get
            {
                if (_UnitLoadToPattern == null)
                {
                    InitializePatternSetupData();
                }
                return _UnitLoadToPattern;
            }
        }

        /// <summary>
        /// Reads the pattern setup ID from the calculation options. Each setup row naming a pattern
        /// adds its unit load ID and pattern ID; rows without a pattern are skipped, and two such
        /// rows with the same unit load make Add throw. Without a setup ID a notification is raised
        /// and the map stays empty, so every unit load becomes a fixed load.
        /// </summary>
        private void InitializePatternSetupData()
        {
            _UnitLoadToPattern = new Dictionary<int, int>();

            int? patternSetupDataID = (int?)SwmmDataHelper.Instance.GetCalcOptionsValue(
                "CivilStormDynamicEngine_PatternSetupID");

            if (patternSetupDataID != null)
            {
                ICollectionFieldListManager 
                    patternsetupList = (ICollectionFieldListManager)
                    _PatternSetupDataChunk.GetValue("PatternSetupCollection", (int)patternSetupDataID);

                IField setupUnitLoad = patternsetupList.Field("PatternSetupCollection_SetupUnitLoad");
                IField setupPattern = patternsetupList.Field("PatternSetupCollection_SetupPattern");

                for (int i = 0; i < patternsetupList.Count; i++)
                {
                    int? patternID = (int?)setupPattern.GetValue(i);
                    if (patternID != null)
                    {
                        int unitLoadID = (int)setupUnitLoad.GetValue(i);
                        _UnitLoadToPattern.Add(unitLoadID, (int)patternID);
                    }
                }
            }
            else //patternSetupDataID null
            {
                var validator = SwmmValidatorLibrary.Instance[MessageKeys.PatternSetupRecordMissing];

                validator.ApplyUserNotificationWithoutValidating(
                    new ValidatorArgs("PatternSetupCollection",
                                    SwmmDataHelper.Instance.CalcOptionID, -1, patternSetupDataID));
            }
        }

        /// <summary>
        /// Column names of the sanitary inflow hydrograph curve rows: index, time and flow.
        /// </summary>
        protected override string Hydrograph_Index
        {
            get { return "SanitaryInflowHydrographCurve_SanitaryHydIndex"; }
        }

        protected override string Hydrograph_Time
        {
            get { return "SanitaryInflowHydrographCurve_SanitaryHydTime"; }
        }

        protected override string Hydrograph_Flow
        {
            get { return "SanitaryInflowHydrographCurve_SanitaryHydFlow"; }
        }
    }
}
