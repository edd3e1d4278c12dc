/*
 * Table editor model for a cyclic tidal elevation curve, where each row pairs a cyclic time with
 * an elevation. It defines two unitized fields with generic-unit and elevation formatters, two
 * columns of width 20, and a graph with elevation on the left axis and time on the bottom axis.
 * Sorting is enabled with cyclic time as the sort field. ApplySort rebuilds the collection rows in
 * the order of the ids it is given.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

using Syrofen.Framework.Support;


namespace Syrofen.StormSewer.EditorModel.Collections.SWMM
{
  public class CyclicTidalElevationCurveCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
  {

    #region Public Methods

    public CyclicTidalElevationCurveCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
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
    /// Clears first so that running it again does not duplicate definitions. The field names here
    /// must match the ones used for columns, graph and sort.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      this.FieldDefinitions.Clear();

      AddNewDomainFieldDefinition("CyclicTimeElevationCurve_CyclicTime", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Genericunit)]);
      AddNewDomainFieldDefinition("CyclicTimeElevationCurve_CyclicElevation", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]);
    }


    protected override void InitializeColumnDefinitions()
    {
      base.ColumnDefinitions.Clear();

      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CyclicTimeElevationCurve_CyclicTime"), 20));
      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CyclicTimeElevationCurve_CyclicElevation"), 20));
    }


    /// <summary>
    /// Index 0 puts elevation on the left (vertical) axis and index 1 puts cyclic time on the
    /// bottom axis. Each gets a new graph model.
    /// </summary>
    protected override IGraphFieldDefinition[] GraphFieldDefinitions()
    {
      IGraphFieldDefinition[] GFD = new IGraphFieldDefinition[2];
      IGraphFieldDefinition gfd = null;

      gfd = new UnitizedGraphFieldDefinition(Syrofen.Framework.Adapting.AxisType.LeftAxis, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("CyclicTimeElevationCurve_CyclicElevation"), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]);
      GFD[0] = gfd;
      gfd = new UnitizedGraphFieldDefinition(Syrofen.Framework.Adapting.AxisType.BottomAxis, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("CyclicTimeElevationCurve_CyclicTime"), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Genericunit)]);
      GFD[1] = gfd;

      return GFD;
    }

    /// <summary>
    /// Reads both values for every id, in ahmidcollection order, before Clear, because clearing
    /// removes the rows being read. Rows are then re-added and filled by position, so row i gets
    /// the values of the i-th id. If the id collection is empty, the result is an empty collection.
    /// </summary>
    protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, Syrofen.Support.Support.HmIDCollection ahmidcollection)
    {
      double[] CyclicTimeArray = new double[ahmidcollection.Count];
      double[] CyclicElevationTimeArray = new double[ahmidcollection.Count];


      IEditField CyclicTimeField = (IEditField)acollectionmanager.Field("CyclicTimeElevationCurve_CyclicTime");
      IEditField CyclicElevationField = (IEditField)acollectionmanager.Field("CyclicTimeElevationCurve_CyclicElevation");

      for (int i = 0; i < ahmidcollection.Count; i++)
      {
        // These casts unbox to double and throw an InvalidCastException if a field returns
        // anything else.
        CyclicTimeArray[i] = (double)CyclicTimeField.GetValue(ahmidcollection[i]);
        CyclicElevationTimeArray[i] = (double)CyclicElevationField.GetValue(ahmidcollection[i]);
        
      }
      acollectionmanager.Clear();
      for (int i = 0; i < ahmidcollection.Count; i++)
      {

        acollectionmanager.Add();
        // The values are written by position i, so the resulting order is exactly the order the
        // ids had in ahmidcollection.
        CyclicTimeField.SetValue(i, CyclicTimeArray[i]);
        CyclicElevationField.SetValue(i, CyclicElevationTimeArray[i]);
      }

      return acollectionmanager;
    }

    /// <summary>
    /// Cyclic time is the sort key.
    /// </summary>
    protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
    {
      return acollectionmanager.Field("CyclicTimeElevationCurve_CyclicTime");
    }

    #endregion
  }
}
