/*
 * Abstract base for calculation-option retrievers: it keeps the supplied domain data set for
 * subclasses and leaves the minimum Tc value and the product to them.
 */
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer.Support
{
	public abstract class CalculationOptionsRetrieverBase : ICalculationOptionsRetriever
	{
		public CalculationOptionsRetrieverBase(IDomainDataSet domainDataSet)
		{
			DomainDataSet = domainDataSet;
		}

		public abstract double MinimumTc(UnitConversionManager.UnitIndex workingUnitIndex, int scenarioID);

		protected IDomainDataSet DomainDataSet { get; private set; }

		public abstract Syrofen.Support.Support.HmiProductBeta Product { get; }
	}
}
