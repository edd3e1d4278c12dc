/*
 * Extends multiple select so elements are addressed by element type id plus id. Results come back
 * as SelectionSetItemCollection rather than bare id collections. It also adds a cleared event and
 * the sets of elements to turn off and to turn on.
 */
using System;
using Framework = Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Mapping.Support
{
    public interface IMultipleSelectEx : IMultipleSelect
    {
        /// <summary>
        /// This event has the same name as IMultiplePick's SelectionEnded but a different handler
        /// type, so it hides that event and implementers must provide both.
        /// </summary>
        event MultiSelectExSelectionEndedEventHandler SelectionEnded;
        event EventHandler SelectionCleared;

        //AddElement, RemoveElement, CurrentSelection should not need to be overriden since
        //they call the overrides below.
        Framework.Support.SelectionSetItemCollection AddElement(int elementTypeId, int id);
        Framework.Support.SelectionSetItemCollection RemoveElement(int elementTypeId, int id);

        Framework.Support.SelectionSetItemCollection AddElements(int elementTypeId, HmIDCollection ids);
        Framework.Support.SelectionSetItemCollection RemoveElements(int elementTypeId, HmIDCollection ids);

        Framework.Support.SelectionSetItemCollection CurrentSelection();
        Framework.Support.SelectionSetItemCollection CurrentElementsToTurnOff();
        Framework.Support.SelectionSetItemCollection CurrentElementsToTurnOn();
    }
}
