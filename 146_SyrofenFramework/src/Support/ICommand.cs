/*
 * A labeled command that runs with or without an argument object.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    public interface ICommand : IEditLabeled
    {
        void Execute();
        void Execute(object aobject);
    }
}
