/*
 * A checked menu item for change tracking. Checked reports whether change tracking is enabled on
 * the open project's domain data set, and OnClick runs the track-changes action from the
 * application's GraphicalActionFactory. Checked walks from the application manager to the current
 * project and then to its MultiFileDomainProjectBase, returning false at any missing or closed
 * step. The command has a caption but no bitmap, and it requires an open project.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;

using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;

using Syrofen.Mapping.Support;
using Syrofen.Support.Units;

using Syrofen.Idaho.ArcGIS.UI;

using Syrofen.ArcGIS.UI;
using Syrofen.Drawing;
using Syrofen.Drawing.Domain;

using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.ArcGIS;
using ESRI.ArcGIS.Geodatabase;
using Syrofen.Domain;
using Syrofen.Drawing.Control;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Track Changes Command.
    /// </summary>
    [Guid("53CC650D-20C0-40c0-A5DC-787303591900")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.TrackChangesCommand")]
    [ComVisible(true)]
    public class TrackChangesCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.TrackChangesCommand"/> class.
        /// </summary>
        public TrackChangesCommand()
        {
            SetCaptionKey("TrackChanges");
            this.RequiresProject = true; 
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Determine when the command is checked and the message of command.
        /// </summary>
        /// <value></value>
        public override bool Checked
        {
            get
            {
                IApplicationManager appManager = ApplicationManagerBase.GetInstance();
                IArcGISProject project = appManager.CurrentProject;
                // No current project shows the item unchecked rather than raising an error.
                if (project != null)
                {
                    // The as-cast yields null for project types other than
                    // MultiFileDomainProjectBase, and those also fall through to false.
                    MultiFileDomainProjectBase domainProject = project.Project as MultiFileDomainProjectBase;
                    // IsOpen is tested before DomainDataSet is read, so a closed project shows as
                    // unchecked.
                    if (null != domainProject && domainProject.IsOpen)
                    {
                        return domainProject.DomainDataSet.ChangeTrackingEnabled;
                    }
                }
                return false;
            }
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

            // Passes true to GetTrackChangesAction, whereas the options command asks for
            // GetDefaultChangeTrackingAction(false). The checked state is not set here; it follows
            // ChangeTrackingEnabled the next time Checked is read.
            ActionBase<bool, IQueryApplicationState> trkAction =
                graphFactory.GetTrackChangesAction(true);
            
            trkAction.Execute();
        }

        #endregion
    }
}
