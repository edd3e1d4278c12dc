/*
 * A named action whose Execute returns a result of the generic type.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    public interface IAction<TExecuteReturnType> : INamable
    {
        TExecuteReturnType Execute();
    }
}
