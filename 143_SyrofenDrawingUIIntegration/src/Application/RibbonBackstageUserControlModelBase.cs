using System;
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Application
{
  /// <summary>
  /// The model of a backstage page: it runs the parent form's commands and hands out the ribbon
  /// commands that the page shows (AssociatedCommands, none by default).
  /// </summary>
  public abstract class RibbonBackstageUserControlModelBase : SyrofenContainerControlModel, IUserControlModel
  {
    protected RibbonBackstageUserControlModelBase(string name, IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel, IParentFormEx parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
      : base(name, applicationModel)
    {
      ParentFormUIModel = parentFormUIModel;
      ParentForm = parentForm;
      RibbonServices = ribbonServices;
      RibbonUICommandFactory = ribbonUICommandFactory;
    }

    public object ExecuteCommand(CommandType commandType)
    {
      return ParentFormUIModel.ExecuteCommand(commandType);
    }

    public object ExecuteCommand(CommandType commandType, object data)
    {
      return ParentFormUIModel.ExecuteCommand(commandType, data);
    }

    /// <summary>The application's action factory, as the type the page asks for.</summary>
    public TActionFactoryType GetActionFactory<TActionFactoryType>()
      where TActionFactoryType : Syrofen.Framework.Support.Actions.ActionFactory
    {
      return ApplicationModel.GetActionFactory<TActionFactoryType>();
    }

    /// <summary>Marks the use of a feature in the application's licensed feature set.</summary>
    public bool FeatureTrackingMark(Guid featureID)
    {
      return LicensedFeatureSet.FeatureTrackingMark(featureID);
    }

    /// <summary>The project manager, whose events tell a page that a project opened or closed.</summary>
    public IProjectEventChannel ProjectEventChannel
    {
      get { return ProjectApplicationModel.ProjectManager; }
    }

    /// <summary>The open project; null when none is open.</summary>
    public IProject CurrentProject
    {
      get { return ProjectApplicationModel.ProjectManager.CurrentProject; }
    }

    public virtual IList<IRibbonUICommand> AssociatedCommands
    {
      get { return new List<IRibbonUICommand>(); }
    }

    protected IParentFormUIModel ParentFormUIModel { get; private set; }

    protected IParentFormEx ParentForm { get; private set; }

    protected IRibbonServices RibbonServices { get; private set; }

    protected IRibbonUICommandFactory RibbonUICommandFactory { get; private set; }
  }
}
