/*
 * A list element with an editable label and an integer ID.
 */
using Syrofen.Support.Support;
namespace Syrofen.Framework.Manager
{
    public interface IElementListManagerElement : IEditLabeled
    {
        int ID { get; }
    }
}
