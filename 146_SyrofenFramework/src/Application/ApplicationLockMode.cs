/*
 * Declares a lock mode enumeration whose only member is GridBrowser.
 */
namespace Syrofen.Framework.Application
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Naming", "CA1720:Identifier contains type name", Justification = "<Pending>")]
    public enum ApplicationLockMode
    {
        GridBrowser
    }
}
