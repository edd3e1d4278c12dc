/*
 * Runs the track-changes password action, which is fetched from the GraphicalActionFactory of the
 * current application model on each click. It follows the same fetch-then-execute pattern as the
 * other change-tracking commands on the review menu. Only the factory method that supplies the
 * action differs. An open project is required.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.ArcGIS;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Lock Change Tracking Command.
    /// </summary>
    [Guid("88538A1E-4F20-46d5-A48E-C757731B5602")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.LockChangeTrackingCommand")]
    [ComVisible(true)]
    public class LockChangeTrackingCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.LockChangeTrackingCommand"/> class.
        /// </summary>
        public LockChangeTrackingCommand()
        {
            SetCaptionKey("LockChangeTracking");
            SetBitmap("trackchangeslock");
            this.RequiresProject = true; 
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override void OnClick()
        {
            IApplicationManager appManager = ApplicationManagerBase.GetInstance();
            GraphicalActionFactory graphFactory =
                appManager.ApplicationModel.GetActionFactory<GraphicalActionFactory>();

            // GetOpenTrackChangesPasswordAction takes no arguments, unlike the change-tracking
            // actions that take a boolean. A new action is built for each click.
            ActionBase<bool, IQueryApplicationState> locktrkAction =
                graphFactory.GetOpenTrackChangesPasswordAction(); 
            
            locktrkAction.Execute(); 
        }

        #endregion
    }
}
