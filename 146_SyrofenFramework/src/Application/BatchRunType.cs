/*
 * Batch run scopes valued 0 to 3, with Custom set explicitly to 3.
 */
namespace Syrofen.Framework.Application
{
    public enum BatchRunType
    {
        All,
        Hierarchy,
        Children,
        Custom = 3,
    }
}
