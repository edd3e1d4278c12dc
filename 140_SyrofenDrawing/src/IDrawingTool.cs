/*
 * Declares the contract for a drawing tool or interaction. It receives mouse, key, menu and
 * drawing-offset events together with the drawing control, exposes a cursor with a change event,
 * and can be activated, deactivated or have an interaction cancelled.
 */
using System.Windows.Forms;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Defines the common functions for either a tool or an interaction.
    /// </summary>
    public interface IDrawingTool
    {
        event CursorChangedEventHandler CursorChanged;
        Cursor Cursor { get; }
        string Name { get; }
        void Activate();
        void Deactivate();
        void CancelInteraction(IDrawingControl drawingControl);

        /// <summary>
        /// Modifier keys arrive as a separate argument next to the Windows Forms mouse arguments.
        /// </summary>
        void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys);
        void HandleMouseMove(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys);
        void HandleMouseUp(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys);
        void HandleMenuRequest(IDrawingControl drawingControl, MouseEventArgs e);
        void HandleKeyDown(IDrawingControl drawingControl, KeyEventArgs e);
        void HandleDrawingOffsetChanged(IDrawing drawing, DrawingOffsetChangedEventArgs e);

        bool ClearSelectionOnFinish { get; }
        bool IsNavigation { get; }
    }
}
