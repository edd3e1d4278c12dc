/*
 * Declares a parameterless callback that supplies a Drawing.
 */
namespace Syrofen.Drawing.Domain
{
    public delegate Drawing GetDrawingDelegate();
}
