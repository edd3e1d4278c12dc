/*
 * Table editor for time–area pairs, each with a runoff coefficient. Three field definitions are
 * always built, but the table shows the runoff coefficient column only when the catchment's loss
 * method is the runoff coefficient method. The graph plots area on the left axis against time on
 * the bottom axis. Sorting is keyed on time, and ApplySort rebuilds the whole collection in the
 * order of the id list it is given.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.Common
{
  public class TimeAreaCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
  {
    #region Classes

    /// <summary>
    /// Carries a delegate that returns the loss method type. InitializeColumnDefinitions casts
    /// CollectionArguments to this type, so the constructor's args must be a
    /// TimeAreaCollectionArgs.
    /// </summary>
    public class TimeAreaCollectionArgs : CollectionEventArgs
    {

      public TimeAreaCollectionArgs(IApplicationModel applicationModel, ElementIdDelegate getLosMethodTypeDelegate)
        : base(applicationModel)
      {
        GetLossMethodTypeDelegate = getLosMethodTypeDelegate;
      }

      public ElementIdDelegate GetLossMethodTypeDelegate { get; private set; }
    }

       

    #endregion

    #region Constructors

    public TimeAreaCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
      : base(aicflm, stringName, anpm, args)
    {
    }

    #endregion

    #region Properties

    public override bool SupportsSorting
    {
      get { return true; }
    }

    #endregion

    #region Methods

    #region Protected Methods

    protected override void InitializeFieldDefinitions()
    {
      // Clearing first means a repeated call rebuilds the three definitions instead of adding
      // copies.
      FieldDefinitions.Clear();

      AddNewDomainFieldDefinition("TimeAreaMethodCollection_Time", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeMinutes5f)]);
      AddNewDomainFieldDefinition("TimeAreaMethodCollection_Area", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.AreaAcresCalculation)]);
      AddNewDomainFieldDefinition("TimeAreaMethodCollection_RunoffCoefficient", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CountMax0)]);
    }

    protected override void InitializeColumnDefinitions()
    {
      // Cleared for the same reason, and because the runoff column depends on the loss method at
      // the time of the call.
      base.ColumnDefinitions.Clear();

      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeAreaMethodCollection_Time"), 20));
      base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeAreaMethodCollection_Area"), 20));
      // The runoff coefficient column appears only for the runoff coefficient loss method (the
      // catchment's LossMethodType that the delegate reads). The field is always defined, so its
      // values are kept and sorted even when hidden.
      if (((TimeAreaCollectionArgs)CollectionArguments).GetLossMethodTypeDelegate() == (int)Syrofen.Domain.StormSewer.LossMethodTypeEnum.RunoffCoefficient)
        base.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeAreaMethodCollection_RunoffCoefficient"), 20));
    }

    protected override IGraphFieldDefinition[] GraphFieldDefinitions()
    {
      // Exactly two graph definitions: index 0 is the area on the left axis, and index 1 is the
      // time on the bottom axis.
      IGraphFieldDefinition[] graphFieldDefinitions = new IGraphFieldDefinition[2];
      IGraphFieldDefinition gfd = null;

      gfd = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("TimeAreaMethodCollection_Area"), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.AreaAcresCalculation)]);
      graphFieldDefinitions[0] = gfd;

      gfd = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("TimeAreaMethodCollection_Time"), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeMinutes5f)]);
      graphFieldDefinitions[1] = gfd;

      return graphFieldDefinitions;
    }

    /// <summary>
    /// Copies every row's time, area and runoff coefficient into arrays in the order of
    /// ahmidcollection before clearing the manager, since clearing discards the stored values. The
    /// rows are then re-added one per id, and the i-th id's values are written at position i. Each
    /// value is cast to double, so an empty value would throw here.
    /// </summary>
    protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
    {
      //grab values
      IEditField ieftimefield = (IEditField)acollectionmanager.Field("TimeAreaMethodCollection_Time");
      IEditField ieftareafield = (IEditField)acollectionmanager.Field("TimeAreaMethodCollection_Area");
      IEditField ieftRunoffField = (IEditField)acollectionmanager.Field("TimeAreaMethodCollection_RunoffCoefficient");

      double[] atimes = new double[ahmidcollection.Count];
      double[] aareas = new double[ahmidcollection.Count];
      double[] araw = new double[ahmidcollection.Count];

      for (int i = 0; i < ahmidcollection.Count; i++)
      {
        atimes[i] = (double)ieftimefield.GetValue(ahmidcollection[i]);
        aareas[i] = (double)ieftareafield.GetValue(ahmidcollection[i]);
        araw[i] = (double)ieftRunoffField.GetValue(ahmidcollection[i]);
      }

      acollectionmanager.Clear();

      for (int i = 0; i < ahmidcollection.Count; i++)
      {
        // Each Add comes before the SetValue calls for position i, so the row exists before it is
        // filled.
        acollectionmanager.Add();
        ieftimefield.SetValue(i, atimes[i]);
        ieftareafield.SetValue(i, aareas[i]);
        ieftRunoffField.SetValue(i, araw[i]);
      }

      return acollectionmanager;
    }

    /// <summary>
    /// Time is the sort key; area and runoff coefficient follow the time they were stored with.
    /// </summary>
    protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
    {
      return acollectionmanager.Field("TimeAreaMethodCollection_Time");
    }

    #endregion

    #endregion
  }
}
