/*
 * Presents station, elevation and depth rows as an editable table over a list manager that must
 * also implement IStationElevationDepthCurve, because the fields are taken from that interface.
 * Add copies an element's three values into a new row. Clear empties the manager's list and the
 * row ids, and Refresh rebuilds the ids and tells views to reload.
 */
using System.Collections;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel
{
  public class StationElevationDepthTableEditorModel : SelectableDisconnectedObjectEditorModelBase, ITableEditorModel
  {
    public StationElevationDepthTableEditorModel( IObjectListManager amanager, NumericPresentationManager anpm ) : base( "StationElevationDepthTableEditorModel", amanager, anpm )
    { }

    public void Add( IStationElevationDepth element )
    {
      // The value order must match the field order defined below: station, elevation, depth.
      base.AddNewElement(new object[]{element.Station, element.Elevation, element.Depth});
    }

    public void Insert()
    {
      base.InsertNewCore();
    }

    /// <summary>
    /// Clearing raises no change notification; call Refresh afterwards so bound views drop their
    /// rows.
    /// </summary>
    public void Clear()
    {
      ((IObjectListManager)ElementManager).Elements().Clear();
      
      if (ElementIds != null)
      {
        ElementIds.Clear();
      }
    }

    public override string GetRowLabelAt( int aindex )
    {
      // Labels are one-based: index 0 shows "1".
      return (aindex + 1).ToString();
    }

    public void Refresh()
    {
      InitializeElementIds();
      
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
    }

    /// <summary>
    /// Always true here and for AllowRemove; assignments are ignored.
    /// </summary>
    public override bool AllowNew
    {
      get {
        return true;
      }
      set {}
    }

    public override bool AllowRemove
    {
      get {
        return true;
      }
      set { 
        
      }
    }

    protected override void InitializeFieldDefinitions()
    {
      IField field = StationElevationDepthCurve.Field( "Station" );
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

      field = StationElevationDepthCurve.Field( "Elevation" );
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

      field = StationElevationDepthCurve.Field( "Depth" );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, field, field.Name ) );
    }

    protected void InitializeColumnDefintiions()
    {
      // Only Station and Elevation get columns, 20 wide each; Depth has a field definition but no
      // column.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Station"), 20));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Elevation"), 20));
    }

    protected override void InitializeColumnDefinitions()
    {
      InitializeColumnDefintiions();
    }

    private IStationElevationDepthCurve StationElevationDepthCurve
    {
      get {
        // The cast throws InvalidCastException if the manager does not implement
        // IStationElevationDepthCurve.
        return (IStationElevationDepthCurve)ElementManager;
      }
    }
  }
}
