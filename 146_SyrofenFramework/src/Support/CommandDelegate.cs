/*
 * A parameterless command callback with no return value.
 */
namespace Syrofen.Framework.Support
{
    public delegate void CommandDelegate();
}
