/*
 * Runs the base FLD numerical engine unchanged but overrides its factory methods. The network and
 * support-element inputs are built from the Ixsalio input types over the given data set, and the
 * dynamic engine is an SWGDynamicEngine.
 */
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.Domain;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.SewerGEMS.Calculations.Dynamic.Domain
{
	public class SWGFLDNumericalEngine : FLDNumericalEngine
	{
		public SWGFLDNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineType)
			: base(domainDataSet, numericalEngineType)
		{ }

		/// <summary>
		/// Adds no behaviour: the whole run is delegated to the base class.
		/// </summary>
		protected override void RunImpl(ModelingElementCollection scenarios)
		{
			base.RunImpl(scenarios);
		}

		/// <summary>
		/// Network and support-element inputs come from the Ixsalio types rather than the base
		/// defaults.
		/// </summary>
		protected override DomainNetworkElementInput NewDomainNetworkElementInput(IDomainDataSet adataset)
		{
			return new IxsalioDomainNetworkElementInput(adataset);
		}

		protected override SupportElementElementInput NewSupportElementElementInput(IDomainDataSet adataset)
		{
			return new IxsalioSupportNetworkElementInput(adataset);
		}

		/// <summary>
		/// Each call builds a fresh SWGDynamicEngine; none is cached here.
		/// </summary>
		protected override DynamicEngineBase GetDynamicEngine()
		{
			return new SWGDynamicEngine();
		}
	}
}
