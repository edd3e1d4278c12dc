/*
 * Runs storm-sewer calculations by passing most of the work to an inner FLD engine that is created
 * on first use and shared across calls. Before both validation and a run, a derived engine updates
 * tap elevations and conduit cover for the scenarios, so later steps see the derived values. A run
 * first checks every scenario for unsupported elements and throws once with all findings. If none
 * are found, it copies this engine's flags, notifications, formatter and owner window onto the
 * inner engine and runs it. Progress events from the inner engine are re-raised from this one, and
 * the stored license is passed to validators and hydrology runners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Dynamic.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Calculations.HydrologyHydraulics.Calculations;
using Syrofen.Calculations.Scada.Domain;
using Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.SWMM5.Domain;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.Hydraulics.Gutters;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.CivilStorm.Calculations.SWMM5.Domain;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using Syrofen.SewerGEMS.Calculations.Validation;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.CivilStorm.Calculations
{
	public class CSDNumericalEngine : CSDNumericalEngineBase,
		ICSDNumericalEngine
	{
		/// <summary>
		/// Backing field for FldNumericalEngine; it stays null until that property is first read.
		/// </summary>
		private INumericalEngine fldNumericalEngine;
		/// <summary>
		/// Read once at construction and later given to each new CSDResultDataConnection.
		/// </summary>
		private string _CalcOptionEngineName;
		/// <summary>
		/// Stays null until SetLicensingInfo is called, so validators and runners built earlier
		/// receive a null License.
		/// </summary>
		private License m_license;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CSDNumericalEngine"/> class.
		/// </summary>
		/// <param name="domainDataSet">The domain data set.</param>
		/// <param name="numericalEngineTypeName">Name of the numerical engine type.</param>
		public CSDNumericalEngine( IDomainDataSet domainDataSet, string numericalEngineTypeName )
			: base( domainDataSet, numericalEngineTypeName )
		{
			InitializeCalcOptionEngineName();
		}
		#endregion

		#region Validation

		private void InitializeCalcOptionEngineName()
		{
			_CalcOptionEngineName = DynamicDomainHelper.GetCalcOptionEngineName( DomainDataSet );
		}

		/// <summary>
		/// Validates Scenario data.
		/// </summary>
		/// <param name="scenarios">Scenario.</param>
		public override void Validate( ModelingElementCollection scenarios )
		{
			// Runs before the loop so every scenario is validated against updated tap elevations
			// and conduit cover.
			UpdateTapElevationsAndConduitCover( scenarios );

			for ( int i = 0; i < scenarios.Count; i++ )
			{
				int currentScenarioID = scenarios[i].Id;

				// A new validator is built for each scenario from that scenario's calculation
				// options and is disposed at the end of each pass.
				using ( SWGDataValidation dataValidation
					= new SWGDataValidation( new IxsalioDomainNetworkElementInput( DomainDataSet ),
						new IxsalioSupportNetworkElementInput( DomainDataSet ), NewDrainageMasterCalculator( false ),
						NewCalculationOptions( currentScenarioID ), UserNotifications, NumericFormatterMap, OwnerWindow, License ) )
				{
					bool dataSetValidationSucceeded = dataValidation.Validate();
					if ( dataSetValidationSucceeded == false )
					{
						// The first failing scenario ends validation, so later scenarios are not
						// checked, and the exception carries an empty notification array.
						throw new EngineFatalErrorException( new IUserNotification[0] );
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Runs runoff through the engine registered as "SwmmEngine", so that entry must be a
		/// SWMMNumericalEngine or the cast throws.
		/// </summary>
		public new string[] CalculateEPARunoff( ISwmmRunoffFileBuilder builder, int aintScenarioId,
			string inputFilename, string reportFilename, string mapFilename, string resultFilename, IEngineFeedback engineFeedback, bool showStatus )
		{
			INumericalEngine swmmEngine = DomainDataSet.NumericalEngine( "SwmmEngine" );
			( ( SWMMNumericalEngine )swmmEngine ).CalcEpaRunoff( builder, inputFilename, reportFilename, resultFilename,
				mapFilename, engineFeedback, showStatus );

			// The returned order is result, map, input, report, which differs from the parameter
			// order; callers index into it.
			return new string[] { resultFilename, mapFilename, inputFilename, reportFilename };
		}

		#region ILicensedNumericalEngine Members

		/// <summary>
		/// Reading FldNumericalEngine here creates the inner engine if it does not exist yet, so
		/// the license reaches it even before the first run.
		/// </summary>
		public new void SetLicensingInfo( License license )
		{
			m_license = license;
			( ( ILicensedNumericalEngine )FldNumericalEngine ).SetLicensingInfo( license );

		}

		#endregion

		protected override IHydrologyHydraulicsRunner NewDrainageMasterCalculator( bool computeHydrology )
		{
			return new HydrologyHydraulicsRunner( DomainDataSet, OwnerWindow, License );
		}

		protected override void RunImpl( ModelingElementCollection scenarios )
		{
			TestUnitPermission.IsTestUnitRunning();

			// clear any messages for current scenario in memory
			UserNotifications.RemoveRange( DomainDataSet.ScenarioManager.ActiveScenarioID );

			// Repeated here because a run may happen without a prior Validate call.
			UpdateTapElevationsAndConduitCover( scenarios );

			SimulationDurationLibrary.Reset();
			if ( scenarios.Count > 0 )
			{
				// Notifications are collected across all scenarios, so a single exception reports
				// every unsupported element.
				IList engineExceptions = new ArrayList();

				for ( int i = 0; i < scenarios.Count; i++ )
				{
					int currentScenarioID = scenarios[i].Id;
					SWGDataValidation dataValidation
						= new SWGDataValidation( new IxsalioDomainNetworkElementInput( DomainDataSet ),
						new IxsalioSupportNetworkElementInput( DomainDataSet ), NewDrainageMasterCalculator( false ),
						NewCalculationOptions( currentScenarioID ), UserNotifications, NumericFormatterMap, OwnerWindow, License );
					dataValidation.ValidateUnSupportedElements( currentScenarioID, DomainDataSet, engineExceptions );
				}

				if ( engineExceptions.Count > 0 )
				{
					// The ArrayList is turned into a typed IUserNotification array; any entry of
					// another type makes ToArray throw.
					throw new EngineFatalErrorException( ( IUserNotification[] )( ( ArrayList )engineExceptions ).ToArray( typeof( IUserNotification ) ) );
				}

				FLDNumericalEngine fldNumEngine = ( FLDNumericalEngine )FldNumericalEngine;

				// These settings are copied on every run, so changes made between runs reach the
				// shared inner engine.
				fldNumEngine.ValidateData = ValidateData;
				fldNumEngine.ComputeHydrology = ComputeHydrology;
				fldNumEngine.ComputeHydrologyOnly = ComputeHydrologyOnly;
				fldNumEngine.ComputeHydrologyOverride = ComputeHydrologyOverride;

				// When we run the FLDCalculator we want the CSD notifications, focus rectangle and locking information on form for that bad boy.
				fldNumEngine.UserNotifications = UserNotifications;
				fldNumEngine.NumericFormatterMap = NumericFormatterMap;
				fldNumEngine.OwnerWindow = OwnerWindow;

				fldNumEngine.IsBatchMode = IsBatchMode;

				// All scenarios go to the inner engine in one call; event handlers registered at
				// its creation forward its progress here.
				FldNumericalEngine.Run( scenarios );
			}
		}


		/// <summary>
		/// Computes gutters once per scenario, in collection order.
		/// </summary>
		public new void ComputeGutters( ModelingElementCollection scenarios )
		{
			foreach ( IModelingElement scenario in scenarios )
			{
				ComputeGuttersImpl( scenario.Id );
			}
		}

		/// <summary>
		/// Opens results only when the connection is inactive for the scenario and stored results
		/// exist; otherwise it does nothing.
		/// </summary>
		private void CheckAndOpenResultsForScenario( int scenarioID )
		{
			//if results aren't opened, but there are results (in the file already) then
			//go ahead and open results
			if ( !ResultDataConnection.IsActive( scenarioID ) )
			{
				if ( ResultDataConnection.HasResults( scenarioID ) )
				{
					( ( CSDResultDataConnection )ResultDataConnection ).Open( scenarioID );
				}
			}
		}

		private void ComputeGuttersImpl( int scenarioID )
		{
			// Results are opened first so TimeStepsInSeconds below reads this scenario's stored
			// time steps.
			CheckAndOpenResultsForScenario( scenarioID );

			string gutterOutputFilename
				= CSDResultDataConnection.GutterOutputFileName( DomainDataSet, scenarioID );

			var gutterService = new NonPrismaticGutterEngine( DomainDataSet,
				new GutterFlowDataGenerator( DomainDataSet, scenarioID ) );

			// The gutter engine receives the scenario's time-step count, and its output reader is
			// opened only when ComputeScenario returns true.
			if ( gutterService.ComputeScenario( scenarioID, gutterOutputFilename,
				ResultDataConnection.TimeStepsInSeconds( scenarioID ).Length ) )
			{
				( ( CSDResultDataConnection )( ResultDataConnection ) ).GutterOutputReader(

					scenarioID ).Open( gutterOutputFilename );
			}
		}

		/// <summary>
		/// The derived engine needs the DTM surface reader set before Run, and the conduit cover
		/// pass runs after Run on the same scenario IDs.
		/// </summary>
		private void UpdateTapElevationsAndConduitCover( ModelingElementCollection scenarios )
		{
			// Tap elevations need to be updated prior to displaying elements with Tap finding method
			// This needs to be run before user runs calcs or validation. Typically done in the run calcs, but user may only run validation
			INumericalEngine derivedEngine = DomainDataSet.NumericalEngine( "GravityDerivedEngine" );
			( ( INumericalEngineDTM )derivedEngine ).DTMSurfaceReader = DTMSurfaceReader;
			derivedEngine.Run( scenarios );

			IList<int> scenarioIDs = ConvertScenariosToScenarioIDs( scenarios );
			( ( INumericalEngineDTM )derivedEngine ).RunConduitCoverCalculation( scenarioIDs );
		}

		protected override IResultDataConnection NewResultDataConnection()
		{
			return new CSDResultDataConnection( DomainDataSet, this, _CalcOptionEngineName );
		}

		/// <summary>
		/// Subscribes the forwarding handlers below, so the inner engine's step and scenario events
		/// are raised again from this engine.
		/// </summary>
		protected void RegisterNumericalEngineEvents( INumericalEngine numericalEngine )
		{
			numericalEngine.CalculationStepFinished += HandleCalculationStepFinished;
			numericalEngine.CalculationStepProgress += HandleCalculationStepProgress;
			numericalEngine.CalculationStepStarted += HandleCalculationStepStarted;
			numericalEngine.ScenarioCalculationFinished += HandleScenarioCalculationFinished;
			numericalEngine.ScenarioCalculationStarted += HandleScenarioCalculationStarted;
		}

		protected void HandleCalculationStepFinished( Object sender, EventArgs e )
		{
			OnCalculationStepFinished( e );
		}

		protected void HandleCalculationStepProgress( Object sender, CalculationStepProgressEventArgs e )
		{
			OnCalculationStepProgress( e );
		}

		protected void HandleCalculationStepStarted( Object sender, EventArgs e )
		{
			OnCalculationStepStarted( e );
		}
		protected void HandleScenarioCalculationFinished( Object sender, EventArgs e )
		{
			OnScenarioCalculationFinished( e );
		}

		protected void HandleScenarioCalculationStarted( Object sender, EventArgs e )
		{
			OnScenarioCalculationStarted( e );
		}

		/// <summary>
		/// Path, event handlers and validation and cancel subscriptions are set once at creation,
		/// while OwnerWindow is reassigned on every access.
		/// </summary>
		protected virtual INumericalEngine FldNumericalEngine
		{
			get
			{
				if ( fldNumericalEngine == null )
				{
					fldNumericalEngine = new FLDNumericalEngine( DomainDataSet, NumericalEngineTypeName );
					fldNumericalEngine.NumericalEnginePath = NumericalEnginePath;
					RegisterNumericalEngineEvents( fldNumericalEngine );

					( ( FLDNumericalEngine )fldNumericalEngine ).ValidationFailed += CSDNumericalEngine_ValidationFailed;
					( ( FLDNumericalEngine )fldNumericalEngine ).CalculationCancelled += CSDNumericalEngine_CalculationCancelled;
				}

				// OwnerWindow can change so we have code to make sure we correctly display locks.
				( ( FLDNumericalEngine )fldNumericalEngine ).OwnerWindow = OwnerWindow;
				return fldNumericalEngine;
			}
		}

		/// <summary>
		/// Returns whatever SetLicensingInfo last stored, or null before that.
		/// </summary>
		protected License License
		{
			get { return m_license; }
		}
	}
}
