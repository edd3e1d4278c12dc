/*
 * Starts picking one element among the given types, with a validation callback per id and a
 * handler that runs when selection ends.
 */
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer
{
    public interface IElementSelection
    {
        void SelectElementId(HmIDCollection validTypes, SelectionEndedEventHandler selectionEndedHandler, GenericGetOneObjectWithOneParameterEventHandler<int, bool> elementValidationHandler, string title, string text);
    }
}
