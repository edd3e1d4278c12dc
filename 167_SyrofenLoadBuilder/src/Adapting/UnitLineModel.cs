/*
 * Edits the unit line load method: whether known demands go into the results, the demand
 * alternative, the K factor field, the node types and the demands left unaccounted for per
 * selection set. InitializeFieldDefinitionsImpl copies the stored UnitLine values into the model's
 * properties. It then adds fields bound to those properties by name, so the field controls read
 * and write them. The unaccounted-for table and the node type list are built on first access and
 * share the model's presentation manager. The second class shows the unaccounted-for rows as a
 * two-column table.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Adapting
{
  /// <summary>
  /// Editor model of the unit line load method: the links' K factor field, whether known demands
  /// of a demand alternative are kept, the node types that take loads and the demands of the
  /// selection sets that are not accounted for.
  /// </summary>
  public class UnitLineModel : LoadBuildMethodModelBase
  {
    public UnitLineModel(IDisconnectedElementManager amanager, Syrofen.Framework.Manager.NumericPresentationManager anpm, InputDataContext acontext, UnitLine adata)
      : this(adata, amanager, anpm, acontext)
    {
    }

    public UnitLineModel(UnitLine adata, IDisconnectedElementManager amanager, Syrofen.Framework.Manager.NumericPresentationManager anpm, InputDataContext acontext)
      : base(adata, "UnitLineModel", amanager, anpm, acontext)
    {
    }

    public override LoadBuilderMethods LoadBuilderMethodType
    {
      get { return LoadBuilderMethods.UnitLine; }
    }

    public override int ElementTypeID
    {
      // The links' element type (IdahoPipe), whose K factor field the engine reads.
      get { return 69; }
    }

    public bool IncludeKnownDemandsInResults { get; set; }

    public int DemandAlternativeID { get; set; }

    /// <summary>
    /// The chosen K factor field: its name first, its label second.
    /// </summary>
    public Pair KFactorFieldName { get; set; } = new Pair(string.Empty, string.Empty);

    public UnaccountedForDemandsManager UnaccountedForDemandsManager
    {
      get { return m_unaccountedForDemandsManager; }
    }

    public ITableEditorModel UnaccountedForDemandsTable
    {
      get
      {
        // The table is built on the first read and cached. Dispose clears the cache, so a read
        // after Dispose builds a new table.
        if (m_unaccountedForDemandsTable == null)
          m_unaccountedForDemandsTable = new UnaccountedForDemandsTableModel(UnaccountedForDemandsManager, NumericPresentationManager);
        return m_unaccountedForDemandsTable;
      }
    }

    public IListViewEditorModel NodeDomainElementTypesListViewModel
    {
      get
      {
        // Built on the first read, with a new node types manager over the context and the current
        // UnitLine data.
        if (m_nodeTypesListViewModel == null)
          m_nodeTypesListViewModel = new NodeDomainElementTypesListViewModel(new Syrofen.LoadBuilder.Domain.NodeDomainElementTypesManager(Context), NumericPresentationManager, Context, UnitLine);
        return m_nodeTypesListViewModel;
      }
    }

    public override void Dispose()
    {
      if (m_unaccountedForDemandsTable != null) m_unaccountedForDemandsTable.Dispose();
      m_unaccountedForDemandsTable = null;
      base.Dispose();
    }

    private UnitLine UnitLine
    {
      get { return (UnitLine)LoadBuilderMethod; }
    }

    protected override void InitializeFieldDefinitionsImpl()
    {
      // The base definitions go in first. The defaults are then loaded, so the properties hold the
      // stored values before the three bound fields below are added.
      base.InitializeFieldDefinitions();
      InitializeDefaultValues();
      // Each ObjectAttributeModel finds its property by the string given. The strings must keep
      // matching IncludeKnownDemandsInResults, DemandAlternativeID and KFactorFieldNameText.
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.IncludeKnownDemandsInResults, typeof(bool), null), this, "IncludeKnownDemandsInResults")));
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.DemandAlternativeID, typeof(int), null), this, "DemandAlternativeID")));
      // The K factor field is bound as a string through KFactorFieldNameText, not through the
      // Pair.
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.KFactorFieldName, typeof(string), null), this, "KFactorFieldNameText")));
    }

    /// <summary>
    /// The K factor field's name, as the field control edits it.
    /// </summary>
    public string KFactorFieldNameText
    {
      get { return (string)KFactorFieldName.First; }
      // Setting the text stores it as both the name and the label, so "Length" gives
      // Pair("Length", "Length") and replaces any label set before.
      set { KFactorFieldName = new Pair(value, value); }
    }

    protected override void InitializeDefaultValues()
    {
      UnitLine data = UnitLine;
      // Without stored data, the properties keep their defaults: false, zero and an empty pair.
      if (data == null) return;
      IncludeKnownDemandsInResults = data.IncludeKnownDemandsInResults;
      DemandAlternativeID = data.DemandAlternativeID;
      KFactorFieldName = new Pair(data.KFactorFieldName ?? string.Empty, data.KFactorFieldName ?? string.Empty);
      int[] ids;
      double[] demands;
      // The ids and demands come back as parallel arrays, and each id is paired with the demand at
      // the same index. For example, ids [3, 7] and demands [1.5, 2.0] add the rows (3, 1.5) and
      // (7, 2.0).
      data.GetUnaccountedForDemands(out ids, out demands);
      for (int i = 0; i < ids.Length; i++)
        m_unaccountedForDemandsManager.Add(new object[] { ids[i], demands[i] });
    }

    private readonly UnaccountedForDemandsManager m_unaccountedForDemandsManager = new UnaccountedForDemandsManager();
    private UnaccountedForDemandsTableModel m_unaccountedForDemandsTable;
    private IListViewEditorModel m_nodeTypesListViewModel;
  }

  /// <summary>
  /// The table of unaccounted-for demands: one row per selection set with its demand.
  /// </summary>
  public class UnaccountedForDemandsTableModel : DisconnectedObjectEditorModelBase, ITableEditorModel
  {
    public UnaccountedForDemandsTableModel(IObjectListManager amanager, Syrofen.Framework.Manager.NumericPresentationManager anpm)
      : base("UnaccountedForDemandsTableModel", amanager, anpm)
    {
      // The columns take the field definitions made in InitializeFieldDefinitions, so those must
      // already exist when this body runs. The widths are 20 for the selection set and 15 for the
      // demand.
      m_columns.Add(new ColumnDefinition(FieldDefinitionNamed(LoadBuilderFieldNames.UnaccountedForDemand_SelectionSetID), 20));
      m_columns.Add(new ColumnDefinition(FieldDefinitionNamed(LoadBuilderFieldNames.UnaccountedForDemand_Demand), 15));
    }

    protected override void InitializeFieldDefinitions()
    {
      // The cast needs the manager passed in to be an UnaccountedForDemandsManager. Any other list
      // manager fails here.
      UnaccountedForDemandsManager manager = (UnaccountedForDemandsManager)ElementManager;
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, manager.Field(LoadBuilderFieldNames.UnaccountedForDemand_SelectionSetID)));
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, manager.Field(LoadBuilderFieldNames.UnaccountedForDemand_Demand)));
    }

    /// <summary>
    /// Row labels are one-based, so index 0 shows "1".
    /// </summary>
    public string GetRowLabelAt(int aindex) { return (aindex + 1).ToString(); }
    public bool SupportsRowReordering { get { return false; } }
    public bool SupportsColumnReordering { get { return false; } }
    public bool SupportsSorting { get { return false; } }
    public IList ColumnDefinitions { get { return m_columns; } }
    public bool SupportsColumnWidthResizing { get { return true; } }
    public bool SupportsColumnLabelEditing { get { return false; } }
    public bool SupportsRowHeightResizing { get { return false; } }

    private readonly IList m_columns = new ArrayList(2);
  }
}
