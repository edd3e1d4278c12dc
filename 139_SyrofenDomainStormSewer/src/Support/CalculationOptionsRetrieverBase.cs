using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Methodology;
using Syrofen.Methodology.Core;
using Syrofen.Domain.StormSewer.OpenChannelFlow;
using Syrofen.Methodology.Hydrology;
using Syrofen.Domain.Hydrology;
using Syrofen.Support.Support;
using Syrofen.Methodology.OpenChannelFlow;
using Syrofen.Support.Environment;
using Syrofen.Support.ExtensionMethods;
using Syrofen.Support.Extensions;
using Syrofen.Domain.StormSewer.Library.ChannelLining;
using Syrofen.Domain.StormSewer.Library.LinkHydraulicEvaluations;
using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer.Support
{
	/// <summary>
	/// Holds the data set for derived retrievers; each subclass supplies the minimum Tc per unit
	/// index and scenario, and its product.
	/// </summary>
	public abstract class CalculationOptionsRetrieverBase : ICalculationOptionsRetriever
	{
		public CalculationOptionsRetrieverBase(IDomainDataSet domainDataSet)
		{
			DomainDataSet = domainDataSet;
		}

		public abstract double MinimumTc(UnitConversionManager.UnitIndex workingUnitIndex, int scenarioID);

		/// <summary>
		/// Set once in the constructor and readable only by derived classes.
		/// </summary>
		protected IDomainDataSet DomainDataSet { get; private set; }

		public abstract Syrofen.Support.Support.HmiProductBeta Product { get; }
	}
}
