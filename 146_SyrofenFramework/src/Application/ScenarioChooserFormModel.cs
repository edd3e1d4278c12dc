/*
 * Form model for choosing scenarios: on first use it builds a ScenarioChooserTreeEditorModel over
 * the current project's domain data set and forwards check, uncheck, expand and collapse commands
 * to it. The check-scenario flag and the two tree state managers given to the constructor are
 * handed to that tree model when it is created. Subclasses can offer custom options by overriding
 * ShowCustomOption, GetCustomOptions and DefaultCustomOptionValue; by default none are shown and
 * the value starts as null.
 */
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Application
{
  public class ScenarioChooserFormModel : SyrofenFormModel
  {
    private ScenarioChooserTreeEditorModel m_treeModel;

    #region Construction

    public ScenarioChooserFormModel(IApplicationModel applicationModel, bool checkScenarioState, TreeExpandedStateManager treeExpandedStateManager, TreeExpandedStateManager treeCheckStateManager)
      : base("ScenarioChooserFormModel", applicationModel)
    {
      TreeExpandedStateManager = treeExpandedStateManager;
      TreeCheckStateManager = treeCheckStateManager;
      CheckScenarioState = checkScenarioState;
      // A virtual call from the constructor, so a subclass override runs before that subclass's
      // own constructor body.
      CustomOptionValue = DefaultCustomOptionValue();
    }
    #endregion Construction

    #region Properties

    /// <summary>
    /// After disposal the field is null, so a later ScenarioChooserTreeModel access would build a
    /// new tree model.
    /// </summary>
    public override void Dispose()
    {
      if (m_treeModel != null)
        m_treeModel.Dispose();
      m_treeModel = null;
      base.Dispose();
    }

    public void CheckAllValidScenarios()
    {
      ScenarioChooserTreeModel.CheckAllValidScenarios();
    }

    public void UncheckAllScenarios()
    {
      ScenarioChooserTreeModel.UncheckAllScenarios();
    }

    public void ExpandAll()
    {
      ScenarioChooserTreeModel.ExpandAll();
    }

    public void CollapseAll()
    {
      ScenarioChooserTreeModel.CollapseAll();
    }

    public void CheckChildren()
    {
      ScenarioChooserTreeModel.CheckChildren();
    }

    public void UncheckChildren()
    {
      ScenarioChooserTreeModel.UncheckChildren();
    }

    public void CheckHierarchy()
    {
      ScenarioChooserTreeModel.CheckHierarchy();
    }

    public void UncheckHierarchy()
    {
      ScenarioChooserTreeModel.UncheckHierarchy();
    }

    public ScenarioChooserTreeEditorModel ScenarioChooserTreeModel
    {
      get
      {
        // Built from whichever project is current at first access and kept until Dispose clears
        // it, so later project changes do not rebuild it.
        if (m_treeModel == null)
          m_treeModel = new ScenarioChooserTreeEditorModel(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, CheckScenarioState, TreeExpandedStateManager, TreeCheckStateManager);
        return m_treeModel;
      }
    }

    public override string HelpId
    {
      get
      {
        return "81480";
      }
    }

    public virtual bool ShowCustomOption
    {
      get { return false; }
    }

    public object CustomOptionValue
    {
      get;
      set;
    }

    public IList CustomOptions
    {
      get
      {
        // GetCustomOptions runs on every read, so the default returns a new empty list each time.
        return GetCustomOptions();
      }
    }

    protected virtual IList GetCustomOptions()
    {
      return new ArrayList();
    }

    protected virtual object DefaultCustomOptionValue()
    {
      return null;
    }
    #endregion Properties

    private bool CheckScenarioState
    {
      get;
      set;
    }

    private TreeExpandedStateManager TreeExpandedStateManager
    {
      get;
      set;
    }

    private TreeExpandedStateManager TreeCheckStateManager
    {
      get;
      set;
    }

  }
}
