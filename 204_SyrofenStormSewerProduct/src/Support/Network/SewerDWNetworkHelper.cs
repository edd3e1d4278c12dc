/*
 * Supplies the sewer-specific objects that the inherited network helper assembles. It does this by
 * overriding three factory methods, returning a SWGNetworkBuilder, an
 * IxsalioDomainNetworkElementInput and a SWGInputData. The input data is tied to the data set's
 * active scenario. The builder and the input data both use the application model's numeric
 * formatter map.
 */
#region Header

#region Using Directives

using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator;
using Syrofen.Support.User;
using System.Collections;

#endregion

#endregion
namespace Syrofen.StormSewerProduct.Support.Network
{
	public class SewerDWNetworkHelper : StormDWNetworkHelper
	{

		#region Constructors

		public SewerDWNetworkHelper( IDomainApplicationModel appModel )
			:base( appModel )
		{ }

		/// <summary>
		/// Hands the longest-branch-search flag to the base; NewNetworkBuilder forwards
		/// m_forLongestBranchSearch as the builder's last argument.
		/// </summary>
		public SewerDWNetworkHelper( IDomainApplicationModel appModel, bool forLongestBranchSearch )
			: base( appModel, forLongestBranchSearch )
		{ }

		#endregion


		#region Overridden Methods

		protected override global::Syrofen.Calculations.Dynamic.InputCreator.NetworkBuilder NewNetworkBuilder( DomainNetworkElementInput networkInput, InputData inputData )
		{
			return new SWGNetworkBuilder( networkInput, inputData, null, ApplicationModel.NumericFormatterMap, null, false, m_forLongestBranchSearch );
		}

		protected override DomainNetworkElementInput NewDomainNetworkElementInput(IDomainDataSet domainDataSet)
		{
			return new IxsalioDomainNetworkElementInput( domainDataSet );
		}

		protected override InputData NewInputData( IDomainDataSet domainDataSet, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, ArrayList userNotificationList )
		{
			// The scenario ID is read each time this is called, so the input data follows
			// whichever scenario is active at that moment.
			return new SWGInputData( domainDataSet.ScenarioManager.ActiveScenarioID, networkInput, supportInput, userNotificationList, ApplicationModel.NumericFormatterMap );
		}

		#endregion
	}
}
