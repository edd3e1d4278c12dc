/*
 * Merges two engines' calculation options into one engine during the schema update. RunPreUpdate
 * must run first on the same instance. It builds the SWMM option map, caches each old calc
 * option's engine type and both hydrologic increments, and renames fields and the engine type
 * itself. RunPostUpdate then reads the caches from the renamed engine's manager. It sets each calc
 * option's active sub-engine and its hydrologic increment, converts the duration, and finishes the
 * SWMM option map. The three dictionaries and _SwmmOptionsMap are the state shared between the two
 * phases.
 */
namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.NanjingII
{
	using Syrofen.Domain;
	using Syrofen.Domain.DataObjects;
	using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
	using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
	using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;
	using System.Collections.Generic;

	//
	//	For Nanjing 2.0 we are combining the GVFHydraulic and GVFPressure into a single engine.  We must move over all the old calc options to be new calc options.
	//
	public class NanjingIIEngineUpdater : SchemaUpdaterBase
	{
		/// <summary>
		/// Keyed by calc options ID and filled only by CacheOldEngineTypes; every ID that
		/// RunPostUpdate sees must be present here, or the indexer throws.
		/// </summary>
		private Dictionary<int, int> _CalcOptionsIDToEngineTypeMap = new Dictionary<int, int>();
		/// <summary>
		/// Per calc option hydrologic increment of the old CSD engine, copied into the new engine
		/// when the option used the floodwave engine.
		/// </summary>
		private Dictionary<int, double> _CSDHydIncrement = new Dictionary<int, double>();
		/// <summary>
		/// Per calc option SWMM hydrologic increment, copied back when the option used the SWMM
		/// engine.
		/// </summary>
		private Dictionary<int, double> _SwmmHydIncrement = new Dictionary<int, double>();
        private IxsalioDataSource _IxsalioDataSource;
        public NanjingIIEngineUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IxsalioDataSource dataSource)
            : base(new SchemaVersion(8, 10, 0, 7), dataSetType, progressIndicator)
		{
            _IxsalioDataSource = dataSource;
		}

		/// <summary>
		/// Relies on RunPreUpdate having renamed the engine to IxsalioProductEngine and filled the
		/// caches and _SwmmOptionsMap.
		/// </summary>
		public override void RunPostUpdate( IDomainDataSet dataSet )
		{
			INumericalEngineType csdEngineType = DataSetType.NumericalEngineType( "CivilStormDynamicEngine" );
			INumericalEngineType swmmEngineType = DataSetType.NumericalEngineType( "SwmmEngine" );

			int csdEngineID = csdEngineType.Id;
			int swmmEngineID = swmmEngineType.Id;

			ICalculationOptionsManager calcOptionsManager = dataSet.ScenarioManager.CalculationOptionsManager( "IxsalioProductEngine" );
			HmIDCollection calcOptionsIDs = calcOptionsManager.ElementIDs();

			IEditField engineTypeField = ( IEditField )calcOptionsManager.CalculationOptionsField( "HmiActiveSubNumericalEngine" );
			IEditField epsDurationField = ( IEditField )calcOptionsManager.CalculationOptionsField( "EpsType_Duration" );
			IEditField swmmHydIncrementField = ( IEditField ) calcOptionsManager.CalculationOptionsField( "SwmmCalcOptionsType_SwmmHydrologicIncrement" );

			foreach ( int calcOptionsID in calcOptionsIDs )
			{
				// The engine type comes from the cache, because RunPreUpdate overwrote the stored
				// value with 0.
				CivilStormDynamicEngine_EngineTypeEnum originalEngineType = ( CivilStormDynamicEngine_EngineTypeEnum )_CalcOptionsIDToEngineTypeMap[calcOptionsID];

				// Any other cached engine type matches neither case, so neither the sub-engine nor
				// the increment is set for it; only the duration below is still converted.
				switch ( originalEngineType )
				{
					case CivilStormDynamicEngine_EngineTypeEnum.FloodwaveOptionsType:
						engineTypeField.SetValue( calcOptionsID, csdEngineID );
						swmmHydIncrementField.SetValue( calcOptionsID, _CSDHydIncrement[calcOptionsID] );
						break;
					case CivilStormDynamicEngine_EngineTypeEnum.SwmmCalcOptionsType:
						engineTypeField.SetValue( calcOptionsID, swmmEngineID );
						swmmHydIncrementField.SetValue( calcOptionsID, _SwmmHydIncrement[calcOptionsID] );
						break;
				}

				// hours to seconds for the duration
				double epsDurationValue = ( double )epsDurationField.GetValue( calcOptionsID );
				// Multiplying by 3600 turns, for example, 24 hours into 86400 seconds. Running
				// this twice on the same data would multiply the duration again.
				epsDurationField.SetValue( calcOptionsID, epsDurationValue * 3600 );
			}

			// _SwmmOptionsMap is only assigned in InitializeSwmmCalcOptionsMap, so it is null here
			// if RunPreUpdate did not run first.
			_SwmmOptionsMap.RunPostUpdate( dataSet );
		}

		/// <summary>
		/// The order matters: the map and the cache must read the old engine by its old name before
		/// it is renamed to IxsalioProductEngine further down.
		/// </summary>
		public override void RunPreUpdate( IDomainDataSet dataSet )
		{
			InitializeSwmmCalcOptionsMap( dataSet );

			// Must run before the SWMM map purges old fields and before the renames, since it
			// reads the EngineType and increment fields under CivilStormDynamicEngine.
			CacheOldEngineTypes( dataSet );

			_SwmmOptionsMap.RunPreUpdate( dataSet );
			_SwmmOptionsMap.PurgeOldFields(); // can remove the old SWMM calc options since they are in the new map

			INumericalEngineType civilStormDynamicEngine = DataSetType.NumericalEngineType( "CivilStormDynamicEngine" );
			// These renames drop the engine-name prefix from the date and start-time fields. The
			// total simulation time field takes the name EpsType_Duration, which RunPostUpdate
			// later converts.
			IFieldType dateField = civilStormDynamicEngine.CalculationOptionsFieldType( "CivilStormDynamicEngine_BaseDate" );
			( ( IElementTypeUpdatable )dateField ).SetName( "BaseDate" );

			IFieldType timeField = civilStormDynamicEngine.CalculationOptionsFieldType( "CivilStormDynamicEngine_AnalysisStartTime" );
			( ( IElementTypeUpdatable )timeField ).SetName( "AnalysisStartTime" );

			// change the name of the Total Sim time field.
			IFieldType totalSimTimeField = civilStormDynamicEngine.CalculationOptionsFieldType( "CivilStormDynamicEngine_TotalSimulationTime" );
			( ( IElementTypeUpdatable )totalSimTimeField ).SetName( "EpsType_Duration" );

			( ( IElementTypeUpdatable )civilStormDynamicEngine ).SetName( "IxsalioProductEngine" );

			// delete the unused SWMM hydrologic Calc option
			INumericalEngineType ixsalioEngine = DataSetType.NumericalEngineType("IxsalioProductEngine");
			// The engine is fetched again under its new name, which only resolves because of the
			// SetName call just above.
			ixsalioEngine.DeleteCalculationOptionsFieldType("SwmmCalcOptionsType_SwmmHydrologicIncrement");
		}

		/// <summary>
		/// Snapshots the engine type and both hydrologic increments of every old calc option into
		/// the dictionaries, then zeroes the engine type.
		/// </summary>
		private void CacheOldEngineTypes( IDomainDataSet dataSet )
		{
			HmIDCollection calcOptionsIDs = dataSet.ScenarioManager.CalculationOptionsManager( "CivilStormDynamicEngine" ).ElementIDs();

			ICalculationOptionsManager cosManager = dataSet.ScenarioManager.CalculationOptionsManager( "CivilStormDynamicEngine" );
			IField engineTypeField = cosManager.CalculationOptionsField( "EngineType" );				// Could be CSD Engine or SWMM Engine
			IField csdHydIncrementField = cosManager.CalculationOptionsField( "CivilStormDynamicEngine_HydrologicCalcTimeStep" );
			IField swmmHydIncrementField = cosManager.CalculationOptionsField( "SwmmCalcOptionsType_SwmmHydrologicIncrement" );

			foreach ( int calcOptionsID in calcOptionsIDs )
			{
				// Dictionary.Add throws if the same calc options ID is added twice, so this method
				// can only run once per instance.
				_CalcOptionsIDToEngineTypeMap.Add( calcOptionsID, ( int )engineTypeField.GetValue( calcOptionsID ) );

				// cache these values and save them in the new engine
				double csdHydIncrement = ( double )csdHydIncrementField.GetValue( calcOptionsID );
				double swmmHydIncrement = ( double )swmmHydIncrementField.GetValue( calcOptionsID );

				_SwmmHydIncrement.Add( calcOptionsID, swmmHydIncrement );
				_CSDHydIncrement.Add( calcOptionsID, csdHydIncrement );

				( ( IEditField )engineTypeField ).SetValue( calcOptionsID, 0 ); // NONE - Disables Update from running on previously deleted calc options
			}
		}

		private void InitializeSwmmCalcOptionsMap(IDomainDataSet dataSet)
		{
            // The map copies the listed fields from the old engine name to the new one; the fields
            // are registered here, before the map's own pre-update runs.
            _SwmmOptionsMap = new SwmmCalcOptionMap("CivilStormDynamicEngine", "IxsalioProductEngine", DataSetType);

			// skipping: "SwmmCalcOptionsType_SwmmHydrologicIncrement" since we are using the CivilStormDynamicEngine_HydrologicCalcTimeStep
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_AllowPondingAtJunctions" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_AntecedantDryPeriod" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_UseVariableTimeStep" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_TimeStepMultiplier" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_ConduitLengthTimeStep" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_MinSurfaceArea" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_DryStep" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_RoutingTimeStep" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_SwmmOutputIncrement" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_AnalysisEndTime" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_AnalysisEndDate" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_ReportStartDate" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_ReportStartTime" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_NodesOutputSelectionSet" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_UseHotStartFile" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_HotStartFileToUse" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_SaveHotStartFile" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_HotStartFileToSave" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_SaveOutflowFile" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_OutflowFileToSave" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_InflowFileToUse" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_UseInflowFile" );
			_SwmmOptionsMap.AddFieldMap( "RainfallFile" );
			_SwmmOptionsMap.AddFieldMap( "RdiiFile" );
			_SwmmOptionsMap.AddFieldMap( "RunoffFile" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_LinksOutputSelectionSet" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_CatchmentsOutputSelectionSet" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_SwmmControlSetID" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_ApplySWMMControlSet" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_StartSweepingOn" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_EndSweepingOn" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_SkipSteadyStatePeriods" );
			_SwmmOptionsMap.AddFieldMap( "SwmmCalcOptionsType_MinimumConduitSlope" );
			_SwmmOptionsMap.AddFieldMap( "SwmmRoutingMethod" );
			_SwmmOptionsMap.AddFieldMap( "IntegrationMethod" );
			_SwmmOptionsMap.AddFieldMap( "InertialTerms" );
			_SwmmOptionsMap.AddFieldMap( "DurationType" );
			_SwmmOptionsMap.AddFieldMap( "RainfallFileMode" );
			_SwmmOptionsMap.AddFieldMap( "RdiiFileMode" );
			_SwmmOptionsMap.AddFieldMap( "RunoffFileMode" );
			_SwmmOptionsMap.AddFieldMap( "LinksResultsType" );
			_SwmmOptionsMap.AddFieldMap( "CatchmentsResultsType" );
			_SwmmOptionsMap.AddFieldMap( "NodesResultsType" );
			_SwmmOptionsMap.AddFieldMap( "SwmmPatternMode" );
			_SwmmOptionsMap.AddFieldMap( "SwmmDefineSuperCriticalFlow" );
		}

		/// <summary>
		/// Assigned only during RunPreUpdate and used again in RunPostUpdate.
		/// </summary>
		private SwmmCalcOptionMap _SwmmOptionsMap;
	}
}
