/*
 * Edits a climatology rainfall-runoff alternative by building field definitions bound to the
 * alternative's attributes, plus four element managers with matching table editor models for
 * monthly evaporation, pan coefficients, average wind speeds and areal depletion. The constructor
 * creates each manager first, then a table model over it, hands that model the shared undo manager
 * and calls Begin. InitializeFieldDefinitions registers plain, unitized, choice and collection
 * definitions in a fixed order, because two steps change the definition just appended by indexing
 * the last entry. Setting the adjustment type pads the monthly adjustment collection to twelve
 * rows, and Dispose detaches that handler. The pattern choice carries a "New" command that opens a
 * modal pattern editor.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.EditorModel.Components.Climatology;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components.Patterns;
using Syrofen.Water.Forms.Forms.Components.Patterns;
using StormPoint = Syrofen.StormSewerProduct.EditorModel.Collections.SWMM.DateTimeTemperatureCollectionTableEditorModel;
using EvaporationPoint = Syrofen.StormSewerProduct.EditorModel.Collections.SWMM.TimeEvaporationCollectionTableEditorModel;
using ManagerItems = Syrofen.StormSewerProduct.Support.EditorModel.Components.Climatology;
using TextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.StormSewerProduct.EditorModel.Alternatives {

  /// <summary>
  /// Provides element editor model functionality for climatology rainfall runoff alternative elements.
  /// </summary>
  public class ClimatologyRainfallRunoffSystemAlternativeEditorModel : SystemAlternativeRecordEditorModelBase {
    // Names of the alternative's fields, under which the editor form binds its controls.
    public const string TemperatureDataType = "TemperatureDataType";
    public const string EvaporationType = "EvaporationType";
    public const string WindSpeedDataType = "WindSpeedDataType";
    public const string RainfallRunoff_ClimateFile = "RainfallRunoff_ClimateFile";
    public const string RainfallRunoff_SpecifyClimateFileStartDate = "RainfallRunoff_SpecifyClimateFileStartDate";
    public const string RainfallRunoff_ClimateFileStartDate = "RainfallRunoff_ClimateFileStartDate";
    /// <summary>
    /// Each table editor model below pairs with the element manager declared after it; the manager
    /// is passed to the table model's constructor.
    /// </summary>
    private MonthlyEvaporationTableEditorModel m_tableEditorModelMonthlyEvaporations;
    private ManagerItems.MonthlyEvaporationElementManager m_managerMonthlyEvaporations;
    private MonthlyPanCoefficientTableEditorModel m_tableEditorModelMonthlyPanCoefficients;
    private ManagerItems.MonthlyPanCoefficientElementManager m_managerMonthlyPanCoefficients;
    private MonthlyAverageWindSpeedTableEditorModel m_tableEditorModelMonthlyAverageWindSpeeds;
    private ManagerItems.MonthlyAverageWindSpeedElementManager m_managerMonthlyAverageWindSpeeds;
    private ArealDepletionTableEditorModel m_tableEditorModelArealDepletion;
    private ManagerItems.ArealDepletionElementManager m_managerArealDepletion;
    /// <summary>
    /// Unlike the other tables, this one has no manager field and is not created in the
    /// constructor.
    /// </summary>
    private ClimateMonthlyAdjustmentsTableEditorModel m_tableEditorModelMonthlyAdjustments;

    public ClimatologyRainfallRunoffSystemAlternativeEditorModel(String astringName,
                                       IModelingElementManager amanagerModeling,
                                       NumericPresentationManager anpm,
                                       DomainElementEventChannel achannel,
                                       UndoManager aundomanager,
                                       IAlternative aalternative,
                                       IApplicationModel aapplicationmodel,
                                       int aintPosition)
      : base(astringName, amanagerModeling, anpm, achannel, aundomanager, aalternative, aapplicationmodel, aintPosition) {
      // Each manager gets the domain data set and a delegate to GetElementId, so it asks for the
      // element id when it needs it instead of holding a copy.
      m_managerMonthlyEvaporations =
        new ManagerItems.MonthlyEvaporationElementManager(base.Manager.DomainDataSet,
                                                          new Syrofen.Support.Support.ElementIdDelegate(GetElementId));
      // The manager field must already be assigned here, because the private
      // MonthlyEvaporationElementManager property only returns that field.
      m_tableEditorModelMonthlyEvaporations = new MonthlyEvaporationTableEditorModel(MonthlyEvaporationElementManager, anpm);
      m_tableEditorModelMonthlyEvaporations.UndoManager = base.UndoManager;
      // The same three-step sequence repeats for every table: construct over its manager, assign
      // the editor's undo manager, then call Begin.
      m_tableEditorModelMonthlyEvaporations.Begin();
      m_managerMonthlyPanCoefficients =
        new ManagerItems.MonthlyPanCoefficientElementManager(base.Manager.DomainDataSet,
                                                             new Syrofen.Support.Support.ElementIdDelegate(GetElementId));
      m_tableEditorModelMonthlyPanCoefficients = new MonthlyPanCoefficientTableEditorModel(MonthlyPanCoefficientElementManager,
                                                                                           anpm);
      m_tableEditorModelMonthlyPanCoefficients.UndoManager = base.UndoManager;
      m_tableEditorModelMonthlyPanCoefficients.Begin();
      m_managerMonthlyAverageWindSpeeds =
        new ManagerItems.MonthlyAverageWindSpeedElementManager(base.Manager.DomainDataSet,
                                                               new Syrofen.Support.Support.ElementIdDelegate(GetElementId));
      // The wind speed manager is reached through the property named
      // MonthlyAverageWindSpeedManager, which has no "Element" in its name, unlike the other
      // three.
      m_tableEditorModelMonthlyAverageWindSpeeds =
        new MonthlyAverageWindSpeedTableEditorModel(MonthlyAverageWindSpeedManager, anpm);
      m_tableEditorModelMonthlyAverageWindSpeeds.UndoManager = base.UndoManager;
      m_tableEditorModelMonthlyAverageWindSpeeds.Begin();
      m_managerArealDepletion =
        new ManagerItems.ArealDepletionElementManager(base.Manager.DomainDataSet,
                                                      new Syrofen.Support.Support.ElementIdDelegate(GetElementId));
      m_tableEditorModelArealDepletion = new ArealDepletionTableEditorModel(ArealDepletionElementManager, anpm);
      m_tableEditorModelArealDepletion.UndoManager = base.UndoManager;
      m_tableEditorModelArealDepletion.Begin();
    }

    /// <summary>
    /// No report field definitions are offered for this editor.
    /// </summary>
    public override IList ReportFieldDefinitions() {
      return null;
    }


    /// <summary>
    /// The alternative's values can be edited, but the editor never adds or removes records.
    /// </summary>
    public override bool AllowEdit {
      get { return true; }
    }

    public override bool AllowNew {
      get { return false; }
    }

    public override bool AllowRemove {
      get { return false; }
    }

    /// <summary>
    /// The report type key is the editor's Name, which the constructor passes to the base class.
    /// </summary>
    public override String ReportTypeKey {
      get {
        return Name;
      }
    }

    public override string ElementLabel {
      // The label shown for the edited element comes straight from the alternative.
      get { return Alternative.Label; }
    }

    /// <summary>
    /// Returns the same alternative as the base Alternative property, under a name that matches
    /// this editor's domain.
    /// </summary>
    public IAlternative RainfallRunoffAlternative {
      get { return Alternative; }
    }

    public MonthlyEvaporationTableEditorModel MonthlyEvaporationTableEditorModel {
      get { return m_tableEditorModelMonthlyEvaporations; }
    }

    public MonthlyPanCoefficientTableEditorModel MonthlyPanCoefficientTableEditorModel {
      get { return m_tableEditorModelMonthlyPanCoefficients; }
    }

    public MonthlyAverageWindSpeedTableEditorModel MonthlyAverageWindSpeedTableEditorModel {
      get { return m_tableEditorModelMonthlyAverageWindSpeeds; }
    }

    public ArealDepletionTableEditorModel ArealDepletionTableEditorModel {
      get { return m_tableEditorModelArealDepletion; }
    }

    public ManagerItems.ArealDepletionElementManager ArealDepletionElementManager {
      get { return m_managerArealDepletion; }
    }

    public ClimateMonthlyAdjustmentsTableEditorModel MonthlyAdjustmentsTableEditorModel {
      get {
        if (m_tableEditorModelMonthlyAdjustments == null) {
          InitializeClimateMonthlyAdjustmentsTableEditorModel();
        }
        return m_tableEditorModelMonthlyAdjustments;
      }
    }

    private void InitializeClimateMonthlyAdjustmentsTableEditorModel() {
    }

    public GraphModelBase TemperatureTimeSeriesGraphModel {
      get {
        // Each read builds a new graph model over the domain data set, so callers should keep the
        // instance rather than read the property again.
        DateTimeTemperatureGraphModel graphModel = new DateTimeTemperatureGraphModel(NumericPresentationManager, Manager.DomainDataSet);
        return graphModel;
      }
    }

    /// <summary>
    /// Nothing is registered when there is no alternative. The order of the Add calls matters in
    /// two places, where the last entry is cast and changed straight after its Add.
    /// </summary>
    protected override void InitializeFieldDefinitions() {
      if (Alternative != null) {
        IEditField field = null;

        // Temperature Data Source choice
        field = AttributeNamed("TemperatureDataType");
        // The direct cast to IEnumeratedField throws InvalidCastException if the attribute is not
        // enumerated; the adjustment type further down uses "as" and would pass null instead.
        FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
                                                              this,
                                                              (IEnumeratedField)field));
        // Climate File
        field = AttributeNamed("RainfallRunoff_ClimateFile");
        // A plain definition that uses the attribute's own default value.
        IFieldDefinition fieldDefinition = new DomainFieldDefinition(this, field, field.Name, field.DefaultValue);
        FieldDefinitions.Add(fieldDefinition);

        // Time-Temperature - File
        field = AttributeNamed("TemperatureTimeSeries");
        // Registers the temperature series as a collection whose rows are edited through the
        // StormPoint table type; the event args carry the application model.
        FieldDefinitions.Add(new CollectionDomainFieldDefinition
                             (field.Name,
                              typeof(StormPoint),
                              this,
                              NumericPresentationManager,
                              field,
                              new CollectionEventArgs(ApplicationModel)));

        // The same attribute is registered again under field.Name + "2", for example
        // "TemperatureTimeSeries2", and that name is also passed as an extra argument, so the one
        // collection can be found under two definition names.
        FieldDefinitions.Add(new CollectionDomainFieldDefinition
                             (field.Name + "2",
                              typeof(StormPoint),
                              this,
                              NumericPresentationManager,
                              field,
                              field.Name + "2",
                              new CollectionEventArgs(ApplicationModel)));

        // Specify Climate File Start Date
        AddFieldDefinition("RainfallRunoff_SpecifyClimateFileStartDate");

        // Climate File Start Date
        AddFieldDefinition("RainfallRunoff_ClimateFileStartDate");

        // Unit System
        field = AttributeNamed("ClimateFileUnitSystem");
        // The unit system and file type are enumerated attributes shown as choice lists.
        FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
                                                              this,
                                                              (IEnumeratedField)field));

        // File Type
        field = AttributeNamed("ClimateFileType");
        FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
                                                  this,
                                                  (IEnumeratedField)field));

        // Climate Station Name
        field = (IEditField)Alternative.Manager.ModelingElementField("Label");
        // The next line marks this definition read-only through FieldDefinitions[Count-1], so it
        // must run right after this Add; any Add placed between them would make the wrong
        // definition read-only.
        FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;


        // evap data
        field = AttributeNamed("EvaporationType");
        // Evaporation type is a choice; the evaporation fields that follow are all registered
        // whatever choice is set.
        FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
                                                              this,
                                                              (IEnumeratedField)field));

        // Evaporation During Dry
        AddFieldDefinition("RainfallRunoff_EvapDuringDryPeriods");

        // Monthly Evaporation Pattern
        field = AttributeNamed("RainfallRunoff_MonthlyEvaporationPatternID");
        // Patterns are support type 50 (137's PatternMap moves those of the old type 11), where 107's SWMM export reads it too.
        ISupportElementManager m_monthlySupportElementManager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
        // The choice list is filled from the pattern support manager above, and its entries are
        // shown in the project's element identifier format.
        IChoiceFieldDefinition fd = ChoiceFieldDefinitionFactory.New(field.Name,
                                                                     this,
                                                                     field,
                                                                     m_monthlySupportElementManager,
                                                                     Project.Options.ElementIdentifierFormat);
        // Adds a "New" command, with its caption taken from the text manager, that runs
        // EditPattern.
        fd.ExtraEditCommands.Add(new CommandItem(TextManager.Current["New"],
                                                 new SimpleCommand(EditPattern)));
        FieldDefinitions.Add(fd);

        // Monthly Evaporation Constant
        AddFieldDefinition("ConstantEvaporationType_ConstantEvaporation",
                           StandardNumericFormatters.EvaporationInches);

        // Monthly Evaporation
        AddFieldDefinition("MonthlyEvaporationType_January",
                           StandardNumericFormatters.EvaporationInches);
        AddFieldDefinition("MonthlyEvaporationType_Feburary",
                           StandardNumericFormatters.EvaporationInches);
        AddFieldDefinition("MonthlyEvaporationType_March",
                           StandardNumericFormatters.EvaporationInches);
        AddFieldDefinition("MonthlyEvaporationType_April",
                           StandardNumericFormatters.EvaporationInches);
        AddFieldDefinition("MonthlyEvaporationType_May",
                           StandardNumericFormatters.EvaporationInches);
        AddFieldDefinition("MonthlyEvaporationType_June",
                           StandardNumericFormatters.EvaporationInches);
        AddFieldDefinition("MonthlyEvaporationType_July",
                           StandardNumericFormatters.EvaporationInches);
        AddFieldDefinition("MonthlyEvaporationType_August",
                           StandardNumericFormatters.EvaporationInches);
        AddFieldDefinition("MonthlyEvaporationType_September",
                           StandardNumericFormatters.EvaporationInches);
        AddFieldDefinition("MonthlyEvaporationType_October",
                           StandardNumericFormatters.EvaporationInches);
        AddFieldDefinition("MonthlyEvaporationType_November",
                           StandardNumericFormatters.EvaporationInches);
        AddFieldDefinition("MonthlyEvaporationType_December",
                           StandardNumericFormatters.EvaporationInches);

        // Time-Evaporation - File
        field = AttributeNamed("TimeEvaporationCurve");
        // The time-evaporation curve follows the same pattern as the temperature series: one
        // definition under the attribute name and a second under name + "2", with EvaporationPoint
        // as the row type.
        FieldDefinitions.Add(new CollectionDomainFieldDefinition
                             (field.Name,
                              typeof(EvaporationPoint),
                              this,
                              NumericPresentationManager,
                              field,
                              new CollectionEventArgs(ApplicationModel)));

        FieldDefinitions.Add(new CollectionDomainFieldDefinition
                             (field.Name + "2",
                              typeof(EvaporationPoint),
                              this,
                              NumericPresentationManager,
                              field,
                              field.Name + "2",
                              new CollectionEventArgs(ApplicationModel)));

        // Pan Coefficient
        AddFieldDefinition("ClimateFileType_JanPanCoefficient");
        // The pan coefficients are registered without a unit formatter.
        AddFieldDefinition("ClimateFileType_FebPanCoefficient");
        AddFieldDefinition("ClimateFileType_MarPanCoefficient");
        AddFieldDefinition("ClimateFileType_AprPanCoefficient");
        AddFieldDefinition("ClimateFileType_MayPanCoefficient");
        AddFieldDefinition("ClimateFileType_JunPanCoefficient");
        AddFieldDefinition("ClimateFileType_JulPanCoefficient");
        AddFieldDefinition("ClimateFileType_AugPanCoefficient");
        AddFieldDefinition("ClimateFileType_SepPanCoefficient");
        AddFieldDefinition("ClimateFileType_OctPanCoefficient");
        AddFieldDefinition("ClimateFileType_NovPanCoefficient");
        AddFieldDefinition("ClimateFileType_DecPanCoefficient");

        // adjustment data
        field = AttributeNamed("ClimateAdjustmentType");
        // The "as" cast gives null rather than throwing when the attribute is not enumerated.
        FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
                                                              this,
                                                              field as IEnumeratedField));
        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ValueSet += InitializeAdjustmentData;

        //Monthly Climate Adjust Constant
        AddFieldDefinition("ConstantClimateType_ClimateAdjustment",
                           StandardNumericFormatters.ClimaticAdjustmentConstant);

        //Monthly Climate Adjustments
        field = AttributeNamed("MontlyClimateAdjustments");
        // The twelve monthly adjustments form a collection edited through
        // ClimateMonthlyAdjustmentsTableEditorModel; InitializeAdjustmentData makes sure it has
        // twelve rows.
        FieldDefinitions.Add(new CollectionDomainFieldDefinition
                             (field.Name,
                              typeof(ClimateMonthlyAdjustmentsTableEditorModel),
                              this,
                              NumericPresentationManager,
                              field,
                              new CollectionEventArgs(ApplicationModel)));

        // wind speed data
        field = AttributeNamed("WindSpeedDataType");
        FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
                                                  this,
                                                  (IEnumeratedField)field));

        // The twelve monthly wind speeds use the Velocity formatter.
        AddFieldDefinition("MonthlyAveragesType_JanWindSpeed",
                           StandardNumericFormatters.Velocity);
        AddFieldDefinition("MonthlyAveragesType_FebWindSpeed",
                           StandardNumericFormatters.Velocity);
        AddFieldDefinition("MonthlyAveragesType_MarWindSpeed",
                           StandardNumericFormatters.Velocity);
        AddFieldDefinition("MonthlyAveragesType_AprWindSpeed",
                           StandardNumericFormatters.Velocity);
        AddFieldDefinition("MonthlyAveragesType_MayWindSpeed",
                           StandardNumericFormatters.Velocity);
        AddFieldDefinition("MonthlyAveragesType_JunWindSpeed",
                           StandardNumericFormatters.Velocity);
        AddFieldDefinition("MonthlyAveragesType_JulWindSpeed",
                           StandardNumericFormatters.Velocity);
        AddFieldDefinition("MonthlyAveragesType_AugWindSpeed",
                           StandardNumericFormatters.Velocity);
        AddFieldDefinition("MonthlyAveragesType_SepWindSpeed",
                           StandardNumericFormatters.Velocity);
        AddFieldDefinition("MonthlyAveragesType_OctWindSpeed",
                           StandardNumericFormatters.Velocity);
        AddFieldDefinition("MonthlyAveragesType_NovWindSpeed",
                           StandardNumericFormatters.Velocity);
        AddFieldDefinition("MonthlyAveragesType_DecWindSpeed",
                           StandardNumericFormatters.Velocity);

        // snow data
        AddFieldDefinition("RainfallRunoff_SnowDividingTemperature",
                           StandardNumericFormatters.Temperature);
        AddFieldDefinition("RainfallRunoff_SnowATIWeight");
        AddFieldDefinition("RainfallRunoff_SnowNegativeMeltRatio");
        AddFieldDefinition("RainfallRunoff_SnowElevationAboveMSL",
                           StandardNumericFormatters.Length);
        // Latitude and longitude correction use a formatter that shows several digits after the
        // decimal point.
        AddFieldDefinition("RainfallRunoff_SnowLatitude",
                           StandardNumericFormatters.MultipleDigitsAfterDecimal);
        AddFieldDefinition("RainfallRunoff_SnowLongitudeCorrection",
                           StandardNumericFormatters.MultipleDigitsAfterDecimal);
      }
    }

    /// <summary>
    /// Looks up the attribute by name and appends a definition that uses the attribute's default
    /// value.
    /// </summary>
    private void AddFieldDefinition(string fieldName) {
      IEditField field = AttributeNamed(fieldName);
      this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));
    }

    /// <summary>
    /// Like the overload above, but the value is converted for display by the numeric formatter
    /// that the presentation manager returns under the formatter's library name.
    /// </summary>
    private void AddFieldDefinition(string fieldName, StandardNumericFormatters formatter) {
      IEditField field = AttributeNamed(fieldName);
      this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition
      (this, field, field.Name, field.DefaultValue,
       NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(formatter)]));
    }

    /// <summary>
    /// Target of the ElementIdDelegate given to each manager; it returns the current ElementId at
    /// the time of the call.
    /// </summary>
    private int GetElementId() {
      return ElementId;
    }

    private void EditPattern() {
      // -1 is passed on when the pattern field has no value; otherwise the value is unboxed as an
      // int, which assumes the field holds an int.
      int categoryId = -1;
      IBindingFieldDefinition fd = BindingFieldDefinitionNamed("RainfallRunoff_MonthlyEvaporationPatternID");
      object obj = fd.Value;
      if (obj != null) {
        categoryId = (int)obj;
      }

      // Open the Pattern Editor 
      IDictionary allowedCategoryTypes = new Hashtable();
      allowedCategoryTypes.Add(PatternCategoryEnum.Hydraulic, null);

      // The editor opens with the current pattern highlighted, limited to the hydraulic category.
      PatternEditorFormModel formModel = new PatternEditorFormModel(ApplicationModel, allowedCategoryTypes);
      formModel.InitiallyHighlightedPatternId = categoryId;
      PatternEditorForm form = new PatternEditorForm(formModel);

      // The dialog is shown modally with the application's owner window; nothing after it reads
      // the form back into the pattern field.
      FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);
    }

    /// <summary>
    /// These private properties only return the manager fields; the constructor reads them once
    /// each field is set.
    /// </summary>
    private ManagerItems.MonthlyEvaporationElementManager MonthlyEvaporationElementManager {
      get { return m_managerMonthlyEvaporations; }
    }

    private ManagerItems.MonthlyPanCoefficientElementManager MonthlyPanCoefficientElementManager {
      get { return m_managerMonthlyPanCoefficients; }
    }

    private ManagerItems.MonthlyAverageWindSpeedElementManager MonthlyAverageWindSpeedManager {
      get { return m_managerMonthlyAverageWindSpeeds; }
    }

    /// <summary>
    /// Runs whenever the adjustment type definition's value is set. It reads the stored row count
    /// and, if it is below 12, adds empty rows until there are 12; for example, a count of 9 adds
    /// three rows, for i = 9, 10 and 11. A count of 12 or more leaves the collection unchanged.
    /// </summary>
    private void InitializeAdjustmentData(object sender, EventArgs args) {
      int counter = (int)AttributeNamed("MontlyClimateAdjustmentsCount").GetValue(ElementId);
      if (counter < 12) {
        IEditField field = AttributeNamed("MontlyClimateAdjustments");
        // The field's value is cast directly to ICollectionFieldListManager, so it must hold such
        // a collection.
        ICollectionFieldListManager collection = (ICollectionFieldListManager)field.GetValue(ElementId);

        for (int i = counter; i < 12; i++) {
          collection.Add();
        }
        // The padded collection is written back to the field for the same element.
        field.SetValue(ElementId, collection);
      }
    }

    public override void Dispose() {
      // Detaches the handler attached in InitializeFieldDefinitions, looked up by name, before
      // base disposal runs.
      IFieldDefinition fieldDef = FieldDefinitionNamed("ClimateAdjustmentType");
      ((FieldDefinitionBase)fieldDef).ValueSet -= InitializeAdjustmentData;
      base.Dispose();
    }

  }
}
