/*
 * Fills the two hooks of the submodel-to-domain base class with the same values as the SewerGems
 * variant: one map-driver resource name and a storm-sewer data source. Only the class name
 * differs.
 */
using Syrofen.Domain.DataExchange.Submodels;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Sewer.DataExchange.Submodels
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="3rd-party code.")]
	public class SewerSubmodelToDomainDataSource : SubmodelToDomainDataSource
	{

		#region Constructor

		/// <summary>
		/// Takes only the domain data set; unlike the domain-to-submodel direction, no
		/// element-type-to-IDs dictionary is passed.
		/// </summary>
		public SewerSubmodelToDomainDataSource(IDomainDataSet domainDataSet)
			: base(domainDataSet)
		{
		}

		#endregion

        #region Properties

		protected override string MapDriverResourceName
		{
			get 
			{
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
