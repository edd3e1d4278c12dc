/*
 * Handles the reverse of StormDomainToSubmodelDataSource, using the same Storm MapDriver resource
 * and a GenericDataSource. Because the class and its overrides are unsealed, subclasses can change
 * either one.
 */
namespace Syrofen.Storm.DataExchange.Submodels
{
	using Syrofen.Domain;
	using Syrofen.Domain.DataExchange.Submodels;
	using Syrofen.Domain.ModelingObjects;

	public class StormSubmodelToDomainDataSource : SubmodelToDomainDataSource
	{
		public StormSubmodelToDomainDataSource(IDomainDataSet domainDataSet) : base(domainDataSet) {}

		#region implementations

		protected override string MapDriverResourceName
		{
			get { return "Syrofen.Storm.DataExchange.Submodels.MapDriver.xml"; }
		}

		protected override IDataSource NewDataSource()
		{
			return new GenericDataSource();
		}

		#endregion
	}
}
