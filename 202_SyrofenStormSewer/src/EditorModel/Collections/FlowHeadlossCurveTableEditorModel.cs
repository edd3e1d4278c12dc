/*
 * Table editor model for a curve of flow against headloss. It defines two editable numeric columns
 * and a line graph over the same two fields. InitializeFieldDefinitions builds the definitions,
 * InitializeColumnDefinitions lays them out by name, and GraphModel fills one lazily created
 * GenericCollectionGraphModel with axis definitions and a single series. That graph model is kept
 * in m_graphmodel, so every GraphModel call changes the same instance instead of building a new
 * one.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections
{
  public class FlowHeadlossCurveTableEditorModel : SelectableCollectionElementTableEditorModelBase
  {
    public FlowHeadlossCurveTableEditorModel( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm )
      : base( aicflm, stringName, anpm )
    {
    }

    /// <summary>
    /// Rebuilds the axis definitions and the series on the cached graph model on every call.
    /// Clearing first means a repeated call still ends with exactly one line series, numbered 1 and
    /// titled with this model's Label.
    /// </summary>
    public override IGraphModel GraphModel()
    {
      NewGenericCollectionGraphModel().GraphFieldDefinitions = GraphFieldDefinitions();

      // Delete the series in the custom graph model.
      NewGenericCollectionGraphModel().GraphSeriesModels.Clear();

      if ( NewGenericCollectionGraphModel().GraphSeriesModels.Count == 0 )
      {
        NewGenericCollectionGraphModel().GraphSeriesModels.Add( new GraphSeriesModel( 1, Label, ChartType.Line, NewGenericCollectionGraphModel().GraphFieldDefinitions ) );
      }

      return NewGenericCollectionGraphModel();
    }

    /// <summary>
    /// In tabular reports the collection is shown as the localized CollectionMoreItems text with
    /// the row count as its argument, for example "5" for five rows.
    /// </summary>
    public override string GetTabularReportDisplayValue()
    {
      return TextManager.Current[ "CollectionMoreItems", Count.ToString() ];
    }

    #region Overrides
    /// <summary>
    /// Column labels, column order, row order and sorting are locked; only column widths and row
    /// heights can be resized.
    /// </summary>
    public override bool SupportsColumnLabelEditing
    {
      get
      {
        return false;
      }
    }

    public override bool SupportsColumnReordering
    {
      get
      {
        return false;
      }
    }

    public override bool SupportsColumnWidthResizing
    {
      get
      {
        return true;
      }
    }

    public override bool SupportsRowHeightResizing
    {
      get
      {
        return true;
      }
    }

    public override bool SupportsRowReordering
    {
      get
      {
        return false;
      }
    }

    public override bool SupportsSorting
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Rows may be added, edited, removed and inserted.
    /// </summary>
    public override bool AllowNew
    {
      get
      {
        return true;
      }
    }

    public override bool AllowEdit
    {
      get
      {
        return true;
      }
    }

    public override bool AllowRemove
    {
      get
      {
        return true;
      }
    }

    public override bool AllowInsert
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Flow is shown with the VolumeUnit formatter and headloss with StageAndElevation, and each
    /// starts from its field's default value; both named fields must be edit fields.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      IEditField ief = null;

      ief = CollectionFieldListManager.Field( "GenericFlowHeadlossCurve_Flow" ) as IEditField;
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ief, ief.Name, ief.DefaultValue,
                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.VolumeUnit) ] ) );

      ief = CollectionFieldListManager.Field( "GenericFlowHeadlossCurve_Headloss" ) as IEditField;
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, ief, ief.Name, ief.DefaultValue,
                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.StageAndElevation ) ] ) );
    }

    /// <summary>
    /// Each column finds its definition by the same name used in InitializeFieldDefinitions; both
    /// columns are 15 wide.
    /// </summary>
    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "GenericFlowHeadlossCurve_Flow" ), 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "GenericFlowHeadlossCurve_Headloss" ), 15 ) );
    }
    #endregion

    /// <summary>
    /// Flow goes on the right axis and headloss on the left, both bound to the shared graph model.
    /// The graph takes each formatter from the field type rather than the fixed ones used by the
    /// table, and each label comes from TextManager keyed by the field name.
    /// </summary>
    protected IGraphFieldDefinition[] GraphFieldDefinitions()
    {
      IGraphFieldDefinition[] definitions = new IGraphFieldDefinition[ 2 ];
      IUnitizedField field = null;

      field = CollectionFieldListManager.Field( "GenericFlowHeadlossCurve_Flow" ) as IUnitizedField;
      definitions[ 0 ] = new UnitizedGraphFieldDefinition( AxisType.RightAxis , NewGenericCollectionGraphModel() , field ,
                                      NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] );
      definitions[ 0 ].Label = TextManager.Current[ "GenericFlowHeadlossCurve_Flow" ];

      field = CollectionFieldListManager.Field( "GenericFlowHeadlossCurve_Headloss" ) as IUnitizedField;
      definitions[ 1 ] = new UnitizedGraphFieldDefinition( AxisType.LeftAxis , NewGenericCollectionGraphModel() , field ,
                                      NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] );
      definitions[ 1 ].Label = TextManager.Current[ "GenericFlowHeadlossCurve_Headloss" ];

      return definitions;
    }

    /// <summary>
    /// Creates the graph model on first use and returns that same instance afterwards; GraphModel
    /// and GraphFieldDefinitions both depend on receiving the same object.
    /// </summary>
    protected GenericCollectionGraphModel NewGenericCollectionGraphModel()
    {
      if ( m_graphmodel == null )
      {
        m_graphmodel = new GenericCollectionGraphModel( NumericPresentationManager , true );
      }
      return m_graphmodel;
    }

    /// <summary>
    /// Null until NewGenericCollectionGraphModel first runs, and never reset afterwards.
    /// </summary>
    private GenericCollectionGraphModel m_graphmodel = null;
  }
}
