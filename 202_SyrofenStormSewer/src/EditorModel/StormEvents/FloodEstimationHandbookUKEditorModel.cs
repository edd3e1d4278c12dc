/*
 * Edits one storm event group through the support element manager. It exposes six unitized domain
 * fields, the FloodEstimationHandbookUKType C, d1, d2, d3, e and f values. Each definition takes
 * the field's own default value and the presentation formatter named by its field type. The model
 * allows edits but refuses new and remove, so it always works on the single group id given to the
 * constructor.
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
  public class FloodEstimationHandbookUKEditorModel : DomainElementEditorModelBase
  {
    #region Constructor(s)
    public FloodEstimationHandbookUKEditorModel(
      int stormEventGroupID,
      IModelingElementManager amanager,
      NumericPresentationManager npm,
      DomainElementEventChannel channel,
      UndoManager undoManager,
      IDomainProject project)
      : base("FloodEstimationHandbookUKEditorModel",
      105,
      amanager,
      npm,
      channel,
      undoManager,
      project)
    {
      // The id is added before InitializePosition, so positioning runs with the group already in
      // ElementIds.
      ElementIds.Add(stormEventGroupID);
      InitializePosition();
    }
    #endregion Constructor(s)

    #region Properties
    public override bool AllowNew { get { return false; } }
    public override bool AllowEdit { get { return true; } }
    public override bool AllowRemove { get { return false; } }
    #endregion Properties

    #region Methods
    /// <summary>
    /// Supplies an empty HmIDCollection, to which the constructor then adds the one group id.
    /// </summary>
    protected override void InitializeElementIds()
    {
      ElementIds = new HmIDCollection();
    }

    protected override void InitializeFieldDefinitions()
    {
      IField field = null;

      // Manager is cast to ISupportElementManager. The cast throws InvalidCastException if the
      // manager does not implement that interface. Each of the six fields repeats this lookup and
      // the same unitized definition pattern.
      field = ((ISupportElementManager)Manager).SupportElementField("FloodEstimationHandbookUKType_C");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
					  field, 
					  field.Name, 
            ((IEditField)field).DefaultValue, 
            NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = ((ISupportElementManager)Manager).SupportElementField("FloodEstimationHandbookUKType_d1");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
					  field, 
					  field.Name,
					  ((IEditField)field).DefaultValue, 
            NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = ((ISupportElementManager)Manager).SupportElementField("FloodEstimationHandbookUKType_d2");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
					  field, 
					  field.Name,
					  ((IEditField)field).DefaultValue, 
            NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = ((ISupportElementManager)Manager).SupportElementField("FloodEstimationHandbookUKType_d3");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
					  field, 
					  field.Name,
					  ((IEditField)field).DefaultValue, 
            NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = ((ISupportElementManager)Manager).SupportElementField("FloodEstimationHandbookUKType_e");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
					  field, 
					  field.Name,
					  ((IEditField)field).DefaultValue, 
            NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

      field = ((ISupportElementManager)Manager).SupportElementField("FloodEstimationHandbookUKType_f");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
					  field, 
					  field.Name,
					  ((IEditField)field).DefaultValue, 
            NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
    }
    #endregion Methods
  }
}
