/*
 * A hook called with the transformation context when an addition happens.
 */
namespace Syrofen.Domain.DataExchange
{
    public interface IOnAddTrigger
    {
        void OnAdd(DataTransformationContext context);
    }

}
