using System;

namespace Syrofen.Framework.Support
{
    // Designed specifically for the project physical version history dockable pane window psoting command.  THis would otherwise required
    // a command handler added inside the Syrofen.Framework.CommandHub code if it weren't for this.
    public interface IFrameworkUIEvents
    {
        /// <summary>
        /// commandId names the UI command to post.
        /// </summary>
        void OnNotifyUI( int commandId );

        /// <summary>
        /// The ID names the type of docking manager whose window should be shown.
        /// </summary>
        void ShowDockingWindow( Int32 dockingManagerTypeId );
    }

}
