/*
 * Fills two hooks of the submodel-to-domain base class: the map-driver resource name and the
 * data-source factory. The constructor forwards the domain data set unchanged.
 */
using Syrofen.Domain.DataExchange.Submodels;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Sewer.DataExchange.Submodels
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="3rd-party code.")]
	public class SewerGemsSubmodelToDomainDataSource : SubmodelToDomainDataSource
	{

		#region Constructor

		public SewerGemsSubmodelToDomainDataSource(IDomainDataSet domainDataSet)
			: base(domainDataSet)
		{
		}

		#endregion

        #region Properties

		protected override string MapDriverResourceName
		{
			get 
			{
				// This is the same resource name the domain-to-submodel classes return, so both
				// directions share one mapping. Changing it here alone would make them differ.
				return "Syrofen.SewerGems.DataExchange.Submodels.MapDriver.xml"; 
			}
		}

		/// <summary>
		/// Each exchange opens the submodel file as a storm-sewer model.
		/// </summary>
		protected override IDataSource NewDataSource()
		{
			return new StormSewerDataSource();
		}

		#endregion
	}
}
