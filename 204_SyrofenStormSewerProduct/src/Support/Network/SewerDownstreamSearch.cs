/*
 * Downstream trace for the sewer product that keeps all of the StormDownstreamSearch logic. It
 * only swaps in a SewerDWNetworkHelper through the NewDWNetworkHelper factory override.
 */
#region Header

#region Using Directives

using Syrofen.Calculations.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

#endregion

#endregion
namespace Syrofen.StormSewerProduct.Support.Network
{
	public class SewerDownstreamSearch : StormDownstreamSearch
	{

		#region Constructors

		public SewerDownstreamSearch( IDomainDataSet domainDataSet, IDomainApplicationModel appModel )
			: base( domainDataSet, appModel )
		{
		}

		#endregion


		#region Methods

		protected override StormDWNetworkHelper NewDWNetworkHelper()
		{
			// Uses the constructor without the longest-branch-search flag.
			return new SewerDWNetworkHelper( ApplicationModel );
		}

		#endregion
	}
}
