using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.SCADA.Domain.Application;
using Syrofen.Framework.Manager;
using Syrofen.SCADA.Forms.EditorModel;
using Syrofen.SCADA.Forms.EditorModel.Datasources;
using Syrofen.SCADA.Forms.EditorModel.Signals;

namespace Syrofen.SCADA.Forms.Application
{
  /// <summary>
  /// The base UseControl form for the SCADAEdtior tool. 
  /// </summary>
  public class PreviewUserControlModelBase :
    SyrofenUserControlModel
  {

    #region Constructors

    /// <summary>
    /// Constructor which initializes a new instance of <see cref="PreviewUserControlModelBase"/>.
    /// </summary>
    /// <param name="applicationModel">The <see cref="IApplicationModel"/> to which the form
    /// and this form model belong.</param>
    /// <param name="datasourceEditorModel"> to be used by the form model.</param>
    /// <param name="signalEditorModel"> to be used by the form model.</param>
    /// <param name="scadaTreeModel"> representing the datasources.</param>
    /// <param name="undoManager"> used for undoing user edits.</param>
    /// <param name="name">The name of the user control model.</param>
    /// <param name="scadaNPM"> used to format the preview values.</param>
    public PreviewUserControlModelBase(
      string name,
      IApplicationModel applicationModel,
      ScadaDatasourceEditorModel datasourceEditorModel,
      ScadaSignalEditorModel signalEditorModel,
      ScadaTreeModel scadaTreeModel,
      UndoManager undoManager,
      NumericPresentationManager scadaNPM)

      : base(name, applicationModel)
    {
      // The tree, editor models and undo manager are shared with the owning form model, not owned
      // by this preview.
      this.ScadaTreeModel = scadaTreeModel;
      this.DatasourceEditorModel = datasourceEditorModel;
      this.SignalEditorModel = signalEditorModel;
      this.UndoManager = undoManager;
      this.SCADANumericPresentationManager = scadaNPM;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Retrieves a <see cref="IBindingFieldDefinition"/> for a field on the DatasourceEditorModel.
    /// </summary>
    /// <param name="name">The name of the field to get the field definition for.</param>
    /// <returns>An <see cref="IBindingFieldDefinition"/> containing the definition of the
    /// fields that is part of the model.</returns>
    public IBindingFieldDefinition DatasourceFieldDefinitionNamed(string name)
    {
      // Field definitions come from the shared datasource editor model, so they reflect its
      // current position.
      return this.DatasourceEditorModel.BindingFieldDefinitionNamed(name);
    }

    /// <summary>
    /// Retrieves a <see cref="IBindingFieldDefinition"/> for a field on the SignalEditorModel.
    /// </summary>
    /// <param name="name">The name of the field to get the field definition for.</param>
    /// <returns>An <see cref="IBindingFieldDefinition"/> containing the definition of the
    /// fields that is part of the model.</returns>
    public IBindingFieldDefinition SignalFieldDefinitionNamed(string name)
    {
      // Field definitions come from the shared signal editor model, so they reflect its current
      // position.
      return this.SignalEditorModel.BindingFieldDefinitionNamed(name);
    }
    #endregion

    #region FormModel

    /// <summary>
    /// Creates a new form model; a numeric formatter form model uses the UndoManager of the preview.
    /// </summary>
    public override SyrofenFormModel NewFormModel(string astringName, Type atypeFormModel, object[] aarrayArgs)
    {
      // A numeric formatter form gets the preview's undo manager so its edits are rolled back with
      // the rest on Cancel.
      if (atypeFormModel == typeof(NumericFormatterFormModel))
      {
        UndoManager undoManager = UndoManager;

        // The first argument must be a NumericFormatterEditorModel, otherwise the cast throws.
        return new NumericFormatterFormModel(this.ApplicationModel, (NumericFormatterEditorModel)aarrayArgs[0], undoManager);
      }
      else
      {
        // Any other requested type gets a plain SyrofenFormModel, and the type and arguments are
        // ignored.
        return new SyrofenFormModel(astringName, this.ApplicationModel);
      }
    }

      #endregion


      #region Properties
      /// <summary>
      /// Determines if the preview form is automatically refreshed when datasources or signals change. 
      /// True - auto refresh
      /// False - manual refresh
      /// </summary>
      public bool AutoRefresh { get; set; }

    /// <summary>
    /// Represents the SignalEditorModel.
    /// </summary>
    protected ScadaSignalEditorModel SignalEditorModel { get; private set; }

    /// <summary>
    /// Represents the DatasourceEditorModel.
    /// </summary>
    protected ScadaDatasourceEditorModel DatasourceEditorModel { get; private set; }

    /// <summary>
    /// Represents the ScadaTreeModel.
    /// </summary>
    protected ScadaTreeModel ScadaTreeModel { get; private set; }

    /// <summary>
    /// Represents the cureent project.
    /// </summary>
    protected IDomainProject CurrentProject
    {
      get
      {
        // Read fresh on each access so it follows the project manager's current project.
        return this.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
      }
    }

    /// <summary>
    /// Represents the UndoManager.
    /// </summary>
    protected UndoManager UndoManager { get; private set; }

    /// <summary>
    /// Represents the numeric presentation manager used by the SCADA previews.
    /// </summary>
    protected NumericPresentationManager SCADANumericPresentationManager { get; private set; }

    #endregion

	#region Private Methods

	/// <summary>
	/// Returns the scada source of the selected datasource node in the <see cref="ScadaTreeModel"/>,
	/// or of its parent datasource node when a signal is selected.
	/// </summary>
	/// <returns>The <see cref="IScadaSourceAdapter"/> of the selection or null</returns>
	protected IScadaSourceAdapter GetScadaSource()
	{
	  // Any selection that is not a tree node model yields null.
	  IScadaTreeNodeModel selectedNode = this.ScadaTreeModel.SelectedNodeModel as IScadaTreeNodeModel;

        if (selectedNode != null && selectedNode.Parent == null)
        {
            // A top-level node is the datasource; the cast assumes such nodes are datasource
            // nodes.
            return ((IScadaDatasourceTreeNodeModel)selectedNode).ScadaSource;
        }
        else if (selectedNode != null && selectedNode.Parent != null)
        {
            // A child node is a signal, and its parent carries the datasource.
            return ((IScadaDatasourceTreeNodeModel)selectedNode.Parent).ScadaSource;
        }
        else
        {
            return null;
        }
	}

	/// <summary>
	/// Returns the ID of the currently selected <see cref="ScadaDatasource"/>.
	/// </summary>
	protected int GetDatasourceID()
	{
	  // This is the editor model's current element, which follows SetActiveID rather than the tree
	  // selection.
	  return this.DatasourceEditorModel.ElementId;
	}
	#endregion Private Methods
  }
}
