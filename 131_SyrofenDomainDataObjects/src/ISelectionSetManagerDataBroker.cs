/*
 * Declares a selection set manager with its own SelectionSetType and a per-set type lookup by ID.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.DataObjects
{
	public interface ISelectionSetManagerDataBroker : IModelingElementManagerDataBroker
	{
		SelectionSetType SelectionSetType { get; }

		SelectionSetType GetSelectionSetType(int selectionSetID);

	}
}
