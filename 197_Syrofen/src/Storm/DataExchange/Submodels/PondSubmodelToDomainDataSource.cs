/*
 * Handles the submodel-to-domain direction for Pond data. It uses the same MapDriver resource and
 * GenericDataSource as PondDomainToSubmodelDataSource, so both directions share one map.
 */
namespace Syrofen.Storm.DataExchange.Submodels
{
	using Syrofen.Domain;
	using Syrofen.Domain.DataExchange.Submodels;
	using Syrofen.Domain.ModelingObjects;

	public sealed class PondSubmodelToDomainDataSource : SubmodelToDomainDataSource
	{
		public PondSubmodelToDomainDataSource(IDomainDataSet domainDataSet) : base(domainDataSet) {}

		#region implementations

		protected sealed override string MapDriverResourceName
		{
			get { return "Syrofen.Pond.DataExchange.Submodels.MapDriver.xml"; }
		}

		protected sealed override IDataSource NewDataSource()
		{
			return new GenericDataSource();
		}

		#endregion implementations
	}
}
