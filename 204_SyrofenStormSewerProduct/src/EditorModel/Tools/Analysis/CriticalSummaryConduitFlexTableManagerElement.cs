/*
 * Builds a flex table element that shows critical-summary results for conduits, taking its columns
 * from a critical summary element manager instead of the data set's own element fields.
 * GetAvailableFields returns a fixed, ordered list of those columns. The table type is pinned to
 * the conduit element manager type whatever value is passed in, and no domain element types are
 * reported. When saved columns are restored, FieldFor looks each column's name up in the same
 * manager, and PersistenceDataForField stores every field with one type and empty descriptors, so
 * the column name is the only key used to find a field again.
 */
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis
{
  public class CriticalSummaryConduitFlexTableManagerElement : FlexTableManagerElement
  {
    /// <summary>
    /// Keeps the critical summary manager for every later field lookup; GetAvailableFields and
    /// FieldFor dereference it, so it must not be null.
    /// </summary>
    public CriticalSummaryConduitFlexTableManagerElement(IDomainDataSet                       domainDataSet, 
                                                         IElementListManager                  manager, 
                                                         FlexTableManagerCache.FlexTableElementRow flexTableElementRow, 
                                                         IElementListManagerElement           parentElement, 
                                                         CriticalSummaryElementManager        criticalSummaryManager)
      : base (domainDataSet, manager, flexTableElementRow, parentElement, true)
    {
      CriticalSummaryManager = criticalSummaryManager;
    }

    /// <summary>
    /// Records the requested type in SelectedElementTypeID, then returns the columns in display
    /// order: a narrow status color column of width 5 followed by the rest at width 15. Each column
    /// is found by name in the critical summary manager and takes its heading from that field's
    /// Label.
    /// </summary>
    public override FlexTableColumnDefinitionCollection GetAvailableFields(int tableTypeID)
    {
      SelectedElementTypeID = tableTypeID;
      
      var returnValue = new FlexTableColumnDefinitionCollection();

      var field = CriticalSummaryManager.Field("StatusColor");
      returnValue.Add(new FlexTableColumnDefinition(field, 5, field.Label));

      field = CriticalSummaryManager.Field("Status");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("ConduitLabel");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("ConduitElementType");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("UpstreamNodeLabel");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("ScenarioLabel");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));
      
      field = CriticalSummaryManager.Field("CriticalEvent");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));
      
      field = CriticalSummaryManager.Field("ConduitInvert");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("ConduitRise");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("ConduitSoffit");
      // Unlike the other columns, the soffit heading comes from the text resource manager under
      // the CriticalSummary_ConduitSoffit key, with no format arguments, instead of from the field
      // label.
      returnValue.Add(new FlexTableColumnDefinition(field, 15, TextManager.Current["CriticalSummary_ConduitSoffit", new string[0]]));

      field = CriticalSummaryManager.Field("FirstSurchargedStormEvent");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("FirstFloodedStormEvent");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("FlowOverCapacity");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("DischargeVolume");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("MaximumVelocity");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("Flow");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));
      
      field = CriticalSummaryManager.Field("ConduitFreeboardStart");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("ElevationGroundStart");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("InvertStop");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("SoffitStop");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("ConduitFreeboardStop");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("ElevationGroundStop");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("HydraulicGradeIn");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      field = CriticalSummaryManager.Field("HydraulicGradeOut");
      returnValue.Add(new FlexTableColumnDefinition(field, 15, field.Label));

      return returnValue;
    }

    /// <summary>
    /// Always reports the conduit element manager type, whatever SelectedElementTypeID holds, so
    /// this table is handled as a conduit table.
    /// </summary>
    public override int GetTableType()
    {
      return (int)DomainElementType.ConduitElementManager;
    }

    /// <summary>
    /// The argument is ignored; the stored definition row is always set to the conduit element
    /// manager type, which keeps it in step with GetTableType.
    /// </summary>
    public override void SetTableType(int tableTypeId)
    {
      FlexTableDefinitionRow.DomainElementTypeID = (int)DomainElementType.ConduitElementManager;
    }

    /// <summary>
    /// The collection is empty because the columns come from the critical summary manager, not from
    /// any domain element type.
    /// </summary>
    public override DomainElementTypeCollection GetDomainElementTypes()
    {
      return new DomainElementTypeCollection();
    }

    #region Field persistence methods.
    /// <summary>
    /// Resolves a saved column by its name alone, using the same lookup as GetAvailableFields, so a
    /// saved name must match a field name the manager knows.
    /// </summary>
    protected override IField FieldFor(FlexTableManagerCache.TableFieldRow fieldRow)
    {
      return CriticalSummaryManager.Field(fieldRow.Name);
    }

    /// <summary>
    /// Every field is saved with the same type and empty descriptors; nothing here tells fields
    /// apart, so restoring depends on the stored name passing through FieldFor.
    /// </summary>
    protected override void PersistenceDataForField(IField field, out DomainFieldType type, out string descriptor1, out string descriptor2)
    {
      type = DomainFieldType.DomainElementField;
      descriptor1 = string.Empty;
      descriptor2 = string.Empty;
    }
    #endregion

    #region Private properties.
    private CriticalSummaryElementManager CriticalSummaryManager { get; set; }
    #endregion
  }
}
