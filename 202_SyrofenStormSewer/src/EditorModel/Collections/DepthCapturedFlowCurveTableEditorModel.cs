/*
 * Table editor model for a curve of depth against captured flow. It defines two editable numeric
 * columns and a line graph over the same two fields. InitializeFieldDefinitions builds the
 * definitions, InitializeColumnDefinitions lays them out by name, and GraphModel fills one lazily
 * created GenericCollectionGraphModel with axis definitions and a single series. That graph model
 * is kept in m_graphmodel, so every GraphModel call changes the same instance instead of building
 * a new one.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.EditorModel;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections
{
  public class DepthCapturedFlowCurveTableEditorModel : SelectableCollectionElementTableEditorModelBase
  {
    public DepthCapturedFlowCurveTableEditorModel( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm )
      : base( aicflm, stringName, anpm )
    {
    }

    /// <summary>
    /// Rebuilds the axis definitions and the series on the cached graph model on every call.
    /// Clearing first means a repeated call still ends with exactly one line series, numbered 1 and
    /// titled with this model's Label, rather than adding a second.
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

    #region Overrides
    /// <summary>
    /// Column labels, column order, row order and sorting are all locked; only column widths and
    /// row heights can be resized.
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
    /// Depth is shown with the Stage formatter and captured flow with VolumeUnit, and each starts
    /// from its field's default value; the cast to IEditField requires both named fields to be edit
    /// fields.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      IField editField = null;

      editField = CollectionFieldListManager.Field( "DepthCapturedFlowCurve_Depth" );
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , editField , editField.Name , ( editField as IEditField ).DefaultValue ,
                                                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Stage ) ] ) );

      editField = CollectionFieldListManager.Field( "DepthCapturedFlowCurve_CapturedFlow" );
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , editField , editField.Name , ( editField as IEditField ).DefaultValue ,
                                                              NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.VolumeUnit ) ] ) );

    }

    /// <summary>
    /// Each column finds its definition by the same name used in InitializeFieldDefinitions, so the
    /// two names must stay in step; both columns are 15 wide.
    /// </summary>
    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "DepthCapturedFlowCurve_Depth" ) , 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "DepthCapturedFlowCurve_CapturedFlow" ) , 15 ) );
    }
    #endregion

    /// <summary>
    /// Depth goes on the left axis and captured flow on the right, both bound to the shared graph
    /// model. Unlike the table, the graph takes each formatter from the field type's
    /// NumericFormatterName, and each label comes from TextManager keyed by the field name.
    /// </summary>
    protected IGraphFieldDefinition[] GraphFieldDefinitions()
    {
      IGraphFieldDefinition[] definitions = new IGraphFieldDefinition[ 2 ];
      IUnitizedField field = null;

      field = CollectionFieldListManager.Field( "DepthCapturedFlowCurve_Depth" ) as IUnitizedField;
      definitions[ 0 ] = new UnitizedGraphFieldDefinition( AxisType.LeftAxis , NewGenericCollectionGraphModel() , field ,
                                      NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] );
      definitions[ 0 ].Label = TextManager.Current[ "DepthCapturedFlowCurve_Depth" ];

      field = CollectionFieldListManager.Field( "DepthCapturedFlowCurve_CapturedFlow" ) as IUnitizedField;
      definitions[ 1 ] = new UnitizedGraphFieldDefinition( AxisType.RightAxis , NewGenericCollectionGraphModel() , field ,
                                      NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] );
      definitions[ 1 ].Label = TextManager.Current[ "DepthCapturedFlowCurve_CapturedFlow" ];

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
