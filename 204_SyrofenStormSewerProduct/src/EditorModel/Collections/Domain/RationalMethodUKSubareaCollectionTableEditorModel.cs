/*
 * Builds the grid model for subarea rows whose runoff coefficient is either typed in or computed
 * by the Wallingford calculator from drain surface percentage, antecedent wetness and UK soil
 * index. A choice field on each row selects the mode. Value 0 means user defined, so the
 * coefficient is editable and the three inputs are read-only; any other value reverses this.
 * Editing the mode or any input recomputes the current row, writes the coefficient back and raises
 * an items-modified event. Field setup ends by writing computed coefficients for every row in
 * computed mode.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;
using System.Collections;


namespace Syrofen.StormSewerProduct.EditorModel.Collections.Domain
{
  /// <summary>
  /// Represents a collection of columns (SubareaCollection) for the EditorForm Datagrid.
  /// </summary>
  public class RationalMethodUKSubareaCollectionTableEditorModel : SubareaCollectionTableEditorModelBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the RationalMethodUKSubareaCollectionTableEditorModel class.   
    /// </summary>
    /// <param name="aicflm">The ICollectionFieldListManger.</param>
    /// <param name="stringName">The collection name (SubareaCollection by default).</param>
    /// <param name="anpm">The NumericPresentationManager.</param>
    public RationalMethodUKSubareaCollectionTableEditorModel(
        ICollectionFieldListManager aicflm, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm,
        global::Syrofen.Framework.Adapting.CollectionEventArgs arguments)
      : base(aicflm, stringName, anpm, arguments)
    {
    }

    #endregion Constructors


    #region Protected members
    #region Methods

    /// <summary>
    /// Initializes the domain field definitions.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      // The base adds the area, percent-of-total and cover description definitions that the
      // columns below look up by name.
      base.InitializeFieldDefinitions();
      IField fld = null;

      fld = CollectionFieldListManager.Field(
        "RunoffCoefficientDefType");
      // Each handler attaches to the last list entry, so it must be attached before the next Add;
      // changing the mode recomputes the current row's coefficient.
      FieldDefinitions.Add(
        ChoiceFieldDefinitionFactory.New(fld.Name, this, (global::Syrofen.Domain.IEnumeratedField)fld, true, string.Empty));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet +=
        delegate(object sender, EventArgs e)
        {
          UpdateComputedCvForRow(this.Position);
        };

      fld = CollectionFieldListManager.Field(
        "SubareaCollection_RunoffCoefficient");
      // Read-only whenever the row's mode is nonzero, because the value then comes from
      // ComputeCvForRow.
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, ((IEditField)fld).DefaultValue,
        this.NumericPresentationManager[((global::Syrofen.Domain.IDomainField)fld).FieldType.NumericFormatterName]));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = IsComputed;

      fld = CollectionFieldListManager.Field(
        "SubareaCollection_AntecedentWetness");
      // The three calculator inputs work the other way round: they are locked while the mode is 0,
      // and each edit recomputes the current row.
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, ((IEditField)fld).DefaultValue, 
        this.NumericPresentationManager[((global::Syrofen.Domain.IDomainField)fld).FieldType.NumericFormatterName]));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = IsUserDefined; 
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet +=
        delegate(object sender, EventArgs e)
        {
          UpdateComputedCvForRow(this.Position);
        };

      fld = CollectionFieldListManager.Field(
        "SubareaCollection_SurfaceIntendedToDrain");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, ((IEditField)fld).DefaultValue,
        this.NumericPresentationManager[((global::Syrofen.Domain.IDomainField)fld).FieldType.NumericFormatterName]));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = IsUserDefined; 
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet +=
        delegate(object sender, EventArgs e)
        {
          UpdateComputedCvForRow(this.Position);
        };

      fld = CollectionFieldListManager.Field(
        "UKSoilIndex"); 
      FieldDefinitions.Add(
        ChoiceFieldDefinitionFactory.New(fld.Name, this, (global::Syrofen.Domain.IEnumeratedField)fld, true, string.Empty));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = IsUserDefined;
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet +=
        delegate(object sender, EventArgs e)
        {
          UpdateComputedCvForRow(this.Position);
        };

      // Runs after all definitions exist, since UpdateComputedCvOnInit and ComputeCvForRow look
      // them up by name.
      for (int i = 0; i < CollectionFieldListManager.Count; ++i)
      {
        UpdateComputedCvOnInit(i);
      }
    }


    /// <summary>
    /// Row predicates used as read-only delegates; both cast the mode value to int with 0 meaning
    /// user defined, so exactly one of the pair is true for a row.
    /// </summary>
    bool IsUserDefined(IFieldDefinition aifd, int aintIdOrPosition)
    {
      IDomainFieldDefinition fdCvMethod = (IDomainFieldDefinition)FieldDefinitionNamed(
        "RunoffCoefficientDefType");
      return (int)fdCvMethod.GetValue(aintIdOrPosition) == 0; // 0, User Defined
    }


    bool IsComputed(IFieldDefinition aifd, int aintIdOrPosition)
    {
      IDomainFieldDefinition fdCvMethod = (IDomainFieldDefinition)FieldDefinitionNamed(
        "RunoffCoefficientDefType");
      return (int)fdCvMethod.GetValue(aintIdOrPosition) != 0; // 0, User Defined
    } 


    /// <summary>
    /// Writes through the raw IEditField by row index, so no ValueSet handler, guard or
    /// items-changed event is involved; rows in user-defined mode keep their stored value.
    /// </summary>
    void UpdateComputedCvOnInit(int row_i)
    {
      IDomainFieldDefinition fdCvMethod = (IDomainFieldDefinition)FieldDefinitionNamed(
        "RunoffCoefficientDefType");
      bool bIsComputedMethod = (int)fdCvMethod.GetValue(row_i) != 0; // 0, User Defined
      if (bIsComputedMethod)
      {
        double dCv = ComputeCvForRow(row_i);
        IEditField fld = (IEditField)CollectionFieldListManager.Field(
          "SubareaCollection_RunoffCoefficient");
        fld.SetValue(row_i, dCv);
      }
    }


    /// <summary>
    /// IsRefreshing blocks a re-entrant call while a recompute is writing, and the finally clears
    /// it even if the calculation throws. Callers pass Position, so the mode read at row_i and the
    /// write at Position refer to the same row.
    /// </summary>
    void UpdateComputedCvForRow(int row_i)
    {
      if (!IsRefreshing)
      {
        IsRefreshing = true;
        try
        {
          IDomainFieldDefinition fdCvMethod = (IDomainFieldDefinition)FieldDefinitionNamed(
            "RunoffCoefficientDefType");
          bool bIsComputedMethod = (int)fdCvMethod.GetValue(row_i) != 0; // 0, User Defined
          if (bIsComputedMethod)
          {
            double dCv = ComputeCvForRow(row_i);
            IDomainFieldDefinition fdCv = (IDomainFieldDefinition)FieldDefinitionNamed(
              "SubareaCollection_RunoffCoefficient");
            fdCv.SetValue(this.Position, dCv.ToString());
            // Only the changed row is reported, so the grid redraws the new coefficient.
            OnItemsChanged(new ItemsChangedEventArgs(global::Syrofen.Framework.Adapting.ItemChangeType.ItemsModified, new ArrayList(new int[] { row_i })));
          }
        }
        finally
        {
          IsRefreshing = false;
        }
      }
    }


    double ComputeCvForRow(int row_i)
    {
      // A negative row, such as Position with no current row, yields 0 without reading any field.
      if (row_i < 0)
      {
        return 0.0;
      }

      IDomainFieldDefinition fdLAND = (IDomainFieldDefinition)FieldDefinitionNamed(
        "SubareaCollection_SurfaceIntendedToDrain");
      IDomainFieldDefinition fdWET = (IDomainFieldDefinition)FieldDefinitionNamed(
        "SubareaCollection_AntecedentWetness");
      IDomainFieldDefinition fdUKSoilIndex = (IDomainFieldDefinition)FieldDefinitionNamed(
        "UKSoilIndex");


      double dDefLand = 1.0;
      // TryParse assigns its out value on every call, so text that does not parse gives 0 for
      // either input.
      double.TryParse(fdLAND.GetValue(row_i).ToString(), out dDefLand);

      double dWET = 0.0;
      double.TryParse(fdWET.GetValue(row_i).ToString(), out dWET);


      // Convert user value (displayUnit) to ds (Units.Millimeters).
      double dWET_ds = Unit.Millimeters.ConvertFrom(dWET, ((IUnitizedFieldDefinition)fdWET).DisplayUnit);
      // Get User UKSoilIndex value (integer).
      int iSoil = (int)fdUKSoilIndex.GetValue(row_i);

      // Convert user value (displayUnit) to ds (Units.PercentPercent).

      double dLand_ds = Unit.PercentPercent.ConvertFrom(dDefLand, ((IUnitizedFieldDefinition)fdLAND).DisplayUnit);

      // The calculator receives wetness in millimeters and the drain surface as a PercentPercent
      // value, whatever units the grid shows.
      double dCv = Hydraulics.WallingfordMethodCalculator.ComputeCvFromSubareaSoilParams(dLand_ds, dWET_ds, iSoil);
 
      return dCv;
    }


    /// <summary>
    /// Initializes the column definitions.
    /// </summary>
    protected override void InitializeColumnDefinitions()
    {
      // Does not call the base. It repeats the base's three columns in the same order, with Area
      // read-only and present only outside alternative mode, then appends the mode, coefficient
      // and three input columns.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SubareaCollection_PercentOfTotalArea"), 15));
      if (!Arguments.IsAlternative)
      {
        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SubareaCollection_Area"), 15));
        ((ColumnDefinition)(ColumnDefinitions[ColumnDefinitions.Count - 1])).DefaultReadOnly = true;
      }

      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SubareaCollection_CoverDescription"), 30));

      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("RunoffCoefficientDefType"), 15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SubareaCollection_RunoffCoefficient"), 15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SubareaCollection_AntecedentWetness"), 15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SubareaCollection_SurfaceIntendedToDrain"), 15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("UKSoilIndex"), 15));
    }


    /// <summary>
    /// Private to this class, so it is independent of the base's own flag that guards the
    /// percent-of-area handler.
    /// </summary>
    private bool IsRefreshing { get; set; }


    #endregion Methods
    #endregion Protected members
  }
}
