namespace Syrofen.Calculations.HandH
{
	/// <summary>
	/// Wrapper for the conduit culvert solver's calculation engine.
	/// </summary>
	public class ConduitCulvertHHSolverEngineAdapter : StormSewerHHSolverEngineAdapter
	{
		/// <summary>
		/// Constructor for a ConduitCulvertHHSolverEngineAdapter
		/// </summary>
		/// <param name="domainDataSet">The domain to read data from.</param>
		/// <param name="engineFeedback">An IEngineFeedback to communicate with the user interface.</param>
		/// <param name="engineInput">An INumericalEngineInput object with a common set of numerical input.</param>
		/// <param name="element">Current modeling element on which the calculations are done.</param>
		/// <param name="licenseManager">A StormSewerLicenseManager for adapting the features of the engine.</param>
		public ConduitCulvertHHSolverEngineAdapter( Syrofen.Domain.IDomainDataSet domainDataSet, HHSolver.Domain.IEngineFeedback engineFeedback, Syrofen.Calculations.Support.INumericalEngineInput engineInput, Syrofen.Domain.IModelingElement element, Support.IStormSewerLicenseManager licenseManager ) :
			base( domainDataSet, engineFeedback, engineInput, element, licenseManager )
		{
		}


		/// <summary>
		/// Puts a new IDataReader instance in the proper context.
		/// </summary>
		/// <returns>An IDataReader object to read domain data.</returns>
		protected override HHSolver.Domain.IDataReader NewDataReader()
		{
			// ConduitDataLoaderFactory is the only part that differs from the weir adapter's
			// reader setup.
			Loading.StormSewerHHDataLoaderFactory dataLoaderFactory = new Loading.ConduitDataLoaderFactory( DomainDataSet, EngineInput, this.LicenseManager, this.EngineFeedback );
			Loading.StormSewerHHDomainDataReader dataReader = new Loading.StormSewerHHDomainDataReader( DomainDataSet, EngineInput, Element, dataLoaderFactory );

			// Reader and factory refer to each other. The reader takes the factory in its
			// constructor, so the back link can only be set once both exist.
			dataLoaderFactory.DataReader = dataReader;
			// Every new reader gets its own new cache built from the same engine input.
			dataLoaderFactory.DataLoaderCache = new HydrologyHydraulics.Loading.Support.StormSewerDataLoaderCache( EngineInput );

			return dataReader;
		}


		protected override bool StoreReportBuilder
		{
			get { return false; }
		}


		/// <summary>
		/// Culvert runs keep minimal results and no report builder.
		/// </summary>
		protected override bool StoreMinimalResults
		{
			get { return true; }
		}
	}
}
