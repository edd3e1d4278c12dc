/*
 * Adds lookup by position to the element list manager through a partial interface.
 */
using Syrofen.Support.Support;
namespace Syrofen.Framework.Manager
{
    public partial interface IElementListManager : IListManager
    {
        IElementListManagerElement ElementAt(int position);
    }
}
