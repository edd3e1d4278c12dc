/*
 * Builds the Montana data set for the base manager and wires that data set's storm-derived
 * numerical engine to a calculation options retriever that reads from the same data set.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects.Montana.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Montana
{
	public class MontanaDomainDataSetManager : DomainDataSetManagerBase
	{
		#region Constructors
		public MontanaDomainDataSetManager(IDomainDataSetDataBroker dataBroker, IDataSource dataSource)
			: base(dataBroker, dataSource)
		{
		}
		#endregion

		#region Protected Methods
		protected override IDomainDataSet NewDomainDataSet(int id)
		{
			MontanaDomainDataSet domainDataSet = new MontanaDomainDataSet(id, DomainDataSetDataBroker, this);
			// The explicit cast throws InvalidCastException if the engine registered under this
			// key does not implement IStormDerivedNumericalEngine.
			IStormDerivedNumericalEngine stormDerivedNumericalEngine = (IStormDerivedNumericalEngine)domainDataSet.NumericalEngine("StormDerivedEngine");
			stormDerivedNumericalEngine.SetCalculationOptionsRetriever(new PondPackCalculationOptionsRetriever(domainDataSet));
			return domainDataSet;
		}
		#endregion
	}
}
