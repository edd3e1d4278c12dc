/*
 * A COM-visible ArcGIS command that prepares the drawing version before running the Skelebrate
 * application command. On click, it walks from the application manager to the parent form UI
 * model, then to its parent form model and current project. It sets the layout controller
 * drawing's Version to the project's total number of database opens plus one, and only after that
 * executes Skelebrate.
 */
using System;
using System.Windows.Forms;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Drawing.Domain;
using Syrofen.Idaho.Application;
using Syrofen.Support.Support;
using Syrofen.Support;
using Syrofen.WaterProduct.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Summary description for SkelebratorCommand.
    /// </summary>
    [System.Runtime.InteropServices.Guid("FF1BC357-B16E-444e-9CE2-C657FF1BBE21")]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.SkelebratorCommand")]

    public class SkelebratorCommand : Syrofen.ArcGIS.UI.ParentCommandBase
    {
        #region Constructors ............................................................................

        public SkelebratorCommand()
            :
            base()
        {
            this.SetBitmap("skelebrator");
            this.SetCaptionKey("ToolsSkelebrator");
            this.RequiresProject = true;
        }
        #endregion

        #region Overrides ...............................................................................

        public override void OnClick()
        {
            IApplicationManager appMan = ApplicationManagerBase.GetInstance();

            // These are hard casts. If the parent form UI model or the current project is of
            // another type, an InvalidCastException is thrown and Skelebrate never runs.
            WaterGEMSParentFormUIModel parentFormUIModel = (WaterGEMSParentFormUIModel)appMan.ParentFormSurrogate.ParentFormUIModel;
            WaterProductParentFormModel model = parentFormUIModel.IdahoParentFormModel;
            IGraphicalProject project = (IGraphicalProject)model.CurrentProject;
            // The cast to int applies before adding one. For example, a DatabaseTotalNumberOfOpens
            // of 4 gives a Version of 5.
            appMan.LayoutController.AutoCADDrawing.Version = (int)project.DatabaseTotalNumberOfOpens + 1;

            this.ExecuteCommand(ApplicationCommands.Skelebrate);
        }

        #endregion
    }
}
