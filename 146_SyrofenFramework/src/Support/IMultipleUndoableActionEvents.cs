/*
 * Undo callbacks to mark, to step back, or to act on a numbered step; each returns a bool.
 */
namespace Syrofen.Framework.Support
{
    public interface IMultipleUndoableActionEvents
    {
        bool OnUndoMarkAction();

        bool OnUndoBackAction();

        bool OnUndoNumberAction(int number);
    }
}
