/*
 * Configures DomainToSubmodelDataSource for Pond data. The base class takes the domain data set
 * and the element-type-to-IDs dictionary, and the overrides select the Pond MapDriver resource and
 * a GenericDataSource.
 */
namespace Syrofen.Storm.DataExchange.Submodels
{
	using System.Collections;
	using Syrofen.Domain;
	using Syrofen.Domain.DataExchange.Submodels;
	using Syrofen.Domain.ModelingObjects;

	public sealed class PondDomainToSubmodelDataSource : DomainToSubmodelDataSource
	{
		public PondDomainToSubmodelDataSource(IDomainDataSet domainDataSet, IDictionary elementTypeToIDsDic)
			: base(domainDataSet, elementTypeToIDsDic)
		{
		}

		#region implementations

		protected sealed override string MapDriverResourceName
		{
			get { return "Syrofen.Pond.DataExchange.Submodels.MapDriver.xml"; }
		}

		protected sealed override IDataSource NewDataSource()
		{
			return new GenericDataSource();
		}

		#endregion
	}
}
