/*
 * Declares the handler type that receives a sender and ApplicationChangedArgs.
 */
namespace Syrofen.Framework.Application
{
    public delegate void ApplicationChangedHandler(object aobject, ApplicationChangedArgs aaea);
}
