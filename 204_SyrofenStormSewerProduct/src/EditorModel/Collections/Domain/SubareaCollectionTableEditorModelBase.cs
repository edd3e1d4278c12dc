using Syrofen.Domain;
using Syrofen.Framework.Application;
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
  public abstract class SubareaCollectionTableEditorModelBase : StormSewerProductCollectionElementTableEditorModelBase 
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the SubareaCollectionTableEditorModelBase class.   
    /// </summary>
    /// <param name="aicflm">The ICollectionFieldListManger.</param>
    /// <param name="stringName">The collection name (SubareaCollection by default).</param>
    /// <param name="anpm">The NumericPresentationManager.</param>
    public SubareaCollectionTableEditorModelBase(ICollectionFieldListManager aicflm, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm,
      global::Syrofen.Framework.Adapting.CollectionEventArgs arguments)
      : base(aicflm, stringName, anpm, arguments)
    {
      // Recomputes all areas from their percentages on construction, so stored areas match the
      // current catchment total.
      UpdateComputedArea();
    }

    #endregion Constructors


    #region Protected members
    #region Methods

    /// <summary>
    /// Initializes the domain field definitions.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      IField fld = null;

      fld = CollectionFieldListManager.Field(
        "SubareaCollection_Area");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, ((IEditField)fld).DefaultValue,
        this.NumericPresentationManager[((global::Syrofen.Domain.IDomainField)fld).FieldType.NumericFormatterName]));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = !Arguments.IsAlternative;
      // In the base editor area is derived; disabling set-values keeps it from being written as a
      // user edit.
      if (((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly)
      {
        ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
      }

      fld = CollectionFieldListManager.Field(
        "SubareaCollection_PercentOfTotalArea");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, ((IEditField)fld).DefaultValue,
        this.NumericPresentationManager[((global::Syrofen.Domain.IDomainField)fld).FieldType.NumericFormatterName]));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = Arguments.IsAlternative;
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += 
         delegate(object sender, EventArgs e)
         {
           // Setting area below raises its own events; the flag stops that from re-entering this
           // handler.
           if (!IsRefreshing)
           {
             IsRefreshing = true;
             try
             {
               IDomainFieldDefinition fdArea = (IDomainFieldDefinition)FieldDefinitionNamed(
                 "SubareaCollection_Area");
               IDomainFieldDefinition fdPctArea = (IDomainFieldDefinition)FieldDefinitionNamed(
                 "SubareaCollection_PercentOfTotalArea");
               
               double dPctArea = 1.0;
               // Reads by ElementId but writes at Position; these refer to the same row only while
               // both identify the current one.
               double.TryParse(fdPctArea.GetValue(ElementId).ToString(), out dPctArea);
               dPctArea = Unit.UnitlessPercent.ConvertFrom(dPctArea, ((IUnitizedFieldDefinition)fdPctArea).DisplayUnit);
               
               // Percent is a fraction after conversion: 25 % becomes 0.25, and with a 40-acre
               // total the area is 10 acres before conversion to the display unit.
               double dArea = dPctArea * Arguments.TotalAreaAcres;
               dArea = ((IUnitizedFieldDefinition)fdArea).DisplayUnit.ConvertFrom(dArea, Unit.Acres);
               fdArea.SetValue(this.Position, dArea.ToString());

               OnItemsChanged(new ItemsChangedEventArgs(global::Syrofen.Framework.Adapting.ItemChangeType.ItemsModified, new ArrayList(new int[] { this.Position })));
             }
             finally
             {
               IsRefreshing = false;
             }
           }
         };

      fld = CollectionFieldListManager.Field(
        "SubareaCollection_CoverDescription");
      FieldDefinitions.Add(new DomainFieldDefinition(this, fld, fld.Name, ((IEditField)fld).DefaultValue));
    }

    /// <summary>
    /// Initializes the choice field definition.
    /// </summary>
    /// <param name="fieldLabel">The field label.</param>
    protected void AddChoiceFieldDefinition(string fieldLabel)
    {
      IField fld = CollectionFieldListManager.Field(fieldLabel);
      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fld.Name, this, (global::Syrofen.Domain.IEnumeratedField)fld, true, string.Empty));
    }


    /// <summary>
    /// Initializes the unitized field definition.
    /// </summary>
    /// <param name="fieldLabel">The field label.</param>
    /// <returns>The UnitizedDomainFieldDefinition.</returns>
    protected UnitizedDomainFieldDefinition AddUnitizedFieldDefinition(string fieldLabel)
    {
      IField fld = CollectionFieldListManager.Field(fieldLabel);
      UnitizedDomainFieldDefinition udfd = new UnitizedDomainFieldDefinition(this, fld, fld.Name, ((IEditField)fld).DefaultValue,
        this.NumericPresentationManager[((global::Syrofen.Domain.IDomainField)fld).FieldType.NumericFormatterName]);


      FieldDefinitions.Add(udfd);
      return udfd;
    }


    /// <summary>
    /// Initializes the subarea column definitions.
    /// </summary>
    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SubareaCollection_PercentOfTotalArea"), 15));
      if (!Arguments.IsAlternative)
      {
        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SubareaCollection_Area"), 15));
        ((ColumnDefinition)(ColumnDefinitions[ColumnDefinitions.Count - 1])).DefaultReadOnly = true;
      }

      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SubareaCollection_CoverDescription"), 30));
    }


    /// <summary>
    /// Initializes the column definition.
    /// </summary>
    /// <param name="fieldLabel">The field label.</param>
    /// <param name="columnWidth">The width of the column.</param>
    protected ColumnDefinition AddColumnDefinition(string fieldLabel, int columnWidth = 15)
    {
      ColumnDefinition colDef = new ColumnDefinition(FieldDefinitionNamed(fieldLabel), columnWidth);
      ColumnDefinitions.Add(colDef);
      return colDef;
    }


    protected SubareaCollectionArguments Arguments
    {
      get
      {
        // Null if the arguments passed are not SubareaCollectionArguments; members that use it
        // would then throw.
        return this.CollectionArguments as SubareaCollectionArguments;
      }
    }


    private bool IsRefreshing { get; set; }


    private void UpdateComputedArea()
    {
      if (!Arguments.IsAlternative)
      {
        IUnitizedField fldPctArea = CollectionFieldListManager.Field(
          "SubareaCollection_PercentOfTotalArea") as Syrofen.Domain.IUnitizedField;

        IDomainFieldDefinition fdArea = (IDomainFieldDefinition)FieldDefinitionNamed(
          "SubareaCollection_Area");
        IUnitizedFieldDefinition ufdArea = fdArea as IUnitizedFieldDefinition;

        // Forces the percent field to return fractions, so GetDoubleValue gives 0.25 for 25 % in
        // the product below.
        fldPctArea.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessPercent;

        for (int row_i = 0; row_i < CollectionFieldListManager.Count; row_i++)
        {
          double dArea = Arguments.TotalAreaAcres * fldPctArea.GetDoubleValue(row_i);
          double dArea_du = ufdArea.DisplayUnit.ConvertFrom(dArea, Unit.Acres);
          fdArea.SetValue(row_i, dArea_du.ToString());
        }

        // Done only in base mode; alternative editors keep their own area values untouched.
        Commit();
      }
    }


    /// <summary>
    /// Carries the catchment context the subarea editors need: total area for deriving areas and
    /// the mode flag that decides which of area or percent is editable.
    /// </summary>
    public class SubareaCollectionArguments : global::Syrofen.Framework.Adapting.CollectionEventArgs
    {
      /// <summary>
      /// Initializes a new instance of the SubareaCollectionArguments class.   
      /// </summary>
      /// <param name="applicationModel">The model (SewerModel) containing the collection.</param>
      /// <param name="elementID">The ModelElement (Catchment) ID.</param>
      /// <param name="isAlternative">Indicates if the current editor is a base or alternative collection.</param>
      /// <param name="totalAreaAcres">Indicates the total area of the subareas (used to compute subarea area).</param>
      public SubareaCollectionArguments(global::Syrofen.Framework.Application.IApplicationModel applicationModel, int elementID, bool isAlternative, double totalAreaAcres,
        global::Syrofen.Domain.StormSewer.LossMethodTypeEnum lossMethod, IDomainElementEditorModel editorModel)
        : base(applicationModel)
      {
        ElementID = elementID;
        IsAlternative = isAlternative;
        TotalAreaAcres = totalAreaAcres;
        EditorModel = editorModel;
        LossMethod = lossMethod;
      }


      /// <summary>
      /// Gets the EditorModel (used to access methods only. do not change the editor model's behavior).
      /// </summary>
      public IDomainElementEditorModel EditorModel { get; }

      /// <summary>
      /// Gets the ModelEditor's ElementId.
      /// </summary>
      public int ElementID { get; }

      /// <summary>
      /// Indiciates if the ModelEditor is in project or alternative mode.
      /// </summary>
      public bool IsAlternative { get; }

      /// <summary>
      /// Gets the total Catchment's Area.
      /// </summary>
      public double TotalAreaAcres { get; }

      /// <summary>
      /// Gets the Catchment's LossMethod.
      /// </summary>
      public Syrofen.Domain.StormSewer.LossMethodTypeEnum LossMethod { get; }
    }

    #endregion Methods
    #endregion Protected members
  }
}
