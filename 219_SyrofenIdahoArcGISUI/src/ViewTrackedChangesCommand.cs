/*
 * Runs the change-log action, obtained on each click from the GraphicalActionFactory of the
 * current application model. ReviewMenu lists it at position 1 with Group set, so it begins the
 * group that continues with the track, lock and options commands. An open project is required.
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
    /// Class definition for the View Tracked Changes Command.
    /// </summary>
    [Guid("B65FFF79-1F2A-414B-942E-405981E63F30")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ViewTrackedChangesCommand")]
    [ComVisible(true)]
    public class ViewTrackedChangesCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ViewTrackedChangesCommand"/> class.
        /// </summary>
        public ViewTrackedChangesCommand()
        {
            SetCaptionKey("ViewTrackedChanges");
            SetBitmap("trackchanges");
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

            // The action is built fresh and executed once; nothing is kept on the command between
            // clicks.
            ActionBase<bool, IQueryApplicationState> vPlanAction =
                graphFactory.GetOpenChangeLogAction();
            
            vPlanAction.Execute();
        }

        #endregion
    }
}
