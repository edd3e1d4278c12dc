/*
 * Declares a callback that takes the integer ID of an element.
 */
namespace Syrofen.Framework.Adapting
{
    public delegate void ZoomToElementHandler(int aintElementId);
}
