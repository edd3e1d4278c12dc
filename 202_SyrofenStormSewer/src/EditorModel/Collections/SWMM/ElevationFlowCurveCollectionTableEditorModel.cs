/*
 * Table editor model for an elevation-flow curve, where each row pairs an outlet elevation with an
 * outlet flow. It sets up two unitized fields with elevation and flow formatters, two columns of
 * width 20, and a graph with elevation on the left axis and flow on the bottom axis. Sorting is
 * enabled with outlet elevation as the sort key. ApplySort rebuilds the rows in the order of the
 * ids it receives.
 */
using System;
using System.Collections.Generic;
using System.Collections;


using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

using Syrofen.Framework.Support;


namespace Syrofen.StormSewer.EditorModel.Collections.SWMM
{
  public class ElevationFlowCurveCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
  {
    #region Public Methods

    public ElevationFlowCurveCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
      : base(aicflm, stringName, anpm)
    {
    }

    #endregion

    #region IDomainElementTableEditorModel Members

    public override bool SupportsSorting
    {
        get { return true; }
    }
    #endregion
    #region StormSewerCollectionElementTableEditorModelBase Overrides

    /// <summary>
    /// Clears first so that running it again does not duplicate definitions. Columns, graph and
    /// sort all look up these same two field names.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      this.FieldDefinitions.Clear();

      AddNewDomainFieldDefinition("ElevationFlowCurveList_OutletElevation", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]);
      AddNewDomainFieldDefinition("ElevationFlowCurveList_OutletFlow", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]);
    }


    protected override void InitializeColumnDefinitions()
    {
      base.ColumnDefinitions.Clear();
    
      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElevationFlowCurveList_OutletElevation"), 20));
      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElevationFlowCurveList_OutletFlow"), 20));
    }


    /// <summary>
    /// Elevation goes on the left (vertical) axis and flow on the bottom axis, and each definition
    /// gets its own new graph model.
    /// </summary>
    protected override IGraphFieldDefinition[] GraphFieldDefinitions()
    {
      IGraphFieldDefinition[] GFD = new IGraphFieldDefinition[2];
      IGraphFieldDefinition gfd = null;

      gfd = new UnitizedGraphFieldDefinition(Syrofen.Framework.Adapting.AxisType.LeftAxis , NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("ElevationFlowCurveList_OutletElevation"), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]);
      GFD[0] = gfd;
      gfd = new UnitizedGraphFieldDefinition(Syrofen.Framework.Adapting.AxisType.BottomAxis, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("ElevationFlowCurveList_OutletFlow"), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]);
      GFD[1] = gfd;

      return GFD;
    }

    /// <summary>
    /// Captures both values for every id, in ahmidcollection order, then clears the collection and
    /// re-adds one row per id. Row i receives the i-th id's values. An empty id collection leaves
    /// the collection empty.
    /// </summary>
    protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, Syrofen.Support.Support.HmIDCollection ahmidcollection)
    {
      // Values are kept as objects in ArrayLists, with no cast, and passed back to SetValue
      // unchanged.
      IList OutletElevationArray = new ArrayList(ahmidcollection.Count);
      IList OutletElevationFlowArray = new ArrayList(ahmidcollection.Count);

      IEditField OutletElevationField = (IEditField)acollectionmanager.Field("ElevationFlowCurveList_OutletElevation");
      IEditField OutletFlowField = (IEditField)acollectionmanager.Field("ElevationFlowCurveList_OutletFlow");

      for (int i = 0; i < ahmidcollection.Count; i++)
      {
        OutletElevationArray.Add(OutletElevationField.GetValue(ahmidcollection[i]));
        OutletElevationFlowArray.Add(OutletFlowField.GetValue(ahmidcollection[i]));

      }

     // All values were captured above, so clearing here does not lose them.
     acollectionmanager.Clear();
     
            
        
        for(int  i=0; i<ahmidcollection.Count; i++)
        {

          // Each Add creates a row before its values are written at position i.
          acollectionmanager.Add();
          OutletElevationField.SetValue(i,OutletElevationArray[i]);
          OutletFlowField.SetValue(i,OutletElevationFlowArray[i]);
        }
        
      return acollectionmanager;
    }
    /// <summary>
    /// Outlet elevation is the sort key.
    /// </summary>
    protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
    {
      return acollectionmanager.Field("ElevationFlowCurveList_OutletElevation");
    }

    #endregion
  }
}
