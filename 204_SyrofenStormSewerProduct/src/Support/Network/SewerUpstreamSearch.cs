/*
 * Upstream trace for the sewer product that keeps all of the StormUpstreamSearch logic. It only
 * replaces the helper factory, so that a SewerDWNetworkHelper is used.
 */
#region Header

#region Using Directives

using Syrofen.Calculations.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

#endregion

#endregion
namespace Syrofen.StormSewerProduct.Support.Network
{
	public class SewerUpstreamSearch : StormUpstreamSearch
	{

		#region Constructors

		public SewerUpstreamSearch( IDomainDataSet domainDataSet, IDomainApplicationModel appModel )
			: base( domainDataSet, appModel )
		{
		}

		#endregion


		#region Overridden Methods

		protected override StormDWNetworkHelper NewDWNetworkHelper()
		{
			// Uses the constructor without the longest-branch-search flag.
			return new SewerDWNetworkHelper( ApplicationModel );
		}

		#endregion
	}
}
