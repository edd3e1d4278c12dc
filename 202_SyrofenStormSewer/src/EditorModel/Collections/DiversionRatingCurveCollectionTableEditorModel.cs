/*
 * Table editor model for a diversion rating curve that pairs system flow with diverted flow in two
 * editable numeric columns and builds graph axes for the same pair. Both the table and the graph
 * take each field's number format from its field type. In tabular reports the whole collection is
 * shown as a single item-count text instead of its rows. The graph model handed to the axis
 * definitions comes from the inherited NewGenericCollectionGraphModel.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
namespace Syrofen.StormSewer.EditorModel.Collections
{
  public class DiversionRatingCurveCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
  {
    public DiversionRatingCurveCollectionTableEditorModel( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm )
      : base( aicflm, stringName, anpm )
    {
    }

    /// <summary>
    /// Returns the localized CollectionMoreItems text with the current row count as its argument; a
    /// 12-row curve, for example, passes "12".
    /// </summary>
    public override string GetTabularReportDisplayValue()
    {
      return TextManager.Current[ "CollectionMoreItems" , Count.ToString() ];
    }

    #region Overrides
    /// <summary>
    /// Column labels, column order, row order and sorting are locked; only column widths and row
    /// heights can change.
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
    /// Both flows start from their field's default value and use the formatter named by their field
    /// type; the cast to IEditField requires both named fields to be edit fields.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      IEditField ief = null;

      ief = CollectionFieldListManager.Field( "DiversionRatingCurve_SystemFlow" ) as IEditField;
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , ief , ief.Name , ief.DefaultValue ,
                          NumericPresentationManager[ ( ief as IDomainField ).FieldType.NumericFormatterName ] ) );

      ief = CollectionFieldListManager.Field( "DiversionRatingCurve_DivertedFlow" ) as IEditField;
      FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this , ief , ief.Name , ief.DefaultValue ,
                          NumericPresentationManager[ ( ief as IDomainField ).FieldType.NumericFormatterName ] ) );
    }

    /// <summary>
    /// Each column is 18 wide and finds its definition by the same name used in
    /// InitializeFieldDefinitions.
    /// </summary>
    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "DiversionRatingCurve_SystemFlow" ) , 18 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "DiversionRatingCurve_DivertedFlow" ) , 18 ) );
    }

    /// <summary>
    /// System flow is placed on the right axis and diverted flow on the left. No Label is assigned
    /// to either definition here.
    /// </summary>
    protected override IGraphFieldDefinition[] GraphFieldDefinitions()
    {
      IGraphFieldDefinition[] graphFieldDefinitions = new IGraphFieldDefinition[ 2 ];

      IUnitizedField field = CollectionFieldListManager.Field( "DiversionRatingCurve_SystemFlow" ) as IUnitizedField;
      graphFieldDefinitions[ 0 ] = new UnitizedGraphFieldDefinition( AxisType.RightAxis , NewGenericCollectionGraphModel() , field ,
                                      NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] );

      IUnitizedField field2 = CollectionFieldListManager.Field( "DiversionRatingCurve_DivertedFlow" ) as IUnitizedField;
      graphFieldDefinitions[ 1 ] = new UnitizedGraphFieldDefinition( AxisType.LeftAxis , NewGenericCollectionGraphModel() , field2 ,
                                                                      NumericPresentationManager[ ( field2 as IDomainField ).FieldType.NumericFormatterName ] );

      return graphFieldDefinitions;
    }
    #endregion
  }
}
