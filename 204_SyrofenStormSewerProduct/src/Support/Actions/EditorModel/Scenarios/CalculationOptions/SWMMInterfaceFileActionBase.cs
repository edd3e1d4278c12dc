/*
 * Base for actions that build a field definition for a SWMM interface file path and attach an Edit
 * command whose behaviour each subclass supplies. ExecuteImpl stores the application model and
 * reads the field type's associated action parameters, which can override the default "dat"
 * extension. It then adds the command. Subclass delegates can call OpenFile or SaveFile; both show
 * a local-only dialog filtered on the extension and store the chosen path in the field for the
 * edited element. Those helpers rely on the application model stored by ExecuteImpl for their
 * owner window.
 */
#region References
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using System.Text;
using Syrofen.ProjectWiseFacade;
using System.Windows.Forms;
#endregion

namespace Syrofen.StormSewerProduct.Support.Actions.EditorModel.Scenarios.CalculationOptions
 {

  /// <summary>
  /// Provides functionality associated with custom ExtraEditCommands added to a FieldDefinition
  /// </summary>
  public abstract class SWMMInterfaceFileActionBase : ActionBase<IFieldDefinition, IQueryApplicationState>
   {
    #region Constructor

    public SWMMInterfaceFileActionBase(string name, IQueryApplicationState queryApplicationState, IDomainField field, IDomainElementEditorModel domainEditorModel)
      : base(name, queryApplicationState)
     {
      this.DomainField = field;
      this.DomainEditorModel = domainEditorModel;
     }

    #endregion

    #region Inherited Members

    protected override IFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
     {
      // Stored for OpenFile and SaveFile, which run later from the command.
      this._ApplicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
      IFieldDefinition fieldDefinition = new DomainFieldDefinition(DomainEditorModel, DomainField, DomainField.Name, ((IEditField)DomainField).DefaultValue);


      // Parameters are read before GetCommandDelegate is called, so any subclass override of
      // ReadParameters has run when the delegate is created.
      this.InitializeParameters();

      fieldDefinition.ExtraEditCommands.Add(new CommandItem("Edit", new SimpleCommand(this.GetCommandDelegate())));

      return fieldDefinition;
     }

    private void InitializeParameters()
     {
      string assemblyName, methodName;
      IDictionary<string, string> parameters;
      // Only the parameters are used; the action's assembly and method names are ignored here.
      this.DomainField.FieldType.GetAssociatedAction(out assemblyName, out methodName, out parameters);
      this.ReadParameters(parameters);
     }

    #endregion

    #region Abstract Methods

    protected abstract CommandDelegate GetCommandDelegate();

    #endregion

    #region Fields

    private string _Extension = "dat";
    private IApplicationModel _ApplicationModel;

    #endregion
    #region Methods

    /// <summary>
    /// A missing Extension key keeps "dat". Overrides that read more keys should call this base
    /// method to keep the extension.
    /// </summary>
    protected virtual void ReadParameters(IDictionary<string, string> parameters)
     {
      if (parameters.ContainsKey("Extension"))
       {
        _Extension = parameters["Extension"];
       }
     }

    protected void OpenFile()
     {
      OpenFileWrapper ofw = new OpenFileWrapper();
      ofw.ForceLocalOnly();
      ofw.AddExtension = true;
      ofw.CheckFileExists = true;
      ofw.CheckPathExists = true;
      ofw.DefaultExt = _Extension;
      ofw.Filter = this.BuildFilterFromExtensionList(DomainField.Label);
      ofw.Multiselect = false;
      ofw.ReadOnlyChecked = false;
      ofw.ShowHelp = false;
      ofw.ShowReadOnly = false;
      ofw.Title = TextManager.Current["SelectSWMMFileReference", DomainField.Label];
      // The path is written only when the dialog returns OK; cancelling leaves the field
      // unchanged.
      if (ofw.ShowPrompt(this._ApplicationModel.UserInterface.OwnerWindow as IWin32Window, false) == DialogResult.OK)
       {
        this.PersistFilePath(ofw.FileProxy.LocalFileName);
       }
      ofw.Dispose();
     }

    protected void SaveFile()
     {
      SaveFileWrapper sfw = new SaveFileWrapper();
      sfw.ForceLocalOnly();
      sfw.AddExtension = true;
      sfw.CheckPathExists = true;
      sfw.DefaultExt = _Extension;
      sfw.Filter = this.BuildFilterFromExtensionList(DomainField.Label);
      sfw.ShowHelp = false;
      sfw.Title = TextManager.Current["SelectSWMMFileReference", DomainField.Label];
      // The chosen name is handed to SaveFilePath as a callback rather than read back from the
      // wrapper.
      sfw.ShowPrompt(this._ApplicationModel.UserInterface.OwnerWindow as IWin32Window, new SaveDelegate(SaveFilePath));
      sfw.Dispose();
     }

    #endregion

    #region Properties

    protected IDomainField DomainField { get; set; }

    protected IDomainElementEditorModel DomainEditorModel { get; set; }

    #endregion

    #region Private Helpers

    /// <summary>
    /// The extension is used without a leading dot: label Input with dat gives "Input
    /// (dat)|*dat|All Files (*.*)|*.*".
    /// </summary>
    private string BuildFilterFromExtensionList(string label)
     {
      string fileFormat = "{0} ({1})|*{1}";
      StringBuilder filter = new StringBuilder();
      filter.Append(string.Format(fileFormat, label, _Extension));
      filter.Append("|All Files (*.*)|*.*");
      return filter.ToString();
     }

    /// <summary>
    /// Ignores param and options and always reports success after storing the name.
    /// </summary>
    private bool SaveFilePath(ref string filename, object param, SaveOptions options)
     {
      this.PersistFilePath(filename);
      return true;
     }

    /// <summary>
    /// Stores the raw path string on the element currently open in the editor model.
    /// </summary>
    private void PersistFilePath(string filename)
     {
      (DomainField as IEditField).SetValue(DomainEditorModel.ElementId, filename);
     }
    #endregion
   }
 }
