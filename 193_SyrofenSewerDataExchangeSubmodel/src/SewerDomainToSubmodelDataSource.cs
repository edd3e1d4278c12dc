/*
 * Fills two hooks of the domain-to-submodel base class for sewer models: the map-driver resource
 * name and the factory for the data source each exchange opens. The constructor keeps no state of
 * its own.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain.DataExchange.Submodels;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Sewer.DataExchange.Submodels
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "3rd-party code.")]
	public class SewerDomainToSubmodelDataSource : DomainToSubmodelDataSource
	{

		#region Constructor

        /// <summary>
        /// Both arguments go to the base unchanged, with no checks here.
        /// </summary>
        public SewerDomainToSubmodelDataSource(IDomainDataSet domainDataSet, IDictionary elementTypeToIDsDic)
			: base(domainDataSet, elementTypeToIDsDic)
		{
		}

		#endregion

        #region Properties

		protected override string MapDriverResourceName
		{
			get 
			{
                // The other data sources in this namespace return this same string.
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
