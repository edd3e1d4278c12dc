/*
 * Search contract in which SearchByLabel runs a search by label and Results holds the element ids
 * found.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IDomainElementSearch
	{
		void SearchByLabel ( string label );
		HmIDCollection Results { get;}
	}
}
