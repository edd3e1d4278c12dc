/*
 * A command item that holds a collection of further command items.
 */
namespace Syrofen.Framework.Support
{
    public interface ICompositeCommandItem : ICommandItem
    {
        CommandItemCollection CommandItems { get; }
    }
}
