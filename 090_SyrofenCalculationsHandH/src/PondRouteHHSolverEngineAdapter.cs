using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HandH.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH
{
	/// <summary>
	/// Wrapper for Pond Routing Solver's calculation engine.
	/// </summary>
	public class PondRouteHHSolverEngineAdapter : StormSewerHHSolverEngineAdapter
	{
		/// <summary>
		/// Constructor for a PondRouteHHSolverEngineAdapter
		/// </summary>
		/// <param name="domainDataSet">The domain to read data from.</param>
		/// <param name="engineFeedback">An IEngineFeedback to communicate with the user interface.</param>
		/// <param name="engineInput">An INumericalEngineInput object with a common set of numerical input.</param>
		/// <param name="element">Current modeling element on which the calculations are done.</param>
		/// <param name="licenseManager">A StormSewerLicenseManager for adapting the features of the engine.</param>
		public PondRouteHHSolverEngineAdapter( IDomainDataSet domainDataSet, IEngineFeedback engineFeedback, INumericalEngineInput engineInput, IModelingElement element, Support.IStormSewerLicenseManager licenseManager ) :
			base( domainDataSet, engineFeedback, engineInput, element, licenseManager )
		{
		}


		/// <summary>
		/// Puts a new IDataReader instance in the proper context.
		/// </summary>
		/// <returns>An IDataReader object to read domain data.</returns>
		protected override IDataReader NewDataReader()
		{
			// The cast requires NewDefaultDataLoaderFactory to return a
			// PondRouteDataLoaderFactory. Any other type gives null, and the assignment below
			// throws.
			PondRouteDataLoaderFactory dataLoaderFactory = this.NewDefaultDataLoaderFactory() as PondRouteDataLoaderFactory;
			PondRouteDomainDataReader dataReader = new PondRouteDomainDataReader( DomainDataSet, EngineInput, Element, dataLoaderFactory );

			dataLoaderFactory.DataReader = dataReader;
			dataLoaderFactory.DataLoaderCache = new HydrologyHydraulics.Loading.Support.StormSewerDataLoaderCache( EngineInput );

			return dataReader;
		}


		protected override IDataLoaderFactory NewDefaultDataLoaderFactory()
		{
			return new PondRouteDataLoaderFactory( DomainDataSet, EngineInput, this.LicenseManager, this.EngineFeedback );
		}


		protected override void SetOutputIncrement( ref ppkSetupType ppk )
		{
			// Element must be an IPondRouteHHModelingElement, otherwise pondRoute is null.
			IPondRouteHHModelingElement pondRoute = Element as IPondRouteHHModelingElement;
			// TimeStep is in hours and becomes whole seconds. For example, 0.25 h gives 900 s, and
			// 0.00015 h (0.54 s) rounds to 1 s.
			ppk.HYGprintIncr = Math.Round( Unit.Seconds.ConvertFrom( pondRoute.TimeStep, Unit.Hours ), 0, MidpointRounding.AwayFromZero );
			// This keeps the configured increment equal to the print increment sent to the engine.
			EngineConfiguration.CalculationSettings.OutputIncrement = ppk.HYGprintIncr;
		}


		protected override void SetOutputIncrement()
		{
			IPondRouteHHModelingElement pondRoute = Element as IPondRouteHHModelingElement;
			EngineConfiguration.CalculationSettings.OutputIncrement = Math.Round( Unit.Seconds.ConvertFrom( pondRoute.TimeStep, Unit.Hours ), 0, MidpointRounding.AwayFromZero );
			// Duration is also whole seconds. For example, 24 h gives 86400 s.
			EngineConfiguration.CalculationSettings.SimulationDuration = Math.Round( Unit.Seconds.ConvertFrom( pondRoute.SimulationDuration, Unit.Hours ), 0, MidpointRounding.AwayFromZero );
		}


		/// <summary>
		/// Implementation of the SetupEngine
		/// </summary>
		/// <returns>a list of headers.</returns>
		protected override IList<IDataHeader> SetupEngineImpl( IHHModelingElement element, IDataHeader header, IHHDataLoader dataForm )
		{
			List<IDataHeader> headers = new List<IDataHeader>();
			EngineFeedback.OnEngineLoadProgress( 5 );

			headers.Add( header );
			IPondRouteHHModelingElement pondRoute = Element as IPondRouteHHModelingElement;
			if ( element.fType == DataType.FRMCOMPUTE )
			{
				// For runoff computation the passed header is dropped. Only the headers read with
				// the pond's time and inflow settings are returned.
				headers.Clear();
				headers.AddRange( ( ( IDataInput ) dataForm ).ReadHeaders( IsValidating, pondRoute.PondID, pondRoute.InflowHydrograph, pondRoute.TimeStep, pondRoute.SimulationDuration, pondRoute.InitialElevation ) );
				ppk.ComputeNet = -1;
				ppk.TableOutput = true;
				
				// The runoff loader must implement INetworkDataLoader, or the next line
				// dereferences null.
				var runoffloading = dataForm as INetworkDataLoader;
				ppk.RunoffType = runoffloading.RunoffType;
			}
			else if ( element.fType == DataType.POND_WATER_BAL || element.fType == DataType.PondVolumeTable )
			{
				// Water balance and volume table headers depend only on the initial elevation.
				headers.AddRange( ( ( IDataInput ) dataForm ).ReadHeaders( IsValidating, pondRoute.InitialElevation ) );
			}
			else
			{
				headers.AddRange( ( ( IDataInput ) dataForm ).ReadHeaders( IsValidating ) );
			}

			return headers;
		}


		/// <summary>
		/// How to validate the current form.
		/// </summary>
		protected override void ValidateImpl( List<IUserNotification> userNotifications, IHHModelingElement element )
		{
			IPondRouteHHModelingElement pondRoute = Element as IPondRouteHHModelingElement;

			List<IDataHeader> headers = new List<IDataHeader>();
			IDataHeader header = element.NewDataHeader();
			// We don't want to add the reporting header to the list of headers checked on validation.
			if ( header.FormType != DataType.FRMCOMPUTE )
			{
				headers.Add( header );
			}

			IHHDataLoader hhDataLoader = DataReader.GetDataLoader( header );
			// Validation always reads headers with the pond's full settings, whatever the form
			// type.
			headers.AddRange( ( ( IDataInput ) hhDataLoader ).ReadHeaders( IsValidating, pondRoute.PondID, pondRoute.InflowHydrograph, pondRoute.TimeStep, pondRoute.SimulationDuration, pondRoute.InitialElevation ) );
			for ( int i = 0; i < headers.Count; i++ )
			{
				IDataHeader tempHeader = headers[ i ];
				// A null label becomes empty before the loader lookup.
				if ( string.IsNullOrEmpty( tempHeader.Label ) )
				{
					tempHeader.Label = string.Empty;
				}

				// Each header is validated by its own loader. The variable is reused only as a
				// holder.
				hhDataLoader = DataReader.GetDataLoader( tempHeader );
				hhDataLoader.Validate( false );

				userNotifications.AddRange( hhDataLoader.FatalErrorMessages );
				userNotifications.AddRange( hhDataLoader.WarningMessages );
				// The index is passed before this step counts as done, so the first header reports
				// from 0.
				EngineFeedback.OnEngineLoadProgress( MathLibrary.ComputePercentage( i, headers.Count ) );
			}
		}


		protected override bool StoreReportBuilder
		{
			get { return false; }
		}


		protected override bool StoreMinimalResults
		{
			// Unlike the conduit adapters, pond routing keeps full results.
			get { return false; }
		}
	}
}
