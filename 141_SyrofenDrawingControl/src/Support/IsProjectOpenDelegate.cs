/*
 * A parameterless callback signature that returns a bool, named for asking whether a project is
 * open.
 */
namespace Syrofen.Drawing.Control.Support
{
   public delegate bool IsProjectOpenDelegate();
}
