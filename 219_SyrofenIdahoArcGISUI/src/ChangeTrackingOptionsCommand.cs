/*
 * Runs the default change-tracking action that the application's GraphicalActionFactory supplies.
 * The factory is fetched from the current application model on every click rather than held on the
 * command. The command applies only with an open project.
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
    /// Class definition for the Change Tracking Options Command.
    /// </summary>
    [Guid("C4FFE999-6797-4cc4-AA3D-2E148F965CB6")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ChangeTrackingOptionsCommand")]
    [ComVisible(true)]
    public class ChangeTrackingOptionsCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ChangeTrackingOptionsCommand"/> class.
        /// </summary>
        public ChangeTrackingOptionsCommand()
        {
            SetCaptionKey("ChangeTrackingOptions");
            SetBitmap("trackchangesoptions"); 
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

            // The argument false is passed to GetDefaultChangeTrackingAction, while
            // TrackChangesCommand uses a different factory method, GetTrackChangesAction, with
            // true. A new action is requested on each click and executed once, and any result it
            // gives is not inspected.
            ActionBase<bool, IQueryApplicationState> trkAction =
                graphFactory.GetDefaultChangeTrackingAction(false);
            
            trkAction.Execute();
        }

        #endregion
    }
}
