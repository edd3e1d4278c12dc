/*
 * Edits one pump performance study through a grid-style editor model. The constructor stores the
 * PerformanceStudy and builds a list of field definitions that bind the study's settings, signal
 * choices, date range and system-head options to editable fields. Choice fields get their option
 * lists lazily, either from the pump manager or from cached, sorted historical SCADA signal lists.
 * Some fields are read-only or not depending on another field's current value. Changes come back
 * through ValueSet handlers that share an IsCommitting flag, so edits one handler makes to linked
 * date fields do not re-enter the handlers. Start date, start time, end date, end time and
 * DaysAhead are kept consistent according to EndDateType, and each handled change ends with an
 * ItemsReset notification for the current Position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;

using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Library;
using Syrofen.Water.Forms.Adapting.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpPerformance
{
  /// <summary>
  /// Editor model for a single existing study. Rows can be edited but not added or removed, and all
  /// fields describe the one PerformanceStudy passed to the constructor.
  /// </summary>
  public class PumpPerformanceStudyEditorModel : Syrofen.Drawing.Control.EditorModel.Domain.GraphicalSupportElementEditorModelBase
  {
    /// <summary>
    /// Never reassigned in this class, so EditId always reports -1.
    /// </summary>
    private int m_editid = -1;
    /// <summary>
    /// Builds the model for the study with id studyID and wires its fields. The remaining arguments
    /// are handed to the base editor model unchanged.
    /// </summary>
    public PumpPerformanceStudyEditorModel(int studyID, IModelingElementManager manager,
      Syrofen.Framework.Manager.NumericPresentationManager npm,
      SupportElementEventChannel channel, UndoManager undomanager,
      Syrofen.Framework.Application.IApplicationModel aapplicationmodel,
      Syrofen.Framework.Application.IDomainProject project,
      PerformanceStudy performanceStudy)
      : base("PerformanceStudy", 263, manager, npm, channel, undomanager, aapplicationmodel, project)
    {
      // Must be assigned before InitializeFieldDefinitions runs, because that method adds no
      // fields at all while PerformanceStudy is null and reads several field objects directly from
      // it.
      PerformanceStudy = performanceStudy;
      // Records the study id as an element this model edits. ElementIds is the HmIDCollection
      // created by InitializeElementIds.
      ElementIds.Add(studyID);
      InitializeFieldDefinitions();
      InitializePosition();
    }

    /// <summary>
    /// Raises the same ItemsReset notification for the current Position that the ValueSet handlers
    /// raise, so outside code can make bound views re-read every field.
    /// </summary>
    public void NotifyRefresh()
    {
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,
        new ArrayList(new int[] { Position })));
    }

    /// <summary>
    /// Drops the cached signal lists before the base model releases its own resources.
    /// </summary>
    public override void Dispose()
    {
      ResetSignals();
      base.Dispose();
    }

    /// <summary>
    /// Clears all six cached signal lists. The next call to each Get*Signals method then reloads
    /// and re-sorts its list from the project's data set.
    /// </summary>
    public void ResetSignals()
    {
      PumpFlowHistoricalSCADASignals = null;
      SuctionPressureHistoricalSCADASignals = null;
      SuctionLevelHistoricalSCADASignals = null;
      DischargePressureHistoricalSCADASignals = null;
      DischargeLevelHistoricalSCADASignals = null;
      PowerHistoricalSCADASignals = null;
    }

    #region IDomainElementEditorModel Members

    /// <summary>
    /// Reports m_editid, which stays -1 for the life of this model.
    /// </summary>
    public override int EditId
    {
      get { return m_editid; }
    }

    /// <summary>
    /// New rows are not allowed because the model edits exactly the study supplied at construction.
    /// </summary>
    public override bool AllowNew
    {
      get { return false; }
    }

    /// <summary>
    /// Existing field values may be edited, subject to each field's own read-only rules.
    /// </summary>
    public override bool AllowEdit
    {
      get { return true; }
    }

    /// <summary>
    /// Removing rows is likewise disallowed, keeping the single study row in place.
    /// </summary>
    public override bool AllowRemove
    {
      get { return false; }
    }
    #endregion

    /// <summary>
    /// Appends one field definition per study setting. Each definition is configured through
    /// FieldDefinitions[FieldDefinitions.Count - 1], so the configuration lines must stay directly
    /// after the Add they belong to, or they would alter the wrong field. The list order is the
    /// order in which fields are added here.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      // Without a study there is nothing to bind, so the list stays empty.
      if (PerformanceStudy == null)
      {
        return;
      }

      IEditField editField;

      // Pump reference, shown read-only and with no ValueSet handler. Choices display the entry
      // Key and store the entry Value, and PickOnly limits input to the listed entries.
      editField = new SupportReferenceField(EditableSupportElementField("PerformanceStudy_PumpID"));
      FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = 
        new ChoicesDelegate(GetPumps);
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ReadOnly = true;

      // Flow signal choice. Its list comes from GetFlowSignals, and changes mark the study's
      // Page1SettingsChanged flag through PerformanceStudy_ValueSet.
      editField = new SupportReferenceField(EditableSupportElementField("PerformanceStudy_FlowSignalID"));
      FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate =
        new ChoicesDelegate(GetFlowSignals);
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(PerformanceStudy_ValueSet);

      // Enumerated choice built by the framework factory from the field's enumeration. A change
      // sets Page1SettingsChanged like the other suction and discharge settings.
      editField = EditableSupportElementField("SuctionDataType");
      FieldDefinitions.Add(Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New(
        editField.Name, this, editField as IEnumeratedField));
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_ValueSet);

      // Unitized elevation field. Its numeric formatter is looked up by the formatter name of the
      // field's own field type.
      editField = EditableSupportElementField("SuctionPressureType_GaugeElevation");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField,
        editField.Name, editField.DefaultValue,
        NumericPresentationManager[(editField as IDomainField).FieldType.NumericFormatterName]));
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_ValueSet);

      editField = EditableSupportElementField("SuctionLevelType_ReferenceElevation");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField,
        editField.Name, editField.DefaultValue,
        NumericPresentationManager[(editField as IDomainField).FieldType.NumericFormatterName]));
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_ValueSet);

      // Suction pressure and suction level signals are configured like the flow signal, each with
      // its own cached choice list.
      editField = new SupportReferenceField(EditableSupportElementField("PerformanceStudy_SuctionPressureSignalID"));
      FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate =
        new ChoicesDelegate(GetSuctionSignals);
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(PerformanceStudy_ValueSet);


      editField = new SupportReferenceField(EditableSupportElementField("PerformanceStudy_SuctionLevelSignalID"));
      FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate =
        new ChoicesDelegate(GetSuctionLevelSignals);
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(PerformanceStudy_ValueSet);

      // Discharge settings repeat the suction pattern: a data type choice, two unitized elevations
      // and two signal choices.
      editField = EditableSupportElementField("DischargeDataType");
      FieldDefinitions.Add(Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New(
        editField.Name, this, editField as IEnumeratedField));
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_ValueSet);

      editField = EditableSupportElementField("DischargePressureType_GaugeElevation");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField,
        editField.Name, editField.DefaultValue,
        NumericPresentationManager[(editField as IDomainField).FieldType.NumericFormatterName]));
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_ValueSet);

      editField = EditableSupportElementField("DischargeLevelType_ReferenceElevation");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField,
        editField.Name, editField.DefaultValue,
        NumericPresentationManager[(editField as IDomainField).FieldType.NumericFormatterName]));
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_ValueSet);

      editField = new SupportReferenceField(EditableSupportElementField("PerformanceStudy_DischargePressureSignalID"));
      FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate =
        new ChoicesDelegate(GetDischargeSignals);
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(PerformanceStudy_ValueSet);


      editField = new SupportReferenceField(EditableSupportElementField("PerformanceStudy_DischargeLevelSignalID"));
      FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate =
        new ChoicesDelegate(GetDischargeLevelSignals);
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(PerformanceStudy_ValueSet);

      // Boolean that decides whether the power signal below can be edited; see
      // GetPowerSignalReadOnly.
      editField = EditableSupportElementField("PerformanceStudy_ComputeEfficiency");
      FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_ValueSet);

      // Power signal choice. ReadOnlyDelegate makes it read-only while ComputeEfficiency is false.
      editField = new SupportReferenceField(EditableSupportElementField("PerformanceStudy_PowerSignalID"));
      FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate =
        new ChoicesDelegate(GetPowerSignals);
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ReadOnlyDelegate =
        new ReadOnlyDelegate(GetPowerSignalReadOnly);
      (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ValueSet += new EventHandler(PerformanceStudy_ValueSet);

      // Start date and start time share PerformanceStudy_TimeValueSet, which re-aligns the end
      // date or DaysAhead whenever the start moves. Format picks which part of the DateTime each
      // field shows.
      editField = EditableSupportElementField("PerformanceStudy_InitialDate");
      FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as DomainDateTimeFieldDefinition).Format = DateTimeFormat.Date;
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_TimeValueSet);

      editField = EditableSupportElementField("PerformanceStudy_InitialTime");
      FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as DomainDateTimeFieldDefinition).Format = DateTimeFormat.Time;
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_TimeValueSet);

      // DaysAhead uses its own handler, which moves the end date and time when EndDateType is
      // Date.
      editField = EditableSupportElementField("PerformanceStudy_DaysAhead");
      FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_DaysAheadValueSet);

      // Unitized like the elevation fields. A change only refreshes the view, because this name is
      // not in the Page1SettingsChanged list.
      editField = EditableSupportElementField("PerformanceStudy_ZeroFlowTolerance");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField,
        editField.Name, editField.DefaultValue,
        NumericPresentationManager[(editField as IDomainField).FieldType.NumericFormatterName]));
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_ValueSet);

      // This field object comes straight from the PerformanceStudy instead of from
      // EditableSupportElementField. Its value drives GetSystemHeadFieldReadOnly for the
      // system-head curve times collection.
      editField = PerformanceStudy.IncludeSystemHeadCurvesField;
      FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_ValueSet);


      // These study-specific definitions get no ValueSet handler, so editing them raises no
      // refresh from this class and leaves Page1SettingsChanged untouched.
      editField = PerformanceStudy.NumberOfIntervalsField;
      FieldDefinitions.Add(
        new PerformanceStudyDomainFieldDefinition(this,
          editField, editField.Name, "PerformanceStudy_NumberOfIntervals",
          editField.DefaultValue));

      editField = PerformanceStudy.SpecifyVerticalAxisLimitsField;
      FieldDefinitions.Add(
        new PerformanceStudyDomainFieldDefinition(this,
          editField, editField.Name, "PerformanceStudy_SpecifyVerticalAxisLimits",
          editField.DefaultValue));

      // Minimum and maximum system head use the fixed real-with-thousands formatter instead of a
      // formatter taken from the field's type.
      editField = PerformanceStudy.MinimumSystemHeadField;
      FieldDefinitions.Add(
        new PerformanceStudyUnitizedDomainFieldDefinition(this,
          editField, editField.Name, "PerformanceStudy_MinimumSystemHead",
          editField.DefaultValue,
          NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
          StandardNumericFormatters.FixedRealWithThousands)]));

      editField = PerformanceStudy.MaximumSystemHeadField;
      FieldDefinitions.Add(
        new PerformanceStudyUnitizedDomainFieldDefinition(this,
          editField, editField.Name, "PerformanceStudy_MaximumSystemHead",
          editField.DefaultValue,
          NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
          StandardNumericFormatters.FixedRealWithThousands)]));

      // Collection of system-head curve times edited through the named table model type. Its
      // ReadOnlyDelegate disables it while system-head curves are not included.
      editField = PerformanceStudy.SystemHeadCurveTimesField;
      FieldDefinitions.Add(new PumpPerformanceSystemHeadCurvesCollectionFieldDefinition(
        editField.Name,
        typeof(Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpPerformance.SystemHeadCurveTimesCollectionTableModel),
        this,
        NumericPresentationManager,
        editField, editField.Name));

      (FieldDefinitions[FieldDefinitions.Count - 1] as PumpPerformanceSystemHeadCurvesCollectionFieldDefinition).ReadOnlyDelegate =
        new ReadOnlyDelegate(GetSystemHeadFieldReadOnly);


      // Choosing the end-date mode only refreshes the view. The date handlers read this value to
      // decide whether DaysAhead or the end date is derived from the other.
      editField = EditableSupportElementField("EndDateType");
      FieldDefinitions.Add(Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New(
        editField.Name, this, editField as IEnumeratedField));
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_ValueSet);

      // End date and end time share PerformanceStudy_EndTimeValueSet, which recomputes DaysAhead
      // when EndDateType is DaysAhead.
      editField = EditableSupportElementField("DateType_Date");
      FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as DomainDateTimeFieldDefinition).Format = DateTimeFormat.Date;
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_EndTimeValueSet);

      editField = EditableSupportElementField("DateType_Time");
      FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
      (FieldDefinitions[FieldDefinitions.Count - 1] as DomainDateTimeFieldDefinition).Format = DateTimeFormat.Time;
      (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ValueSet += new EventHandler(PerformanceStudy_EndTimeValueSet);
    }

    /// <summary>
    /// Supplies a fresh, empty id collection. The constructor then adds the study id to it.
    /// </summary>
    protected override void InitializeElementIds()
    {
      ElementIds = new HmIDCollection();
    }

    /// <summary>
    /// Per-field caches of the historical signal choice lists. Each stays null until its Get method
    /// first loads it, and goes back to null in ResetSignals.
    /// </summary>
    private IList PumpFlowHistoricalSCADASignals { get; set; }
    private IList SuctionPressureHistoricalSCADASignals { get; set; }
    private IList SuctionLevelHistoricalSCADASignals { get; set; }
    private IList DischargePressureHistoricalSCADASignals { get; set; }
    private IList DischargeLevelHistoricalSCADASignals { get; set; }
    private IList PowerHistoricalSCADASignals { get; set; }

    /// <summary>
    /// Re-entrancy guard shared by all four ValueSet handlers. While it is true, value changes made
    /// by a handler to linked fields return immediately instead of triggering further
    /// recalculation.
    /// </summary>
    private bool IsCommitting { get; set; }

    /// <summary>
    /// Set only in the constructor. It supplies the field objects for the system-head settings and
    /// receives Page1SettingsChanged.
    /// </summary>
    protected PerformanceStudy PerformanceStudy { get; private set; }

    /// <summary>
    /// Builds the pump choice list from the standard pump element manager. The list carries an
    /// extra "none" entry whose value is 0, and entries are labelled using the project's element
    /// identifier format.
    /// </summary>
    private IList GetPumps(IFieldDefinition aifd, int aintIdOrPosition)
    {
      IDomainElementManager pumpMgr = Project.DomainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
      ModelingElementManagerWrapper pumps = new ModelingElementManagerWrapper(pumpMgr, true,
        new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0, DictionaryEntryExStringType.Key),
        Project.Options.ElementIdentifierFormat);
      // The wrapper computes the choices for the given field and row.
      return pumps.AvailableChoices(aifd, aintIdOrPosition);
    }

    /// <summary>
    /// Loads all historical SCADA signals once, sorts them by their string key and caches the
    /// result for later calls. The five other signal methods below repeat this with their own
    /// cache, so each field loads its list separately.
    /// </summary>
    private IList GetFlowSignals(IFieldDefinition aifd, int aintIdOrPosition)
    {
      if (PumpFlowHistoricalSCADASignals == null)
      {
        // The Sort call casts the result to ArrayList, so it relies on GetHistoricalSignals
        // returning that type.
        PumpFlowHistoricalSCADASignals =
          WaterScadaElementLibrary.GetHistoricalSignals(Project.DomainDataSet, Project.Options.ElementIdentifierFormat);
        (PumpFlowHistoricalSCADASignals as ArrayList).Sort(new StringKeyDictionaryEntryExComparer());
      }
      return PumpFlowHistoricalSCADASignals;
    }

    /// <summary>
    /// Same lazy load and sort as GetFlowSignals, cached in SuctionPressureHistoricalSCADASignals.
    /// </summary>
    private IList GetSuctionSignals(IFieldDefinition aifd, int aintIdOrPosition)
    {
      if (SuctionPressureHistoricalSCADASignals == null)
      {
        SuctionPressureHistoricalSCADASignals =
          WaterScadaElementLibrary.GetHistoricalSignals(Project.DomainDataSet, Project.Options.ElementIdentifierFormat);
        (SuctionPressureHistoricalSCADASignals as ArrayList).Sort(new StringKeyDictionaryEntryExComparer());
      }
      return SuctionPressureHistoricalSCADASignals;
    }

    /// <summary>
    /// Same lazy load and sort, cached in SuctionLevelHistoricalSCADASignals.
    /// </summary>
    private IList GetSuctionLevelSignals(IFieldDefinition aifd, int aintIdOrPosition)
    {
      if (SuctionLevelHistoricalSCADASignals == null)
      {
        SuctionLevelHistoricalSCADASignals =
          WaterScadaElementLibrary.GetHistoricalSignals(Project.DomainDataSet, Project.Options.ElementIdentifierFormat);
        (SuctionLevelHistoricalSCADASignals as ArrayList).Sort(new StringKeyDictionaryEntryExComparer());
      }
      return SuctionLevelHistoricalSCADASignals;
    }

    /// <summary>
    /// Same lazy load and sort, cached in DischargePressureHistoricalSCADASignals.
    /// </summary>
    private IList GetDischargeSignals(IFieldDefinition aifd, int aintIdOrPosition)
    {
      if (DischargePressureHistoricalSCADASignals == null)
      {
        DischargePressureHistoricalSCADASignals =
          WaterScadaElementLibrary.GetHistoricalSignals(Project.DomainDataSet, Project.Options.ElementIdentifierFormat);
        (DischargePressureHistoricalSCADASignals as ArrayList).Sort(new StringKeyDictionaryEntryExComparer());
      }
      return DischargePressureHistoricalSCADASignals;
    }

    /// <summary>
    /// Same lazy load and sort, cached in DischargeLevelHistoricalSCADASignals.
    /// </summary>
    private IList GetDischargeLevelSignals(IFieldDefinition aifd, int aintIdOrPosition)
    {
      if (DischargeLevelHistoricalSCADASignals == null)
      {
        DischargeLevelHistoricalSCADASignals =
          WaterScadaElementLibrary.GetHistoricalSignals(Project.DomainDataSet, Project.Options.ElementIdentifierFormat);
        (DischargeLevelHistoricalSCADASignals as ArrayList).Sort(new StringKeyDictionaryEntryExComparer());
      }
      return DischargeLevelHistoricalSCADASignals;
    }

    /// <summary>
    /// Same lazy load and sort, cached in PowerHistoricalSCADASignals.
    /// </summary>
    private IList GetPowerSignals(IFieldDefinition aifd, int aintIdOrPosition)
    {
      if (PowerHistoricalSCADASignals == null)
      {
        PowerHistoricalSCADASignals =
          WaterScadaElementLibrary.GetHistoricalSignals(Project.DomainDataSet, Project.Options.ElementIdentifierFormat);
        (PowerHistoricalSCADASignals as ArrayList).Sort(new StringKeyDictionaryEntryExComparer());
      }
      return PowerHistoricalSCADASignals;
    }

    /// <summary>
    /// Shared ValueSet handler for most fields. For the listed pump, signal, data type, elevation
    /// and efficiency fields it marks the study's first-page settings as changed, and it then
    /// raises ItemsReset for the current Position.
    /// </summary>
    protected void PerformanceStudy_ValueSet(object sender, EventArgs e)
    {
      // Skips the work when another handler is already changing values, for example when a date
      // handler writes end fields.
      if (!IsCommitting)
      {
        IsCommitting = true;
        try
        {
          // The sender is the field definition that raised ValueSet, and its Name chooses the
          // case. Names not listed, such as the tolerance or EndDateType, only cause the refresh
          // below.
          switch((sender as FieldDefinitionBase).Name)
          {
            case "SuctionDataType":
            case "DischargeDataType":
            case "PerformanceStudy_PumpID":
            case "PerformanceStudy_ScenarioID":
            case "PerformanceStudy_FlowSignalID":
            case "SuctionPressureType_GaugeElevation":
            case "PerformanceStudy_SuctionPressureSignalID":
            case "SuctionLevelType_ReferenceElevation":
            case "PerformanceStudy_SuctionLevelSignalID":
            case "DischargePressureType_GaugeElevation":
            case "PerformanceStudy_DischargePressureSignalID":
            case "DischargeLevelType_ReferenceElevation":
            case "PerformanceStudy_DischargeLevelSignalID":
            case "PerformanceStudy_ComputeEfficiency":
            case "PerformanceStudy_PowerSignalID":
              PerformanceStudy.Page1SettingsChanged = true;
              break;
          }
          // Raised inside the try block, so unlike the date handlers no refresh is sent if the
          // switch throws. The finally block still clears the flag.
          OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,
            new ArrayList(new int[] { Position })));
        }
        finally
        {
          IsCommitting = false;
        }
      }
    }

    /// <summary>
    /// Power signal is read-only whenever ComputeEfficiency is false. Its Value is unboxed as bool,
    /// so that field must hold a boolean.
    /// </summary>
    private bool GetPowerSignalReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
    {
      IBindingFieldDefinition bfd = BindingFieldDefinitionNamed("PerformanceStudy_ComputeEfficiency");
      return !(bool)bfd.Value;
    }
    private bool DaysAheadReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
    {
      IBindingFieldDefinition bfd = BindingFieldDefinitionNamed("EndDateType");
      return (int)bfd.Value == (int)PerformanceStudyEndDateType.Date;
    }
    private bool DateTypeReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
    {
      IBindingFieldDefinition bfd = BindingFieldDefinitionNamed("EndDateType");
      return (int)bfd.Value == (int)PerformanceStudyEndDateType.Date;
    }

    /// <summary>
    /// Applies a new DaysAhead to the end fields, but only when EndDateType is Date. In DaysAhead
    /// mode the count is instead derived from the dates by the other handlers.
    /// </summary>
    private void PerformanceStudy_DaysAheadValueSet(object sender, EventArgs e)
    {
      if (IsCommitting)
      {
        return;
      }
      try
      {
        // Set inside try so the finally block always clears it. Writing the end fields below fires
        // their handlers, which return at once because the flag is set.
        IsCommitting = true;
        IBindingFieldDefinition bfd = BindingFieldDefinitionNamed("EndDateType");
        if ((int)bfd.Value == (int)PerformanceStudyEndDateType.Date)
        {
          IBindingFieldDefinition dayAheadBFD = BindingFieldDefinitionNamed("PerformanceStudy_DaysAhead");
          IBindingFieldDefinition initDateBFD = BindingFieldDefinitionNamed("PerformanceStudy_InitialDate");
          IBindingFieldDefinition initTimeBFD = BindingFieldDefinitionNamed("PerformanceStudy_InitialTime");
          DateTime initDate = (DateTime)initDateBFD.Value;
          DateTime initTime = (DateTime)initTimeBFD.Value;
          // Joins the calendar day of InitialDate with the clock time of InitialTime, to whole
          // seconds. For example, day D with 08:30:15 gives D 08:30:15, and any milliseconds are
          // dropped.
          DateTime intitialDateTime = new DateTime(initDate.Year, initDate.Month, initDate.Day, initTime.Hour, initTime.Minute, initTime.Second);
          IBindingFieldDefinition endDateBFD = BindingFieldDefinitionNamed("DateType_Date");
          IBindingFieldDefinition endTimeBFD = BindingFieldDefinitionNamed("DateType_Time");
          int dayAhead = (int)dayAheadBFD.Value;
          // A positive count moves the end forward. With start D 08:30 and DaysAhead 3, both end
          // fields receive D+3 08:30, and each shows only its date or time part.
          if (dayAhead > 0)
          {
            DateTime newEndDate = intitialDateTime.AddDays(dayAhead);
            endDateBFD.Value = newEndDate;
            endTimeBFD.Value = newEndDate;
          }
          else
          {
            // For zero or a negative count, the end is reset to the raw start date and start time
            // values instead.
            endDateBFD.Value = initDate;
            endTimeBFD.Value = initTime;
          }
        }
      }
      finally
      {
        // Runs in finally, so views refresh even if a cast or date construction throws, before the
        // guard is released.
        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,
          new ArrayList(new int[] { Position })));
        IsCommitting = false;
      }
    }

    /// <summary>
    /// Recomputes DaysAhead from the edited end date or time, but only while EndDateType is
    /// DaysAhead.
    /// </summary>
    private void PerformanceStudy_EndTimeValueSet(object sender, EventArgs e)
    {
      if (IsCommitting)
      {
        return;
      }
      try
      {
        IsCommitting = true;
        IBindingFieldDefinition bfd = BindingFieldDefinitionNamed("EndDateType");
        if ((int)bfd.Value == (int)PerformanceStudyEndDateType.DaysAhead)
        {
          IBindingFieldDefinition initialDateBFD = BindingFieldDefinitionNamed("PerformanceStudy_InitialDate");
          IBindingFieldDefinition initialTimeBFD = BindingFieldDefinitionNamed("PerformanceStudy_InitialTime");
          IBindingFieldDefinition endDateBFD = BindingFieldDefinitionNamed("DateType_Date");
          IBindingFieldDefinition endTimeBFD = BindingFieldDefinitionNamed("DateType_Time");
          DateTime initialDate = (DateTime)initialDateBFD.Value;
          DateTime initialTime = (DateTime)initialTimeBFD.Value;
          // Start and end are both rebuilt from their separate date and time fields to
          // whole-second precision before they are compared.
          DateTime initialDateTime = new DateTime(initialDate.Year, initialDate.Month, initialDate.Day,
            initialTime.Hour, initialTime.Minute, initialTime.Second);
          DateTime endDate = (DateTime)endDateBFD.Value;
          DateTime endTime = (DateTime)endTimeBFD.Value;
          DateTime endDateTime = new DateTime(endDate.Year, endDate.Month, endDate.Day, endTime.Hour, endTime.Minute, endTime.Second);
          IBindingFieldDefinition dayAheadBFD = BindingFieldDefinitionNamed("PerformanceStudy_DaysAhead");
          // TimeSpan.Days counts whole days and truncates toward zero. A gap of 2 days 23 hours
          // gives 2, and an end 1.5 days before the start gives -1.
          dayAheadBFD.Value = endDateTime.Subtract(initialDateTime).Days;
        }
      }
      finally
      {
        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,
          new ArrayList(new int[] { Position })));
        IsCommitting = false;
      }
    }
    /// <summary>
    /// Runs when the start date or time changes. In DaysAhead mode the end stays put and DaysAhead
    /// is recomputed; otherwise the end is moved to the new start plus DaysAhead.
    /// </summary>
    private void PerformanceStudy_TimeValueSet(object sender, EventArgs e)
    {
      if (IsCommitting)
      {
        return;
      }
      try
      {
        IsCommitting = true;
        // All four date fields and DaysAhead are read up front, because either branch may need the
        // combined start and end values.
        IBindingFieldDefinition bfdType = BindingFieldDefinitionNamed("EndDateType");
        IBindingFieldDefinition initialDateBFD = BindingFieldDefinitionNamed("PerformanceStudy_InitialDate");
        IBindingFieldDefinition initialTimeBFD = BindingFieldDefinitionNamed("PerformanceStudy_InitialTime");
        DateTime initialDate = (DateTime)initialDateBFD.Value;
        DateTime initialTime = (DateTime)initialTimeBFD.Value;
        DateTime initialDateTime = new DateTime(initialDate.Year, initialDate.Month, initialDate.Day,
          initialTime.Hour, initialTime.Minute, initialTime.Second);
        IBindingFieldDefinition dtField1BFD = BindingFieldDefinitionNamed("DateType_Date");
        IBindingFieldDefinition dtField2BFD = BindingFieldDefinitionNamed("DateType_Time");
        DateTime endDate = (DateTime)dtField1BFD.Value;
        DateTime endTime = (DateTime)dtField2BFD.Value;
        DateTime endDateTime = new DateTime(endDate.Year, endDate.Month, endDate.Day, endTime.Hour, endTime.Minute, endTime.Second);
        IBindingFieldDefinition daysAheadBFD = BindingFieldDefinitionNamed("PerformanceStudy_DaysAhead");
        if ((int)bfdType.Value == (int)PerformanceStudyEndDateType.DaysAhead)
        {
          // Example: the start moves from D 08:00 to D+1 08:00 while the end stays at D+5 08:00,
          // so DaysAhead becomes 4.
          daysAheadBFD.Value = endDateTime.Subtract(initialDateTime).Days;
        }
        else
        {
          // In this branch DaysAhead is kept and the end follows the start. AddDays also accepts
          // zero or negative counts, so the end may equal or precede the start.
          int daysAhead = (int)daysAheadBFD.Value;
          endDateTime = initialDateTime.AddDays(daysAhead);
          // The same DateTime goes to both end fields, and each field's Format picks the part it
          // shows.
          dtField1BFD.Value = endDateTime;
          dtField2BFD.Value = endDateTime;
        }
      }
      finally
      {
        // Refreshes the view and clears the guard even if reading or combining a value throws.
        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,
          new ArrayList(new int[] { Position })));
        IsCommitting = false;
      }
    }

    /// <summary>
    /// The system-head curve times collection is editable only while the IncludeSystemHeadCurves
    /// field holds true. Its Value is unboxed as bool.
    /// </summary>
    protected bool GetSystemHeadFieldReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
    {
      IBindingFieldDefinition bfd = BindingFieldDefinitionNamed("PerformanceStudy_IncludeSystemHeadCurves");
      return !(bool)bfd.Value;
    }
  }
}
