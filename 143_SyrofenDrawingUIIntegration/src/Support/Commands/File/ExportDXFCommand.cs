/*
 * Exports the current project to a DXF file chosen through a save dialog. Execute closes the
 * ribbon backstage, marks feature tracking and builds a save-file wrapper limited to *.dxf with an
 * overwrite prompt. It shows the prompt over the parent form with ExportDXFBackgroundPrompt as the
 * callback, which passes the filename, parameter and save options to the parent form's own method
 * of that name. The command is enabled when the lock state allows "FileExportDXF" and a project is
 * open.
 */
using Syrofen.Drawing.UI.Integration.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  public class ExportDXFCommand: RibbonCommandBase
  {
    public ExportDXFCommand(SyrofenParentFormUIModelBase parentFormUIModel, IParentFormEx parentForm,
        IRibbonServices ribbonServices) : base("FileExportDXF", parentFormUIModel)
    {
      ParentForm = parentForm;
      RibbonServices = ribbonServices;
    }

    #region Overridden methods

    public override bool CanExecute(object parameter)
    {
        bool returnValue = CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;

        return returnValue;
    }

    public override void  Execute(object parameter)
    {
      RibbonServices.IsBackstageOpen = false;
      ParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileExportDXF);

      // CheckFileExists is false so a new file name can be typed; CheckPathExists still requires
      // the folder to exist.
      SaveFileWrapper saveFileWrapper = new SaveFileWrapper()
      {
          CheckFileExists = false,
          CheckPathExists = true,
          OverwritePrompt = true,
          DefaultExt = "dxf",
          Filter = "DXF (*.dxf)|*.dxf",
          Title = TextManager.Current["DXFExportTitle"]
      };

      saveFileWrapper.ShowPrompt(GraphicalDrawingRibbonParentForm, ExportDXFBackgroundPrompt, null);

      // Dispose follows ShowPrompt directly, so the wrapper is released once the prompt returns
      // normally.
      saveFileWrapper.Dispose();
    }

    #endregion

    #region Private helpers

    /// <summary>
    /// Filename is passed by ref, so the parent form can change the name the wrapper ends up with.
    /// </summary>
    private bool ExportDXFBackgroundPrompt(ref string filename, object param, SaveOptions options)
    {
      return GraphicalDrawingRibbonParentForm.ExportDXFBackgroundPrompt(ref filename, param, options);
    }
    #endregion

    #region Properties

    private GraphicalDrawingRibbonParentForm GraphicalDrawingRibbonParentForm
    {
      // The "as" cast gives null when the parent form is not a GraphicalDrawingRibbonParentForm.
      get { return ParentForm as GraphicalDrawingRibbonParentForm; }
    }
    private IParentFormEx ParentForm { get; set; }
    private IRibbonServices RibbonServices { get; set; }

    #endregion
  }
}
