/*
 * Table editor model that lists demand types in four columns: name, consumption, multiplier and
 * pattern. Name and consumption are read-only, and the pattern is picked from pattern support
 * elements. The constructor stores the context, then builds field definitions, then columns,
 * because the columns look up the definitions by name. The per-name field map is built lazily from
 * ElementManager.SupportedFields. When no element manager is present, Count is 0, no definitions
 * are added and the column list stays empty.
 */
using System;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.LoadBuilder.Adapting
{
  /// <summary>
  /// Editor model allowing edit of the detail table for a Demand types.
  /// </summary>
  public class DemandTypeManagerTableModel : DisconnectedObjectEditorModelBase, ITableEditorModel
  {
    #region Constructors

    public DemandTypeManagerTableModel( IObjectListManager amanager, NumericPresentationManager anpm, InputDataContext acontext )
      : base( "DemandTypeManagerTableModel", amanager, anpm )
    {
      // The context must be set before InitializeFieldDefinitionsImpl, which reads Context to find
      // the pattern manager.
      m_context = acontext;
      InitializeFieldDefinitionsImpl();
      InitializeColumnDefinitions();
    }


    #endregion


    #region ITableEditorModel Implementation

    /// <summary>
    /// Always returns string.Empty.
    /// </summary>
    public string GetRowLabelAt( int aindex )
    {
      return string.Empty;
    }

    /// <summary>
    /// Overrides Count to return 0 if the manager is null.
    /// </summary>
    public override int Count
    {
      get
      {
        // With no element manager there are no rows, so the base count is never consulted.
        if (m_ielementmanager == null) {
          return 0;
        }
        return base.Count;
      }
    }

    public bool SupportsRowReordering
    {
      get
      {
        return false;
      }
    }
    public bool SupportsColumnReordering
    {
      get
      {
        return false;
      }
    }
    public bool SupportsSorting
    {
      get
      {
        return false;
      }
    }

    public IList ColumnDefinitions
    {
      get
      {
        return m_listColumnDefinitions;
      }
    }
    public bool SupportsColumnWidthResizing
    {
      get
      {
        return false;
      }
    }
    public bool SupportsColumnLabelEditing
    {
      get
      {
        return false;
      }
    }
    public bool SupportsRowHeightResizing
    {
      get
      {
        return false;
      }
    }


    #endregion


    #region Protected & Private Methods

    protected override int DefaultPosition( IDisconnectedElementManager amanager )
    {
      if (amanager == null) {
        // A null manager has no valid position; -1 is returned instead of calling the base.
        return -1;
      }
      return base.DefaultPosition( amanager );
    }

    protected override void InitializeFieldDefinitions()
    {
      // This method defers to InitializeFieldDefinitionsImpl to avoid
      // abstract base method calls in the constructor.
    }

    protected void InitializeFieldDefinitionsImpl()
    {
      // With an empty or null field map, no definitions are added.
      if (FieldList == null || (FieldList != null && FieldList.Count == 0)) {
        return;
      }
      if (m_ielementmanager == null) {
        return;
      }
      // Each field is looked up in FieldList by name. Hashtable yields null for a missing name.
      IField demandName = (IField)FieldList[DemandTypeManagerFieldNames.DemandTypeName];
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, demandName ) );
      ((IBindingFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
      IField consumption = (IField)FieldList[DemandTypeManagerFieldNames.Consumption];
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, consumption ) );
      ((IBindingFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
      IField multiplier = (IField)FieldList[DemandTypeManagerFieldNames.Multiplier];
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, multiplier ) );

      IField pattern = (IField)FieldList[DemandTypeManagerFieldNames.PatternID];
      ISupportElementManager sem = null;
      // The pattern manager depends on whether support element type 11 exists in the active domain
      // dataset.
      if (Context.ActiveDomainDataSet.DomainDataSetType().SupportElementTypeExists( 11 )) {
        sem = Context.ActiveDomainDataSet.SupportElementManager((int)SupportElementType.PatternElementManager);
      }
      else {
        sem = Context.ActiveDomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
      }
      // The wrapper adds an extra "FixedPattern" choice with value 0 next to the pattern elements,
      // labels elements only, and caches the list.
      ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper( sem, true,
          new DictionaryEntryEx( TextManager.Current["FixedPattern"], 0 ),
          ElementIdentifierFormat.LabelOnly );
      wrapper.CacheList = true;
      FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New
          ( DemandTypeManagerFieldNames.PatternID, this, pattern,
          wrapper.NewChoicesDelegate(), true ) );
      ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
      ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
    }

    private void InitializeColumnDefinitions()
    {
      // The list is created before the null check, so ColumnDefinitions is never null even without
      // a manager.
      m_listColumnDefinitions = new ArrayList( 4 );
      if (m_ielementmanager == null) {
        return;
      }
      // Each column is 15 wide and follows the order in which the field definitions were added.
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( DemandTypeManagerFieldNames.DemandTypeName ), 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( DemandTypeManagerFieldNames.Consumption ), 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( DemandTypeManagerFieldNames.Multiplier ), 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( DemandTypeManagerFieldNames.PatternID ), 15 ) );
    }

    private void InitializeFieldDefinitionsList()
    {
      if (m_ielementmanager == null) {
        return;
      }
      FieldCollection fddlist = ElementManager.SupportedFields();
      m_dictionaryFieldList = new Hashtable( fddlist.Count );
      foreach (IField field in fddlist) {
        // Fields are keyed by name. If two fields share a name, the later one wins.
        m_dictionaryFieldList[field.Name] = field;
      }
    }

    private IDictionary FieldList
    {
      get
      {
        // The map is built on first use. With no manager it stays null, and the build is tried
        // again on every access.
        if (m_dictionaryFieldList == null) {
          InitializeFieldDefinitionsList();
        }
        return m_dictionaryFieldList;
      }
    }

    private InputDataContext Context
    {
      get
      {
        return m_context;
      }
    }


    #endregion


    #region Private Fields

    private IList m_listColumnDefinitions;
    private IDictionary m_dictionaryFieldList;
    private InputDataContext m_context;


    #endregion

  }
}
