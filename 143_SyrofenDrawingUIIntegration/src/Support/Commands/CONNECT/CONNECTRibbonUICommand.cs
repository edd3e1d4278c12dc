/*
 * Ribbon command that re-evaluates its enabled state when the application reports sign-on,
 * sign-off, sign-in progress, offline mode changes or loaded advisors. It subscribes to the
 * application event channel in its constructor. For those change types it queues a call on the
 * dispatcher that raises CanExecuteChanged.
 */
using System;
using System.Windows.Input;
using System.Windows.Threading;

using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.CONNECT
{
    public class CONNECTRibbonUICommand : RibbonUICommand
    {
        public CONNECTRibbonUICommand(ApplicationEventChannel applicationEventChannel, ICommand command, string name, string text, string toolTipTitle, string toolTipDescription, string graphicResourceName, string largeGraphicResourceName)
            : base(command, name, text, toolTipTitle, toolTipDescription, graphicResourceName, largeGraphicResourceName)
        {
            // The channel must be set before InitializeEvents subscribes to it, or the
            // subscription dereferences null.
            ApplicationEventChannel = applicationEventChannel;
            InitializeEvents();
        }

        private void InitializeEvents()
        {
            ApplicationEventChannel.ApplicationChanged += new ApplicationChangedHandler(ApplicationEventChannel_ApplicationChanged);
        }

        private void UpdateBentleyServices(bool update)
        {
            // The boolean argument is ignored; raising CanExecuteChanged makes listeners query
            // CanExecute again.
            OnCanExecuteChanged(this, EventArgs.Empty);
        }

        private ApplicationEventChannel ApplicationEventChannel { get; set; }

        private void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea)
        {
            Boolean blnUpdateCommand = false;

            switch (aaea.ChangeType)
            {
                case ApplicationChangeType.ConnectAdvisorsLoaded:
                case ApplicationChangeType.CONNECTClientSignOn:
                case ApplicationChangeType.CONNECTClientSignOff:
                case ApplicationChangeType.SignInProgress:
                case ApplicationChangeType.EnterOfflineMode:
                case ApplicationChangeType.ExitOfflinedMode:
                    // Every other change type is ignored, since the switch has no default branch.
                    blnUpdateCommand = true;
                    break;
            }

            if (blnUpdateCommand)
            {
                // BeginInvoke queues the update asynchronously at Input priority. If no dispatcher
                // is returned, the change is dropped without an update.
                Dispatcher dispatcher = GetDispatcher();
                if (dispatcher != null)
                    dispatcher.BeginInvoke(new InvokeCommandDelegate(UpdateBentleyServices), DispatcherPriority.Input, true);
            }
        }

        private delegate void InvokeCommandDelegate(Boolean update);
    }
}
