/*
 * A callback type that receives the new state of an annotation table toggle option.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public delegate void AnnotationTableToggleOptionUpdatedDelegate(bool toggleState);
}
