/*
 * Declares the handler type that receives a sender and PositionEventArgs.
 */
namespace Syrofen.Framework.Adapting
{
    public delegate void PositionChangeHandler(object aobject, PositionEventArgs apea);
}
