/*
 * Event channel raised when property grid fields are requested.
 */
namespace Syrofen.Framework.Support
{
    public interface IPropertyGridFieldsRequestedEventChannel : IEventChannel
    {
        event PropertyGridFieldsRequestedHandler PropertyGridFieldsRequested;
    }
}
