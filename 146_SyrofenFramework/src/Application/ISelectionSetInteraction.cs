using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Application
{
	/// <summary>
	/// Specifies the contract for allowing users to interact with a selection set.
	/// </summary>
	public interface ISelectionSetInteraction
	{
		/// <summary>
		/// Create, add and remove all act on the domain selection set of the given project.
		/// </summary>
		void CreateDomainSelectionSet(HmIDCollection aids, IDomainProject project);
		void AddToDomainSelectionSet(HmIDCollection aids, IDomainProject project);
		void RemoveFromDomainSelectionSet(HmIDCollection aids, IDomainProject project);
		/// <summary>
		/// Counts only the sets that are not based on a query.
		/// </summary>
		int GetNonQuerySetBasedSelectionSetCount(IDomainProject project);

	}
}
