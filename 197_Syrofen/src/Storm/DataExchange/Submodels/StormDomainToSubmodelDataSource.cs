/*
 * Configures DomainToSubmodelDataSource with the Storm MapDriver resource and a GenericDataSource.
 * Unlike the Pond and CivilStorm classes, this class and its overrides are not sealed, so a
 * subclass can replace either one.
 */
namespace Syrofen.Storm.DataExchange.Submodels
{
	using System.Collections;
	using Syrofen.Domain;
	using Syrofen.Domain.DataExchange.Submodels;
	using Syrofen.Domain.ModelingObjects;

	public class StormDomainToSubmodelDataSource : DomainToSubmodelDataSource
	{
		public StormDomainToSubmodelDataSource(IDomainDataSet domainDataSet, IDictionary elementTypeToIDsDic)
			: base(domainDataSet, elementTypeToIDsDic)
		{
		}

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
