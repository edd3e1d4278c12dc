/*
 * Defines a parameterless delegate that produces an IAction typed by TExecuteReturnType.
 */
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
    public delegate IAction<TExecuteReturnType> GetActionDelegate<TExecuteReturnType>();
}
