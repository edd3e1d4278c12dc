/*
 * Two ID predicates, where the link one also takes an ID-to-bool map.
 */
using System.Collections.Generic;

namespace Syrofen.LoadBuilder.Calculations
{
	public delegate bool IsValidIDDelegate(int id);

	public delegate bool IsValidLinkIDDelegate(int id, IDictionary<int, bool> linkNodeIDsMap);
}
