namespace Syrofen.Drawing.Control.Application
{
  using System.Collections.Specialized;
  using System.Windows.Forms;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Support;
  using Syrofen.Framework.Windows.Forms.Library;
  using Syrofen.ScenarioComparison.Application;
  using Syrofen.ScenarioComparison.Forms;

  public abstract partial class GraphicalParentFormUIModelBase
  {
      #region <AUTO-DOCUMENT> Method RunScenarioComparison(engineTypes)  </AUTO-DOCUMENT>
      /// <summary>
      /// Opens a new <see cref="ScenarioComparisonParentForm"/> for the 
      /// current project and populates it with the compatable scenario 
      /// comparison extensions in the <paramref name="engineTypes"/> list, 
      /// or restores the one already open for the current project.
      /// </summary>
      protected void RunScenarioComparison(StringCollection engineTypes)
      {
        Cursor.Current = Cursors.WaitCursor;
        try
        {

          ScenarioComparisonParentForm parentForm = null;
          // A comparison form is kept for each project. A new one is built when none exists or the
          // cached one was closed, since a disposed form cannot be shown again.
          if (!ScenarioComparisons.Contains(ApplicationModel.ProjectManager.CurrentProject) || (ScenarioComparisons.Contains(ApplicationModel.ProjectManager.CurrentProject) && ((Form)ScenarioComparisons[ApplicationModel.ProjectManager.CurrentProject]).IsDisposed))
          {
            SyrofenFormModel parentFormModel = NewScenarioComparisonParentFormModel(engineTypes);
            parentForm = new ScenarioComparisonParentForm(parentFormModel);
            // Replaces any disposed entry, so the map keeps one live form per project.
            ScenarioComparisons[ApplicationModel.ProjectManager.CurrentProject] = parentForm;
            FormLibrary.Show(parentForm, ParentOwnerWindow, FormStartPosition.CenterParent);
          }
          else
          {
            parentForm = (ScenarioComparisonParentForm)ScenarioComparisons[ApplicationModel.ProjectManager.CurrentProject];
            FormLibrary.RestoreWindow(parentForm);
          }
        }
        finally
        {
          // The cursor is reset even if building or showing the form throws.
          Cursor.Current = Cursors.Default;
        }
      }

      protected virtual ScenarioComparisonParentFormModel NewScenarioComparisonParentFormModel(StringCollection engineTypes)
      {
        return new ScenarioComparisonParentFormModel(ApplicationModel,
                                                          engineTypes,
                                                          new ZoomToElementHandler(SyrofenParentFormUIModel_UserNotificationDoubleClicked),
                                                          LayoutController.FeatureManager,
                                                          LayoutController.DomainManager);
      }
      #endregion
  }
}
