/*
 * Extends the tool contract with completion and cancellation events and a finished flag.
 */
namespace Syrofen.Drawing
{
    public interface IDrawingInteraction : IDrawingTool
    {
        event DrawingInteractionEventHandler InteractionCompleted;
        event DrawingInteractionEventHandler InteractionCancelled;
        bool IsDone { get; }
    }
}
