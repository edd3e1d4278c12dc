/*
 * Declares a parameterless callback that supplies an IDrawingControl.
 */
namespace Syrofen.Drawing.Domain
{
    public delegate IDrawingControl DrawingControlDelegate();
}
