/*
 * Exposes a map from each node ID to its nearest link ID.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Calculations
{

	public interface ILoadBuildNearestLinkResults
	{
		IDictionary<int, int> NodeIDToNearestLinkIDMap {
			get;
		}
	}
}
