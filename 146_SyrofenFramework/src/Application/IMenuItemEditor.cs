using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Specifies the contract for a menu item editor.
    /// </summary>
    public interface IMenuItemEditor
    {
        /// <summary>
        /// Replaces menu item values using a list of user menu items.
        /// </summary>
        /// <param name="ailistText">Text to be displayed in menus.</param>
        /// <param name="ailistTag">Tag value for menu items.</param>
        void ReplaceItems(IList ailistText, IList ailistTag);
    }
}
