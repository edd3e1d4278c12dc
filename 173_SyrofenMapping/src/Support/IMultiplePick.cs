/*
 * Defines a multiple-pick session. AddElement, RemoveElement and CurrentSelection return id
 * collections, and changes of selection mode and interaction mode raise events. EndSelection,
 * CancelSelection and ClearSelection act on the session, with SupportsClearSelection exposed
 * alongside.
 */
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
	//
	// Interface for UI level class to perform multiple pick
	//

	public interface IMultiplePick
	{        
		event MultiPickSelectionEndedEventHandler SelectionEnded;
        event InteractionModeChangedEventHandler InteractionModeChanged;
        event MultiPickSelectionModeChangedEventHandler SelectionModeChanged;

        HmIDCollection CurrentSelection();
        HmIDCollection AddElement(int id);
		HmIDCollection RemoveElement(int id);

		MultiPickSelectionMode SelectionMode { get; set; }

        InteractionMode InteractionMode { get; set; }

		bool SupportsClearSelection { get; }

        void EndSelection();
        void CancelSelection();
        void ClearSelection();
    }
}
