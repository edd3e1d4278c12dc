/*
 * Carries the calculation options of the old dynamic engine over to the composite product engine
 * during a schema update. RunPreUpdate renames three option field types and the engine type itself
 * to IxsalioProductEngine, builds the SWMM field map, and caches each options element's old engine
 * type and two hydrologic time steps. It then lets the map run and purge its old fields, and drops
 * the SWMM hydrologic increment field type. RunPostUpdate uses the caches to pick each element's
 * active sub-engine and its time step, rescales durations, and points the product engine at the
 * generic composite class. RunPreUpdate must run first on the same instance.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.GarvivikToIxsalio
{
    public class GarvivikEngineUpdater : SchemaUpdaterBase
    {
        //SWMM
        private SwmmCalcOptionMap _SwmmOptionsMap;
        /// <summary>
        /// Builds a new map whose source and target manager are both IxsalioProductEngine, the name
        /// the engine type carries once RunPreUpdate has renamed it; each AddFieldMap call
        /// registers one option field by name.
        /// </summary>
        private void InitializeSwmmCalcOptionsMap(IDomainDataSet dataSet)
        {
            _SwmmOptionsMap = new SwmmCalcOptionMap("IxsalioProductEngine", "IxsalioProductEngine", DataSetType);

            //General Tab
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_AllowPondingAtJunctions");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_AntecedantDryPeriod");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_UseVariableTimeStep");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_TimeStepMultiplier");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_ConduitLengthTimeStep");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_MinSurfaceArea");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_DryStep");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_RoutingTimeStep");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_SwmmOutputIncrement");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_AnalysisEndTime");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_AnalysisEndDate");

            //File Usage Tab
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_ReportStartDate");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_ReportStartTime");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_NodesOutputSelectionSet");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_UseHotStartFile");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_HotStartFileToUse");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_SaveHotStartFile");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_HotStartFileToSave");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_SaveOutflowFile");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_OutflowFileToSave");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_InflowFileToUse");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_UseInflowFile");
            _SwmmOptionsMap.AddFieldMap("RainfallFile");
            _SwmmOptionsMap.AddFieldMap("RdiiFile");
            _SwmmOptionsMap.AddFieldMap("RunoffFile");

            //Requested Output Tab
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_LinksOutputSelectionSet");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_CatchmentsOutputSelectionSet");

            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_SwmmControlSetID");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_ApplySWMMControlSet");

            //Advanced Tab
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_StartSweepingOn");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_EndSweepingOn");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_SkipSteadyStatePeriods");
            _SwmmOptionsMap.AddFieldMap("SwmmCalcOptionsType_MinimumConduitSlope");

            //Additional fields to port swmm values.
            _SwmmOptionsMap.AddFieldMap("SwmmRoutingMethod");
            _SwmmOptionsMap.AddFieldMap("IntegrationMethod");
            _SwmmOptionsMap.AddFieldMap("InertialTerms");
            _SwmmOptionsMap.AddFieldMap("DurationType");
            _SwmmOptionsMap.AddFieldMap("RainfallFileMode");
            _SwmmOptionsMap.AddFieldMap("RdiiFileMode");
            _SwmmOptionsMap.AddFieldMap("RunoffFileMode");
            _SwmmOptionsMap.AddFieldMap("LinksResultsType");
            _SwmmOptionsMap.AddFieldMap("CatchmentsResultsType");
            _SwmmOptionsMap.AddFieldMap("NodesResultsType");

            _SwmmOptionsMap.AddFieldMap("SwmmPatternMode");
            _SwmmOptionsMap.AddFieldMap("SwmmDefineSuperCriticalFlow");
        }
        /// <summary>
        /// Per options element id, the EngineType value read before CacheOldEngineTypes clears it
        /// to 0; RunPostUpdate switches on it.
        /// </summary>
        Dictionary<int, int> _CalcOptionsIDToEngineTypeMap = new Dictionary<int, int>();
        /// <summary>
        /// Per options element id, the CivilStormDynamicEngine_HydrologicCalcTimeStep value,
        /// restored into the SWMM hydrologic increment when the element used the floodwave options
        /// type.
        /// </summary>
        Dictionary<int, double> _CSDHydIncrement = new Dictionary<int, double>();
        /// <summary>
        /// Per options element id, the SWMM hydrologic increment read before RunPreUpdate deletes
        /// that field type; restored when the element used the SWMM options type.
        /// </summary>
        Dictionary<int, double> _SwmmHydIncrement = new Dictionary<int, double>();
        /// <summary>
        /// Records three values for every options element of the product engine. The (int) and
        /// (double) unboxing casts throw if a value is null or stored as another type.
        /// Dictionary.Add throws if this runs twice on one instance, because the ids would repeat.
        /// </summary>
        private void CacheOldEngineTypes(IDomainDataSet dataSet)
        {
            HmIDCollection elementIDs = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").ElementIDs();
            ICalculationOptionsManager productEngineManager = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            IField engineTypeField = productEngineManager.CalculationOptionsField("EngineType");
            IField hydIncrementField = productEngineManager.CalculationOptionsField("CivilStormDynamicEngine_HydrologicCalcTimeStep");
            IField swmmHydIncrementField = productEngineManager.CalculationOptionsField("SwmmCalcOptionsType_SwmmHydrologicIncrement");
            
            foreach (int elementID in elementIDs)
            {
                _CalcOptionsIDToEngineTypeMap.Add(elementID, (int)engineTypeField.GetValue(elementID));
                double csdIncrement = (double)hydIncrementField.GetValue(elementID);
                double swmmIncrement = (double)swmmHydIncrementField.GetValue(elementID);
                _SwmmHydIncrement.Add(elementID, swmmIncrement);
                _CSDHydIncrement.Add(elementID, csdIncrement);
                ((IEditField)engineTypeField).SetValue(elementID, 0);
            }
        }

        public GarvivikEngineUpdater(IDomainDataSetType dataSetType, Syrofen.Support.User.IProgressIndicator progressIndicator)
            : base(new SchemaVersion(8,10,0,0), dataSetType, progressIndicator)
        {

        }
        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            // Looks up the numeric ids of the two sub-engine types an options element can be
            // switched to.
            INumericalEngineType engineType = DataSetType.NumericalEngineType("CivilStormDynamicEngine");
            int csdEngineTypeID = engineType.Id;
            engineType = DataSetType.NumericalEngineType("SwmmEngine");
            int swmmEngineTypeID = engineType.Id;

            ICalculationOptionsManager engines = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            HmIDCollection engineIDs = engines.ElementIDs();
            IEditField engineTypeField = (IEditField)engines.CalculationOptionsField("HmiActiveSubNumericalEngine");
            IEditField engineDuration = (IEditField)engines.CalculationOptionsField("EpsType_Duration");
            IEditField swmmHydIncrement = (IEditField)engines.CalculationOptionsField("SwmmCalcOptionsType_SwmmHydrologicIncrement");
            // An element cached as SwmmCalcOptionsType gets the SwmmEngine id as its active
            // sub-engine and its cached SWMM increment. A floodwave element gets the
            // CivilStormDynamicEngine id and its cached CSD time step instead. Indexing the
            // dictionaries throws KeyNotFoundException for any element CacheOldEngineTypes did not
            // see.
            foreach (int engineID in engineIDs)
            {
                CivilStormDynamicEngine_EngineTypeEnum oldID = (CivilStormDynamicEngine_EngineTypeEnum)_CalcOptionsIDToEngineTypeMap[engineID];
                // Engine types other than these two leave the active sub-engine and the increment
                // as they are; the duration below is still rescaled.
                switch (oldID)
                {
                    case CivilStormDynamicEngine_EngineTypeEnum.FloodwaveOptionsType:
                        engineTypeField.SetValue(engineID, csdEngineTypeID);
                        swmmHydIncrement.SetValue(engineID, _CSDHydIncrement[engineID]);
                        break;
                    case CivilStormDynamicEngine_EngineTypeEnum.SwmmCalcOptionsType:
                        engineTypeField.SetValue(engineID, swmmEngineTypeID);
                        swmmHydIncrement.SetValue(engineID, _SwmmHydIncrement[engineID]);
                        break;
                }
                // Every element's duration is multiplied by 3600, so a stored 6 becomes 21600;
                // running this step again would scale it a second time.
                double duration = (double)engineDuration.GetValue(engineID);
                engineDuration.SetValue(engineID, duration * 3600.0);
            }
            // Points the renamed product engine at the generic composite numerical engine class
            // before the SWMM map finishes its post-update.
            INumericalEngineType ixsalioEngine = DataSetType.NumericalEngineType("IxsalioProductEngine");
            ixsalioEngine.CalculationAssemblyName = "Syrofen.Domain.ModelingObjects";
            ixsalioEngine.CalculationClassName = "Syrofen.Domain.ModelingObjects.GenericCompositeNumericalEngine";
            _SwmmOptionsMap.RunPostUpdate(dataSet);
        }
        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            // The renames come first because InitializeSwmmCalcOptionsMap and CacheOldEngineTypes
            // look the options manager up by the new name IxsalioProductEngine.
            INumericalEngineType engineType = DataSetType.NumericalEngineType("CivilStormDynamicEngine");
            IFieldType hydStartDateType = engineType.CalculationOptionsFieldType("CivilStormDynamicEngine_BaseDate");
            ((IElementTypeUpdatable)hydStartDateType).SetName("BaseDate");
            IFieldType hydStartType = engineType.CalculationOptionsFieldType("CivilStormDynamicEngine_AnalysisStartTime");
            ((IElementTypeUpdatable)hydStartType).SetName("AnalysisStartTime");
            IFieldType durationFieldType = engineType.CalculationOptionsFieldType("CivilStormDynamicEngine_TotalSimulationTime");
            ((IElementTypeUpdatable)durationFieldType).SetName("EpsType_Duration");
            ((IElementTypeUpdatable)engineType).SetName("IxsalioProductEngine");
            // Order matters: the map is built, then old values are cached while the SWMM
            // hydrologic increment field still exists. Next the map runs its pre-update and purges
            // its old fields, and only then is that field type deleted.
            InitializeSwmmCalcOptionsMap(dataSet);
            CacheOldEngineTypes(dataSet);
            _SwmmOptionsMap.RunPreUpdate(dataSet);
            _SwmmOptionsMap.PurgeOldFields();
            engineType = DataSetType.NumericalEngineType("IxsalioProductEngine");
            engineType.DeleteCalculationOptionsFieldType("SwmmCalcOptionsType_SwmmHydrologicIncrement");
        }
    }
}
