/*
 * Cursor-style action list: FirstAction and NextAction move the current action, and actions can be
 * deleted by ID.
 */
namespace Syrofen.Water.Skeletonizer.Engine
{
    public interface ISkeActionList
    {
        int ActionCount { get; }
        int CurrentActionID { get; }
        int RemovalCandidateOneID { get; }
        int RemovalCandidateTwoID { get; }
        void FirstAction();
        void NextAction();
        void DeleteAction( int actionID );
    }
}
