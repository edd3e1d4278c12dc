/*
 * Starts and stops an undoable action, naming it when it stops, and reports whether editing is
 * under way.
 */
namespace Syrofen.Framework.Support
{
    public interface ISyrofenArcGisHelper
    {
        void StartUndoableAction();

        void StopUndoableAction(string undoOperationText);

        bool IsEditting { get; }
    }
}
