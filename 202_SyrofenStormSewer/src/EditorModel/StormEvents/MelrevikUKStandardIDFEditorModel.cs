/*
 * Edits one storm event group's UK standard data: an enumerated location choice plus the unitized
 * R and M560 values. Each numeric definition takes the field's default value and the formatter
 * named by its field type. UpdateElementID lets the same model be pointed at another group. New
 * and remove are refused.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel.Collections.StormEvents;
using ChartType = Syrofen.Framework.Adapting.ChartType;


namespace Syrofen.StormSewer.EditorModel.StormEvents
{
  public class MelrevikUKStandardIDFEditorModel : DomainElementEditorModelBase
  {
    #region Constructor(s)
    public MelrevikUKStandardIDFEditorModel(
      int stormEventGroupID,
      IModelingElementManager amanager,
      NumericPresentationManager npm,
      DomainElementEventChannel channel,
      UndoManager undoManager,
      IDomainProject project)
      : base("MelrevikUKStandardIDFEditorModel",
      105,
      amanager,
      npm,
      channel,
      undoManager,
      project)
    {
      ElementIds.Add(stormEventGroupID);
      InitializePosition();
    }

    #endregion Constructor(s)

    #region Properties
    /// <summary>
    /// Clears the ids and adds the new one only if it is positive, then repositions. For example,
    /// UpdateElementID(0) leaves ElementIds empty, so the model has no element.
    /// </summary>
    public override void UpdateElementID(int id)
    {
      ElementIds.Clear();
      if (id > 0)
        ElementIds.Add(id);
      InitializePosition();
    }

    public override bool AllowNew { get { return false; } }
    public override bool AllowEdit { get { return true; } }
    public override bool AllowRemove { get { return false; } }

    #endregion Properties

    #region Methods
    protected override void InitializeElementIds()
    {
      ElementIds = new HmIDCollection();
    }

    protected override void InitializeFieldDefinitions()
    {
      IField field = null;

      // The location field is enumerated, so the factory builds its choice definition from the
      // field's own choices. The cast to IEnumeratedField throws if the field is not enumerated.
      field = ((ISupportElementManager)Manager).SupportElementField("UKStandardLocation");
      FieldDefinitions.Add(
        ChoiceFieldDefinitionFactory.New(
          field.Name,
          this,
          (IEnumeratedField)field));

      field = ((ISupportElementManager)Manager).SupportElementField("UKStandardType_R");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
          field,
          field.Name,
          ((IEditField)field).DefaultValue,
          NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = ((ISupportElementManager)Manager).SupportElementField("UKStandardType_M560");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
          field,
          field.Name,
          ((IEditField)field).DefaultValue,
          NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
    }
    #endregion Methods
  }
}
