namespace Syrofen.Calculations.HandH
{
	/// <summary>
	/// Wrapper for the conduit weir solver's calculation engine.
	/// </summary>
	public class ConduitWeirHHSolverEngineAdapter : StormSewerHHSolverEngineAdapter
	{
		/// <summary>
		/// Constructor for a ConduitWeirHHSolverEngineAdapter
		/// </summary>
		/// <param name="domainDataSet">The domain to read data from.</param>
		/// <param name="engineFeedback">An IEngineFeedback to communicate with the user interface.</param>
		/// <param name="engineInput">An INumericalEngineInput object with a common set of numerical input.</param>
		/// <param name="element">Current modeling element on which the calculations are done.</param>
		/// <param name="licenseManager">A StormSewerLicenseManager for adapting the features of the engine.</param>
		public ConduitWeirHHSolverEngineAdapter( Syrofen.Domain.IDomainDataSet domainDataSet, HHSolver.Domain.IEngineFeedback engineFeedback, Syrofen.Calculations.Support.INumericalEngineInput engineInput, Syrofen.Domain.IModelingElement element, Support.IStormSewerLicenseManager licenseManager ) :
			base( domainDataSet, engineFeedback, engineInput, element, licenseManager )
		{
		}


		/// <summary>
		/// Puts a new IDataReader instance in the proper context.
		/// </summary>
		/// <returns>An IDataReader object to read domain data.</returns>
		protected override HHSolver.Domain.IDataReader NewDataReader()
		{
			// ConduitWeirDataLoaderFactory is the only part that differs from the culvert
			// adapter's reader setup.
			Loading.StormSewerHHDataLoaderFactory dataLoaderFactory = new Loading.ConduitWeirDataLoaderFactory( DomainDataSet, EngineInput, this.LicenseManager, this.EngineFeedback );
			Loading.StormSewerHHDomainDataReader dataReader = new Loading.StormSewerHHDomainDataReader( DomainDataSet, EngineInput, Element, dataLoaderFactory );

			// The reader needs the factory to be constructed, so the factory's link back to the
			// reader is set afterwards.
			dataLoaderFactory.DataReader = dataReader;
			// A new cache object is made per reader. Caches are never shared between readers.
			dataLoaderFactory.DataLoaderCache = new HydrologyHydraulics.Loading.Support.StormSewerDataLoaderCache( EngineInput );

			return dataReader;
		}


		protected override bool StoreReportBuilder
		{
			get { return false; }
		}


		/// <summary>
		/// Weir runs keep minimal results and no report builder.
		/// </summary>
		protected override bool StoreMinimalResults
		{
			get { return true; }
		}
	}
}
