/*
 * Presents one rain data file support element. It shows a read-only rain file field with an extra
 * "edit" command, enumerated choices for the file type and the rain units, and the file's storm
 * events collection in a nested table. The element is chosen by id through the constructor or
 * UpdateElementID. New and remove are refused.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel.Collections.StormEvents;
using Syrofen.Framework.Windows.Forms.Reporting;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
  /// <summary>
  /// This editor model presents the RainDataFile support
  ///   element.
  /// </summary>
  public class RainFileEditorModel : DomainElementEditorModelBase
  {
    #region Constructor(s)
    public RainFileEditorModel(
      int id, 
      string name, 
      int elementTypeID, 
      IModelingElementManager manager, 
      NumericPresentationManager npm,
      DomainElementEventChannel channel,
      UndoManager undomanager,
      IDomainProject project)
      : base(name, 
      elementTypeID, 
      manager, 
      npm, 
      channel, 
      undomanager, 
      project)
    {
      ElementIds.Add(id);
      InitializePosition();
    }
    #endregion Constructor(s)

    #region Properties
    /// <summary>
    /// Each call casts Manager, so it throws InvalidCastException if the manager is not a support
    /// element manager.
    /// </summary>
    private ISupportElementManager SupportElementManager
    {
      get { return (ISupportElementManager)Manager; }
    }

    #endregion Properties

    #region Methods
    /// <summary>
    /// Position is set to -1 before the ids are swapped, and InitializePosition then recomputes it.
    /// Unlike the UK standard model, this method adds any id, including zero or a negative value.
    /// </summary>
    public override void UpdateElementID(int id)
    {
      Position = -1;

      ElementIds.Clear();
      ElementIds.Add(id);

      InitializePosition();
    }
	
    public override bool AllowNew { get { return false; } }
    public override bool AllowEdit { get { return true; } }
    public override bool AllowRemove { get { return false; } }

    protected override void InitializeElementIds()
    {
      ElementIds = new HmIDCollection();
    }

    private void SelectRainFile()
    {
     
    }

    protected override void InitializeFieldDefinitions()
    {
      IField field = null;

      field = SupportElementManager.SupportElementField("RainDataFileType_RainFile");
      // The definition is made read-only, and the attached command runs SelectRainFile with a
      // label from the "edit" text key.
      FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
      ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(SelectRainFile)));


      field = SupportElementManager.SupportElementField("RainDataFileType");
      FieldDefinitions.Add(
        ChoiceFieldDefinitionFactory.New(
          field.Name,
          this,
          (IEnumeratedField)field,
          true));
      field = SupportElementManager.SupportElementField("RainUnits");
      FieldDefinitions.Add(
        ChoiceFieldDefinitionFactory.New(
          field.Name,
          this,
          (IEnumeratedField)field,
          true));
      // The collection is edited through RainFileStormEventsCollectionTableEditorModel, which is
      // passed as a Type together with this model and the presentation manager.
      field = SupportElementManager.SupportElementField("StormEventsCollection");
      FieldDefinitions.Add(new CollectionDomainFieldDefinition(
        field.Name,
        typeof(RainFileStormEventsCollectionTableEditorModel),
        this,
        NumericPresentationManager,
        field,
        field.Name,
        ((IEditField)field).DefaultValue));
    }
    #endregion Methods
  }
}
