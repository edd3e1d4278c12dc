using System.Drawing;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// This interface was designed to abstract a portion of
    /// behavior for Win32-based system menu.  This can be
    /// disabled until a custom menu replacement is ready.
    /// </summary>
    internal interface ISystemMenuOpener
    {
        void   OpenSystemMenu();
        /// <summary>
        /// The overload without a point leaves the position to the implementation.
        /// </summary>
        void   OpenSystemMenu(Point screenPosition);
    }
}
