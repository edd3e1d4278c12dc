/*
 * Edits the SCADA simulator's calculation options for one element in a property grid.
 * InitializeFieldDefinitions builds the rows from the manager's calculation-option fields.
 * FilteredFieldDefinitions then picks which rows appear for the current simulation mode. The
 * collection rows carry extra "edit" commands that open collection or adjustment forms; when a
 * form closes, the related type row may be switched on and the grid or the simulator tree model is
 * committed and refreshed. The quick-add handlers store one pending command in QuickAddCommand,
 * and ExecuteQuickAddCommand runs it once and clears it. ShouldDispose and IsCommitting are flags
 * that stop Dispose and Commit from running at the wrong moment.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;
using Syrofen.Water.Forms.EditorModel.Scenarios;
using Syrofen.Water.Forms.Application.Scenarios;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.Application.SCADA.UI;
using Syrofen.Water.Forms.Library.SCADA;
using Syrofen.Water.Forms.Forms.SCADA;
using Syrofen.Water.Forms.Forms.Scenarios;
using Syrofen.Water.Forms.Support.SCADA;
using Syrofen.Mapping.Support;
using Syrofen.Water.Forms.Adapting.Scenarios;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Water.Forms.Drawing.SCADA;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Water.Forms.EditorModel.SCADA
{
    /// <summary>
    /// Property-grid editor model for one calculation-options element, built on
    /// CalculationOptionsManagerEditorModel. Rows are found by name with FieldDefinitionNamed and
    /// BindingFieldDefinitionNamed, so the names used in InitializeFieldDefinitions and in the
    /// lookups must match.
    /// </summary>
    [ TypeConverter ( typeof ( ElementEditorModelTypeConverter ) ) ]
    public class SCADAConnectSimulatorOptionsPropertyGridEditorModel : CalculationOptionsManagerEditorModel, IPropertyGridEditorModel
    {

        #region Event Handlers

        #region Field Value
        /// <summary>
        /// Runs when the first SCADASimulationMode row receives a value, so a change of simulation
        /// mode is committed at once. If Commit sets that value again, the nested call sees
        /// IsCommitting and returns, so the commit is never re-entered.
        /// </summary>
        private void SCADAConnectSimulatorOptionsPropertyGridEditorModel_ValueSet( object sender, EventArgs e )
        {
            if (IsCommitting)
                return;

            // The flag is set before Commit runs, so any ValueSet event raised while committing is
            // ignored.
            IsCommitting = true;
            try
            {
                Commit();
            }
            finally
            {
                // The flag is reset in finally, so a Commit that throws does not leave the handler
                // blocked for good.
                IsCommitting = false;
            }
        }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// The simulator's form model calls this constructor: the grid edits one set of EPANET
        /// calculation options of the manager.
        /// The base builds no rows while the manager and the owner-form delegate are unset (see
        /// InitializeFieldDefinitions), so they are set here and the rows are built before the editor is
        /// pointed at the calculation options (and positioned on them).
        /// </summary>
        public SCADAConnectSimulatorOptionsPropertyGridEditorModel( int calculationOptionsID, ICalculationOptionsManager manager, NumericPresentationManager npm,
            DomainElementEventChannel channel, UndoManager undoManager, IDomainProject project,
            ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper,
            GetSCADAConnectSimulatorTreeEditorModelDelegate scadaConnectTreeModelDelegate, GetOwnerFormDelegate ownerFormDelegate )
            : base( manager.NumericalEngineTypeName, (int)ModelingElementType.CalculationOptions, npm, channel, undoManager, project )
        {
            // ShouldDispose starts true; UpdateElementID below sets it to false only while the
            // base element switch is running.
            ShouldDispose = true;
            // This must be set before InitializeFieldDefinitions, because the fire-demand,
            // pipe-break, shutdown and power-outage collection args read it while the rows are
            // being built.
            SelectFromDrawingAssistanceFormHelper = selectFromDrawingAssistanceFormHelper;
            // This delegate is only called later, when a shutdown, power-outage or pipe-break edit
            // command runs, so it is not needed to build the rows.
            SCADAConnectTreeModelDelegate = scadaConnectTreeModelDelegate;
            m_ownerFormDelegate = ownerFormDelegate;
            m_manager = manager;

            InitializeFieldDefinitions();
            // This call goes through the override below, which also begins an edit on the element
            // when EditId does not already match the id.
            UpdateElementID( calculationOptionsID );
            // The grid edits that one element: its rows read and write the options at position 0.
            Position = 0;
        }

        #endregion

        #region Public Methods

        #region IElementEditorModel Method Overrides

        /// <summary>
        /// Points the model at the element with the given id. It does nothing when both ElementId
        /// and EditId already equal id. Otherwise it lets the base switch the element while Dispose
        /// is blocked, then restarts the edit if EditId still differs. For example, with ElementId
        /// 7, EditId 3 and id 7, the base is called and, if EditId is still 3 afterwards, EndEdit
        /// and BeginEdit run.
        /// </summary>
        public override void UpdateElementID( int id )
        {
            if ( ElementId == id && EditId == id )
                return;

            // While this flag is false, any call to Dispose on this model during the base update
            // does nothing (see Dispose).
            ShouldDispose = false;
            try
            {
                base.UpdateElementID( id );

                // The edit is restarted only when the base update has not already left EditId at
                // the new id.
                if ( EditId != id )
                {
                    // The current edit is closed first, so that BeginEdit starts a fresh edit on
                    // the element now selected.
                    EndEdit();
                    BeginEdit();
                }
            }
            finally
            {
                // The flag is restored in finally, so Dispose works again even if the base update
                // throws.
                ShouldDispose = true;
            }
        }

        #endregion

        #region IDisposable Method Overrides

        /// <summary>
        /// Releases unmanaged resources
        /// </summary>
        public override void Dispose()
        {
            // Base disposal is skipped while ShouldDispose is false, which is true only inside
            // UpdateElementID.
            if ( ShouldDispose )
                base.Dispose();
        }
        #endregion

        #region ICommitModel Method Overrides
        /// <summary>
        /// Forwards to the base commit and returns its result unchanged. The event handler, the
        /// close handlers and OpenAdjustmentsForm all call this method.
        /// </summary>
        public override int Commit()
        {
            return base.Commit();
        }

        #endregion
        
        #region ElementEditorModelBase Method Overrides

        #endregion

        #endregion

        #region Public Methods
        /// <summary>
        /// Sets the scenario and base date on the shared demand calculator, creating it first if
        /// needed. OpenAdjustmentsForm passes this same instance to the adjustments form whenever
        /// useDemandCalculator is true. The id argument is stored as ScenarioID.
        /// </summary>
        public void UpdateDemandCalculatorElement(int id, DateTime simulationDate)
        {
            DemandCalculatorElement.ScenarioID = id;
            DemandCalculatorElement.BaseDate = simulationDate;
        }

        /// <summary>
        /// Gives every row in six of the collections a non-empty identifier: each null or empty
        /// identifier gets a new GUID string. The edit is ended while the values are written
        /// directly through the fields, and it is reopened in finally even if an update throws.
        /// </summary>
        public void UpdateCollectionIdentifiers()
        {
            // The element id is read once here and used for all six collection updates.
            int id = ElementId;

            EndEdit();
            try
            {
                UpdateCollection( "SCADANormalDemandAdjustmentsCollection", "SCADANormalDemandAdjustmentsCollection_Identifier", id );
                UpdateCollection( "SCADAUnitDemandAdjustmentsCollection", "SCADAUnitDemandAdjustmentsCollection_Identifier", id );
                UpdateCollection( CalculationOptionsFieldDefinitionNames.QuickAddFireDemandCollection_AttributeName, "QuickAddFireDemandCollection_Identifier", id );
                UpdateCollection( CalculationOptionsFieldDefinitionNames.PipeBreakCollection_AttributeName, "PipeBreakCollection_Identifier", id );
                UpdateCollection( CalculationOptionsFieldDefinitionNames.ControlOverridesCollection_AttributeName, "ControlOverridesCollection_Identifier", id );
                UpdateCollection( CalculationOptionsFieldDefinitionNames.ShutdownCollection_AttributeName, "ShutdownCollection_Identifier", id );
            }
            finally
            {
                BeginEdit();
            }
        }

        /// <summary>
        /// Returns the rows to show, in order, for the current simulation mode. The mode row and
        /// the calculation-type row always come first; the rest depend on the mode. Historical and
        /// EndtoEnd add base date, start time and duration. HistoricalAutotuning adds the
        /// auto-compute interval and duration. HistoricalTrainingLive adds the interval, base date,
        /// start time and duration. Live adds only duration. Any other mode value throws.
        /// </summary>
        public IList FilteredFieldDefinitions()
        {
            IList fieldDefinitions = new ArrayList();
            IBindingFieldDefinition simulationMode = BindingFieldDefinitionNamed( CalculationOptionsFieldDefinitionNames.SCADASimulationMode_AttributeName );
            fieldDefinitions.Add( simulationMode );
            fieldDefinitions.Add( FieldDefinitionNamed( CalculationOptionsFieldDefinitionNames.SCADACalculationType_AttributeName ) );

            // The mode row's boxed value is cast to SCADASimulationModeType, so it must hold that
            // enum or its underlying value.
            switch ( (SCADASimulationModeType)simulationMode.Value )
            {
                case SCADASimulationModeType.Historical:
                    fieldDefinitions.Add(FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.EpaNetEngine_BaseDate_AttributeName));
                    fieldDefinitions.Add(FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.EpaNetEngine_AnalysisStartTime_AttributeName));
                    // goto case jumps to the Live branch, which appends the duration row and
                    // returns the list, so every mode that does not throw ends with duration.
                    goto case SCADASimulationModeType.Live;
                case SCADASimulationModeType.EndtoEnd:
                    fieldDefinitions.Add(FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.EpaNetEngine_BaseDate_AttributeName));
                    fieldDefinitions.Add(FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.EpaNetEngine_AnalysisStartTime_AttributeName));
                    goto case SCADASimulationModeType.Live;

                // Both modes share this branch; the inner test adds the date and time rows only
                // for HistoricalTrainingLive. For HistoricalAutotuning the result is mode,
                // calculation type, interval, duration.
                case SCADASimulationModeType.HistoricalAutotuning:
                case SCADASimulationModeType.HistoricalTrainingLive:
                    fieldDefinitions.Add(FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.LiveAutoType_AutoComputeInterval_AttributeName));
                    if ((SCADASimulationModeType)simulationMode.Value == SCADASimulationModeType.HistoricalTrainingLive)
                    {
                        fieldDefinitions.Add(FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.EpaNetEngine_BaseDate_AttributeName));
                        fieldDefinitions.Add(FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.EpaNetEngine_AnalysisStartTime_AttributeName));
                    }
                    goto case SCADASimulationModeType.Live;

                case SCADASimulationModeType.Live:
                    fieldDefinitions.Add(FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.EpsType_Duration_AttributeName)); // Needed for Full Live mode as well, to set the initial EPS length
                    return fieldDefinitions;
                default:
                    // Reached for any enum value not listed above, including values outside the
                    // declared members.
                    throw (new Exception("Unexpected SCADASimulationModeType in SCADAConnectSimulatorOptionsPropertyGridEditorModel::FilteredFieldDefinitions()"));
            }
        }

        /// <summary>
        /// Prepares a quick-add for fire demands. It takes the table model held as the value of the
        /// fire-demand collection row and stores a single-pick command built from that table, this
        /// model and the drawing helper in QuickAddCommand. It then returns the table. The casts
        /// throw InvalidCastException if the row or its value has another type. A second call
        /// before ExecuteQuickAddCommand replaces the stored command.
        /// </summary>
        public ITableEditorModel OnQuickAddFireClick( QuickAddSelectionStatus quickAddSelectionStatus )
        {
            IBindingFieldDefinition fieldDefinition = (IBindingFieldDefinition)FieldDefinitionNamed( CalculationOptionsFieldDefinitionNames.QuickAddFireDemandCollection_AttributeName );
            QuickAddFireDemandCollectionTableModel quickAddFireDemandsTableModel = (QuickAddFireDemandCollectionTableModel)fieldDefinition.Value;
            QuickAddCommand = quickAddFireDemandsTableModel.NewSinglePickCommandItem( this, SelectFromDrawingAssistanceFormHelper, quickAddSelectionStatus );
            return quickAddFireDemandsTableModel;
        }

        /// <summary>
        /// Prepares a quick-add for shutdowns in the same way as OnQuickAddFireClick. The table
        /// model comes from the shutdown collection row, and the local name is kept as written.
        /// </summary>
        public ITableEditorModel OnQuickAddShutdownClick( QuickAddSelectionStatus quickAddSelectionStatus )
        {
            IBindingFieldDefinition fieldDefinition = (IBindingFieldDefinition)FieldDefinitionNamed( CalculationOptionsFieldDefinitionNames.ShutdownCollection_AttributeName );
            ShutdownCollectionTableModel quickAddFireDemandsTableModel = (ShutdownCollectionTableModel)fieldDefinition.Value;
            QuickAddCommand = quickAddFireDemandsTableModel.NewSinglePickCommandItem( this, SelectFromDrawingAssistanceFormHelper, quickAddSelectionStatus );
            return quickAddFireDemandsTableModel;
        }

        /// <summary>
        /// Prepares a quick-add for power outages. Unlike the other quick-adds, the single-pick
        /// command also receives the application's owner window.
        /// </summary>
        public ITableEditorModel OnQuickAddOutageClick( QuickAddSelectionStatus quickAddSelectionStatus )
        {
            IBindingFieldDefinition fieldDefinition = (IBindingFieldDefinition)FieldDefinitionNamed( CalculationOptionsFieldDefinitionNames.PowerOutageCollection_AttributeName );
            PowerOutageCollectionTableModel powerOutageTableModel = (PowerOutageCollectionTableModel)fieldDefinition.Value;
            QuickAddCommand = powerOutageTableModel.NewSinglePickCommandItem( this, SelectFromDrawingAssistanceFormHelper, quickAddSelectionStatus, this.Project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow );
            return powerOutageTableModel;
        }

        /// <summary>
        /// Prepares a quick-add for pipe breaks from the pipe-break collection row's table model,
        /// in the same way as the other quick-add handlers.
        /// </summary>
        public ITableEditorModel OnQuickAddPipeBreakClick( QuickAddSelectionStatus quickAddSelectionStatus )
        {
            IBindingFieldDefinition fieldDefinition = (IBindingFieldDefinition)FieldDefinitionNamed( CalculationOptionsFieldDefinitionNames.PipeBreakCollection_AttributeName );
            PipeBreakCollectionTableModel quickAddPipeBreakTableModel = (PipeBreakCollectionTableModel)fieldDefinition.Value;
            QuickAddCommand = quickAddPipeBreakTableModel.NewSinglePickCommandItem( this, SelectFromDrawingAssistanceFormHelper, quickAddSelectionStatus );
            return quickAddPipeBreakTableModel;
        }

        /// <summary>
        /// Runs the command stored by the last OnQuickAdd call at most once. With nothing stored it
        /// does nothing.
        /// </summary>
        public void ExecuteQuickAddCommand()
        {
            try
            {
                if (QuickAddCommand != null)
                    QuickAddCommand.Execute();
            }
            finally
            {
                // The command is cleared in finally, so a command that throws is not run again by
                // a later call.
                QuickAddCommand = null;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Drawing-selection helper given to the constructor. It is passed to the quick-add
        /// commands and to the fire-demand, pipe-break, shutdown and power-outage collection args.
        /// </summary>
        public ISelectFromDrawingAssistanceFormHelper SelectFromDrawingAssistanceFormHelper
        {
            get; private set;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Starts the model with an empty HmIDCollection.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }

        /// <summary>
        /// Builds every grid row from the manager's calculation-option fields, in a fixed order.
        /// Choice rows come from enumerated fields, date and time rows from date-time fields, and
        /// unitized rows use the numeric formatter named by the field type. Collection rows get a
        /// paired count row and an extra edit command; the power-outage collection gets no count
        /// row here. The method adds nothing when the manager or the owner-form delegate is
        /// missing, so it must run again once both are set.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (Manager == null)
                return;

            // The owner-form delegate is required because the power-outage collection args below
            // are built with it.
            if ((m_ownerFormDelegate == null))
                return;

            IField field = null;
            // SCADACalculationType - Choice
            field = CalculationOptionsField(CalculationOptionsFieldDefinitionNames.SCADACalculationType_AttributeName);
            // The field is passed with an as-cast, so a field that is not an IEnumeratedField
            // reaches the factory as null.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));

            // SCADASimulationMode - Choice
            field = CalculationOptionsField(CalculationOptionsFieldDefinitionNames.SCADASimulationMode_AttributeName);
            // FieldDefinitions[Count - 1] refers to the row just added, so the next two lines must
            // stay directly after this Add. This first simulation-mode row is the one wired to the
            // commit handler and placed in the "calcOptionsGeneral" category.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += SCADAConnectSimulatorOptionsPropertyGridEditorModel_ValueSet;
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetCategory( TextManager.Current["calcOptionsGeneral"] );

            // SCADANormalDemandAdjustmentsType - Choice
            field = CalculationOptionsField(CalculationOptionsFieldDefinitionNames.SCADANormalDemandAdjustmentsType_AttributeName);
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));

            // SCADAUnitDemandAdjustmentsType - Choice
            field = CalculationOptionsField(CalculationOptionsFieldDefinitionNames.SCADAUnitDemandAdjustmentsType_AttributeName);
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));

            // The extra command on the normal-demand adjustments row opens the adjustments form on
            // tab 0 with the demand calculator.
            AdjustmentsCollectionFieldDefinition demandAdjustmentsFieldDefinition = NewNormalDemandAjustmentsFieldDefinition();
            demandAdjustmentsFieldDefinition.ExtraEditCommands.Add(new CommandItem("OpenScadaAdjustmentsForm", new SimpleCommand(new CommandDelegate(OpenScadaAdjustmentsFormDemand))));
            FieldDefinitions.Add(demandAdjustmentsFieldDefinition);

            // SCADANormalDemandAdjustmentsCollectionCount - Integer
            FieldDefinitions.Add(NewDemandAdjustmentsCollectionCountFieldDefinition());

            // The extra command on the unit-demand adjustments row opens the adjustments form on
            // tab 1, also with the demand calculator.
            AdjustmentsCollectionFieldDefinition unitDemandAdjustmentsFieldDefinition = NewUnitDemandAdjustmentsFieldDefinition();
            unitDemandAdjustmentsFieldDefinition.ExtraEditCommands.Add(new CommandItem("OpenAdjustmentsForm", new SimpleCommand(new CommandDelegate(OpenAdjustmentsFormUnitDemand))));
            FieldDefinitions.Add(unitDemandAdjustmentsFieldDefinition);

            // SCADAUnitDemandAdjustmentsCollectionCount - Integer
            FieldDefinitions.Add(NewUnitDemandAdjustmentsCollectionCountFieldDefinition());

            // EpaNetEngine_BaseDate - Date
            field = CalculationOptionsField(CalculationOptionsFieldDefinitionNames.EpaNetEngine_BaseDate_AttributeName);
            // The date row uses the field's default value and shows dates with the current
            // culture's short date pattern.
            FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, field, field.Name, ((field as IEditField).DefaultValue)));
            (FieldDefinitions[FieldDefinitions.Count - 1] as DomainDateTimeFieldDefinition).Format = DateTimeFormat.Date;
            (FieldDefinitions[FieldDefinitions.Count - 1] as DomainDateTimeFieldDefinition).CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

            // EpaNetEngine_AnalysisStartTime - Time
            field = CalculationOptionsField(CalculationOptionsFieldDefinitionNames.EpaNetEngine_AnalysisStartTime_AttributeName);
            // The start-time row shows times with the current culture's short time pattern.
            FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, field, field.Name, ((field as IEditField).DefaultValue)));
            (FieldDefinitions[FieldDefinitions.Count - 1] as DomainDateTimeFieldDefinition).Format = DateTimeFormat.Time;
            (FieldDefinitions[FieldDefinitions.Count - 1] as DomainDateTimeFieldDefinition).CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

            // EpsType_Duration - Time
            field = CalculationOptionsField(CalculationOptionsFieldDefinitionNames.EpsType_Duration_AttributeName);
            // Duration is a unitized row. Its formatter is looked up in NumericPresentationManager
            // by the field type's NumericFormatterName, so the field must also be an IDomainField.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue, NumericPresentationManager[ ( field as IDomainField ).FieldType.NumericFormatterName ] ));

            // A second row is built from the simulation-mode field; this one gets no ValueSet
            // handler and no category here.
            field = (CalculationOptionsField(CalculationOptionsFieldDefinitionNames.SCADASimulationMode_AttributeName) as IEditField);
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));

            field = CalculationOptionsField(CalculationOptionsFieldDefinitionNames.ControlOverridesType_AttributeName);
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));

            field = (CalculationOptionsField(CalculationOptionsFieldDefinitionNames.ControlOverridesCollection_AttributeName) as IEditField);
            // The collection row creates a ControlOverridesCollectionTableModel as its value. The
            // application model must be a GraphicalApplicationModel here; otherwise the as-cast
            // gives null and reading FeatureManager throws.
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(ControlOverridesCollectionTableModel), this, NumericPresentationManager,
                                                                      field, // IEditField
                                                                      field.Name,
                                                                      new ControlOverridesCollectionArgs(Project.ProjectManager.ApplicationModel, (Project.ProjectManager.ApplicationModel as GraphicalApplicationModel).FeatureManager, this)));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add( NewControlOverridesCollectionFormCommandItem() );

            IField controlOverridesCollectionCountField = CalculationOptionsField( CalculationOptionsFieldDefinitionNames.ControlOverridesCollectionCount_AttributeName );
            // The count row starts with a default of 0. The edit command's close handler compares
            // row counts from 0 to decide whether to switch on the override type.
            FieldDefinitions.Add( new DomainFieldDefinition( this, controlOverridesCollectionCountField, controlOverridesCollectionCountField.Name, 0 ) );

            field = CalculationOptionsField(CalculationOptionsFieldDefinitionNames.QuickFireDemandType_AttributeName);
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));

            field = (CalculationOptionsField(CalculationOptionsFieldDefinitionNames.QuickAddFireDemandCollection_AttributeName) as IEditField);
            // The fire-demand collection row uses QuickAddFireDemandCollectionTableModel, which
            // OnQuickAddFireClick later casts the row value to.
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(QuickAddFireDemandCollectionTableModel), this, NumericPresentationManager,
                                                                      field, // IEditField
                                                                      field.Name,
                                                                      new QuickAddFireDemandCollectionArgs(Project.ProjectManager.ApplicationModel, (Project.ProjectManager.ApplicationModel as GraphicalApplicationModel).FeatureManager, this, SelectFromDrawingAssistanceFormHelper)));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add( NewQuickAddFireDemandCollectionFormCommandItem() );

            IField quickAddFireDemandCollectionCountField = CalculationOptionsField( CalculationOptionsFieldDefinitionNames.QuickAddFireDemandCollectionCount_AttributeName );
            FieldDefinitions.Add( new DomainFieldDefinition( this, quickAddFireDemandCollectionCountField, quickAddFireDemandCollectionCountField.Name, 0 ) );

            field = CalculationOptionsField(CalculationOptionsFieldDefinitionNames.PipeBreakType_AttributeName);
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));

            field = (CalculationOptionsField(CalculationOptionsFieldDefinitionNames.PipeBreakCollection_AttributeName) as IEditField);
            // The pipe-break row's value type must stay PipeBreakCollectionTableModel for the cast
            // in OnQuickAddPipeBreakClick.
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(PipeBreakCollectionTableModel), this, NumericPresentationManager,
                                                                      field, // IEditField
                                                                      field.Name,
                                                                      new QuickAddPipeBreakCollectionArgs(Project.ProjectManager.ApplicationModel, (Project.ProjectManager.ApplicationModel as GraphicalApplicationModel).FeatureManager, this, SelectFromDrawingAssistanceFormHelper)));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add( NewQuickAddPipeBreakCollectionFormCommandItem() );

            IField pipeBreakCollectionCountField = CalculationOptionsField( CalculationOptionsFieldDefinitionNames.PipeBreakCollectionCount_AttributeName );
            FieldDefinitions.Add( new DomainFieldDefinition( this, pipeBreakCollectionCountField, pipeBreakCollectionCountField.Name, 0 ) );

            field = CalculationOptionsField(CalculationOptionsFieldDefinitionNames.ShutdownType_AttributeName);
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));

            field = (CalculationOptionsField(CalculationOptionsFieldDefinitionNames.ShutdownCollection_AttributeName) as IEditField);
            // The shutdown row's value type must stay ShutdownCollectionTableModel for the cast in
            // OnQuickAddShutdownClick.
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(ShutdownCollectionTableModel), this, NumericPresentationManager,
                                                                      field, // IEditField
                                                                      field.Name,
                                                                      new QuickAddShutdownCollectionArgs(Project.ProjectManager.ApplicationModel, (Project.ProjectManager.ApplicationModel as GraphicalApplicationModel).FeatureManager, this, SelectFromDrawingAssistanceFormHelper)));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add( NewQuickAddShutdownCollectionFormCommandItem() );

            IField shutdownCollectionCountField = CalculationOptionsField( CalculationOptionsFieldDefinitionNames.ShutdownCollectionCount_AttributeName );
            FieldDefinitions.Add( new DomainFieldDefinition( this, shutdownCollectionCountField, shutdownCollectionCountField.Name, 0 ) );

            field = CalculationOptionsField(CalculationOptionsFieldDefinitionNames.PowerOutageType_AttributeName);
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));

            field = (CalculationOptionsField(CalculationOptionsFieldDefinitionNames.PowerOutageCollection_AttributeName) as IEditField);
            // The power-outage args are the only ones given m_ownerFormDelegate. The row value
            // must stay a PowerOutageCollectionTableModel for OnQuickAddOutageClick.
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(PowerOutageCollectionTableModel), this, NumericPresentationManager,
                                                                      field, // IEditField
                                                                      field.Name,
                                                                      new QuickAddPowerOutageCollectionArgs(Project.ProjectManager.ApplicationModel, m_ownerFormDelegate, (Project.ProjectManager.ApplicationModel as GraphicalApplicationModel).FeatureManager, this, SelectFromDrawingAssistanceFormHelper)));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add( NewQuickAddPowerOutageCollectionFormCommandItem() );

            // SCADACalculationType - Choice
            field = (CalculationOptionsField(CalculationOptionsFieldDefinitionNames.SCADACalculationType_AttributeName) as IEditField);
            // A second row is built from the calculation-type field, after the one added first.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));


            // LiveAutotuneSyncInterval - TimeSpan
            field = CalculationOptionsField(CalculationOptionsFieldDefinitionNames.LiveAutoType_AutoComputeInterval_AttributeName);
            // The auto-compute interval row is built like duration, with a unitized formatter
            // taken from the field type. FilteredFieldDefinitions shows it for the two training
            // and autotuning modes.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
        }


        #region Helper Methods
        /// <summary>
        /// Fills in missing row identifiers in one collection field of the given element. It reads
        /// the element's collection list manager and walks every row of the named identifier
        /// column, giving each null or empty value a new GUID string. The manager is written back
        /// only if it has at least one row. For example, three rows with identifiers "a", "" and
        /// null end with "a" and two new GUIDs. An empty collection is left untouched.
        /// </summary>
        private void UpdateCollection(string collectionFieldName, string fieldName, int elementID)
        {
            IField collectionField = CalculationOptionsField(collectionFieldName);
            ICollectionFieldListManager collectionListManager = (ICollectionFieldListManager)collectionField.GetValue(elementID);
            IEditField field = collectionListManager.Field(fieldName) as IEditField;

            for (int index = 0; index < collectionListManager.Count; ++index)
            {
                // The identifier column is read as a string, so a non-string value throws
                // InvalidCastException here.
                string value = (string)field.GetValue(index);

                if (String.IsNullOrEmpty(value))
                {
                    field.SetValue(index, Guid.NewGuid().ToString());
                }
            }

            // An empty collection is not written back, so elements with no rows are left
            // unchanged.
            if (collectionListManager.Count > 0)
                (collectionField as IEditField).SetValue(elementID, collectionListManager);
        }

        /// <summary>
        /// Builds the edit command for control overrides. It opens the collection form for the
        /// current element and notes the row count first. When the form closes and the count has
        /// gone from 0 to more than 0, it sets the override type to 1 and commits. For example, 0
        /// rows before and 2 after switches the type on; 3 rows before leaves it as it is.
        /// </summary>
        private CommandItem NewControlOverridesCollectionFormCommandItem()
        {
            return new CommandItem("edit", new SimpleCommand(delegate()
            {
                IFeatureManager featureManager = ( Project.ProjectManager.ApplicationModel as GraphicalApplicationModel ).FeatureManager;
                CollectionDomainFieldDefinition fieldDef = (CollectionDomainFieldDefinition)FieldDefinitionNamed( CalculationOptionsFieldDefinitionNames.ControlOverridesCollection_AttributeName );
                // The same collection row is passed twice, once as the row being edited and once
                // as a later argument, and the element is ElementId at the time the command runs.
                ControlOverridesCollectionFormModel formModel = new ControlOverridesCollectionFormModel("ControlOverridesCollectionFormModel",
                    this,
                    fieldDef,
                    string.Empty,
                    ElementId,
                    5,
                    fieldDef, featureManager);

                // The count is taken when the command runs, before the form is shown, so the close
                // handler compares the count before editing with the count after.
                int previousCount = ((ITableEditorModel)formModel.CollectionFieldDefinition.Value).Count;


                ControlOverridesCollectionForm controlOverridesCollectionForm = new ControlOverridesCollectionForm( formModel );
                controlOverridesCollectionForm.FormClosing += delegate(object sender, FormClosingEventArgs e)
                {
                    int currentCount = ((ITableEditorModel)formModel.CollectionFieldDefinition.Value).Count;
                    if ( previousCount == 0 && currentCount > 0 )
                    {
                        IDomainFieldDefinition controlOverridesTypeFieldDefinition = FieldDefinitionNamed( CalculationOptionsFieldDefinitionNames.ControlOverridesType_AttributeName ) as IDomainFieldDefinition;

                        // The type is changed only on the first move from an empty collection to a
                        // non-empty one; closing with rows already present leaves the user's
                        // choice alone.
                        controlOverridesTypeFieldDefinition.SetValue( ElementId, 1 );
                        Commit();
                    }
                    // This runs on every close, whether or not the type changed, so it matches the
                    // ShowFakeModalForm call below.
                    SCADAFormsLibrary.ReEnableParentForm(Project);
                };

                SCADAFormsLibrary.ShowFakeModalForm(controlOverridesCollectionForm,
                                                    Project, false);
            }));
        }

        /// <summary>
        /// Builds the edit command for fire demands. It opens the fire-demand collection form for
        /// the current element. On closing it only calls ReEnableParentForm; it does not commit or
        /// change any type row.
        /// </summary>
        private CommandItem NewQuickAddFireDemandCollectionFormCommandItem()
        {

            return new CommandItem("edit", new SimpleCommand(() =>
                {

                    IFeatureManager featureManager = (Project.ProjectManager.ApplicationModel as GraphicalApplicationModel).FeatureManager;
                    QuickAddFireDemandCollectionFormModel quickAddFireDemandCollectionFormModel =
                        new QuickAddFireDemandCollectionFormModel("QuickAddFireDemandCollectionFormModel",
                                                       this,
                                                       (CollectionDomainFieldDefinition)FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.QuickAddFireDemandCollection_AttributeName),
                                                       string.Empty,
                                                       ElementId,
                        5,
                                                       (CollectionDomainFieldDefinition)FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.QuickAddFireDemandCollection_AttributeName), featureManager);
                    QuickAddFireDemandCollectionForm quickAddFireDemandCollectionForm = new QuickAddFireDemandCollectionForm(quickAddFireDemandCollectionFormModel);
                    quickAddFireDemandCollectionForm.FormClosing += delegate(object sender, FormClosingEventArgs e)
                    {
                        SCADAFormsLibrary.ReEnableParentForm(Project);
                    };

                    SCADAFormsLibrary.ShowFakeModalForm(quickAddFireDemandCollectionForm,
                                                        Project, false);

                }));
        }

        /// <summary>
        /// Builds the edit command for shutdowns. It marks the simulator tree model as editing and
        /// asks the form registry to show a shutdown form built by the given factory. When that
        /// form closes, it clears the editing flag, commits the tree model, refreshes the Shutdowns
        /// node and calls ReEnableParentForm.
        /// </summary>
        private ICommandItem NewQuickAddShutdownCollectionFormCommandItem()
        {

            return new CommandItem("edit", new SimpleCommand(() =>
                {


                    IFeatureManager featureManager = (Project.ProjectManager.ApplicationModel as GraphicalApplicationModel).FeatureManager;
                    QuickAddShutdownCollectionFormModel quickAddShutdownCollectionFormModel =
                        new QuickAddShutdownCollectionFormModel("QuickAddShutdownCollectionFormModel",
                                                       this,
                                                       (CollectionDomainFieldDefinition)FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.ShutdownCollection_AttributeName),
                                                       string.Empty,
                                                       ElementId,
                        5,
                                                       (CollectionDomainFieldDefinition)FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.ShutdownCollection_AttributeName), featureManager);


                    // The delegate is called again at each use, so each step acts on whatever tree
                    // model it returns at that moment. It must not be null for this command.
                    SCADAConnectTreeModelDelegate().IsEditing = true;
                    SCADAFormsLibrary.ShowFakeModalFormRegistry(typeof(Syrofen.Water.Forms.Forms.SCADA.QuickAddShutdownCollectionForm), () =>
                                                                                                              {
                                                                                                                  // The form is created inside the factory passed to
                                                                                                                  // the registry, so the form and its close handler
                                                                                                                  // exist only if the registry calls the factory.
                                                                                                                  QuickAddShutdownCollectionForm quickAddShutdownCollectionForm = new QuickAddShutdownCollectionForm(quickAddShutdownCollectionFormModel);
                                                                                                                  quickAddShutdownCollectionForm.FormClosing += delegate(object sender, FormClosingEventArgs e)
                                                                                                                  {
                                                                                                                      // Editing is switched off before Commit, so the tree
                                                                                                                      // model is committed after it stops being marked as
                                                                                                                      // editing, and the node is refreshed after the
                                                                                                                      // commit.
                                                                                                                      SCADAConnectTreeModelDelegate().IsEditing = false;
                                                                                                                      SCADAConnectTreeModelDelegate().Commit();
                                                                                                                      SCADAConnectTreeModelDelegate().RefreshNode(SCADAConnectNodeType.Shutdowns, Syrofen.Framework.Adapting.TreeNodeChangedType.ValueChanged, true);
                                                                                                                      SCADAFormsLibrary.ReEnableParentForm(Project);
                                                                                                                  };

                                                                                                                  return quickAddShutdownCollectionForm;

                                                                                                              }
                                            , Project, false);

                }));
        }

        /// <summary>
        /// Builds the edit command for power outages. It follows the same steps as the shutdown
        /// command but uses the power-outage form and model, and on closing it refreshes the
        /// PowerOutages node.
        /// </summary>
        private ICommandItem NewQuickAddPowerOutageCollectionFormCommandItem()
        {

            return new CommandItem("edit", new SimpleCommand(() =>
                {


                    IFeatureManager featureManager = (Project.ProjectManager.ApplicationModel as GraphicalApplicationModel).FeatureManager;
                    QuickAddPowerOutageCollectionFormModel quickAddPowerOutageCollectionFormModel =
                        new QuickAddPowerOutageCollectionFormModel("QuickAddPowerOutageCollectionFormModel",
                                                       this,
                                                       (CollectionDomainFieldDefinition)FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.PowerOutageCollection_AttributeName),
                                                       string.Empty,
                                                       ElementId,
                        5,
                                                       (CollectionDomainFieldDefinition)FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.PowerOutageCollection_AttributeName), featureManager);


                    SCADAConnectTreeModelDelegate().IsEditing = true;
                    SCADAFormsLibrary.ShowFakeModalFormRegistry(typeof(Syrofen.Water.Forms.Forms.SCADA.QuickAddPowerOutageCollectionForm), () =>
                                                                                                              {
                                                                                                                  QuickAddPowerOutageCollectionForm quickAddPowerOutageCollectionForm = new QuickAddPowerOutageCollectionForm(quickAddPowerOutageCollectionFormModel);
                                                                                                                  quickAddPowerOutageCollectionForm.FormClosing += delegate(object sender, FormClosingEventArgs e)
                                                                                                                  {
                                                                                                                      SCADAConnectTreeModelDelegate().IsEditing = false;
                                                                                                                      SCADAConnectTreeModelDelegate().Commit();
                                                                                                                      SCADAConnectTreeModelDelegate().RefreshNode(SCADAConnectNodeType.PowerOutages, Syrofen.Framework.Adapting.TreeNodeChangedType.ValueChanged, true);
                                                                                                                      SCADAFormsLibrary.ReEnableParentForm(Project);
                                                                                                                  };

                                                                                                                  return quickAddPowerOutageCollectionForm;

                                                                                                              }
                                            , Project, false);

                }));
        }

        /// <summary>
        /// Builds the edit command for pipe breaks. It uses the same sequence as the shutdown
        /// command: mark the tree model as editing, show the form through the registry, and on
        /// closing clear the flag, commit, refresh the PipeBreaks node and call ReEnableParentForm.
        /// </summary>
        private CommandItem NewQuickAddPipeBreakCollectionFormCommandItem()
        {

            return new CommandItem("edit", new SimpleCommand(() =>
            {
                IFeatureManager featureManager = (Project.ProjectManager.ApplicationModel as GraphicalApplicationModel).FeatureManager;

                QuickAddPipeBreakCollectionFormModel quickAddPipeBreakCollectionFormModel =
                    new QuickAddPipeBreakCollectionFormModel("QuickAddPipeBreakCollectionFormModel",
                                                             this,
                                                             (CollectionDomainFieldDefinition)FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.PipeBreakCollection_AttributeName),
                                                             string.Empty,
                                                             ElementId,
                        5,
                                                             (CollectionDomainFieldDefinition)FieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.PipeBreakCollection_AttributeName), featureManager);


                SCADAConnectTreeModelDelegate().IsEditing = true;
                SCADAFormsLibrary.ShowFakeModalFormRegistry(typeof(Syrofen.Water.Forms.Forms.SCADA.QuickAddPipeBreakCollectionForm), () =>
                {
                    QuickAddPipeBreakCollectionForm quickAddPipeBreakCollectionForm = new QuickAddPipeBreakCollectionForm(quickAddPipeBreakCollectionFormModel);
                    quickAddPipeBreakCollectionForm.FormClosing += delegate(object sender, FormClosingEventArgs e)
                    {
                        SCADAConnectTreeModelDelegate().IsEditing = false;
                        SCADAConnectTreeModelDelegate().Commit();
                        SCADAConnectTreeModelDelegate().RefreshNode(SCADAConnectNodeType.PipeBreaks, Syrofen.Framework.Adapting.TreeNodeChangedType.ValueChanged, true);
                        SCADAFormsLibrary.ReEnableParentForm(Project);
                    };

                    return quickAddPipeBreakCollectionForm;

                }
                                        , Project, false);

            }));
        }

        /// <summary>
        /// Looks up a calculation-option field by name from the manager. Because of the as-cast, a
        /// manager that is not an ICalculationOptionsManager makes this throw
        /// NullReferenceException rather than InvalidCastException.
        /// </summary>
        private IField CalculationOptionsField(string fieldName)
        {
            return (Manager as ICalculationOptionsManager).CalculationOptionsField(fieldName);
        }

        /// <summary>
        /// Opens the adjustments form on tab 0 without the demand calculator.
        /// </summary>
        private void OpenAdjustmentsFormDemand()
        {
            OpenAdjustmentsForm(0, false);
        }

        /// <summary>
        /// Opens the adjustments form on tab 0 with the demand calculator. This is the extra edit
        /// command on the normal-demand adjustments row.
        /// </summary>
        private void OpenScadaAdjustmentsFormDemand()
        {
            OpenAdjustmentsForm(0, true);
        }

        /// <summary>
        /// Opens the adjustments form on tab 1 with the demand calculator. This is the extra edit
        /// command on the unit-demand adjustments row.
        /// </summary>
        private void OpenAdjustmentsFormUnitDemand()
        {
            OpenAdjustmentsForm(1, true);
        }

        /// <summary>
        /// Shows the adjustments dialog on the given tab, passing the shared demand calculator only
        /// when useDemandCalculator is true. After OK, if both adjustment counts were 0 before and
        /// their sum is now above 0, both type rows are set to 1 and committed, unless the normal
        /// type is already 1. The calculator is then reset. For example, counts 0/0 before and 2/0
        /// after with a normal type of 0 set both types to 1, commit and reset. Counts of 1/0
        /// before change nothing.
        /// </summary>
        private void OpenAdjustmentsForm(int tabIndex, bool useDemandCalculator)
        {
            IBindingFieldDefinition normalDemandCountField = BindingFieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.SCADANormalDemandAdjustmentsCollectionCount_AttributeName);
            IBindingFieldDefinition unitDemandCountField = BindingFieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.SCADAUnitDemandAdjustmentsCollectionCount_AttributeName);

            // used to check whether we go from zero to non-zero when changing the count
            int originalNormalCount = (int)normalDemandCountField.Value;
            // Both counts are read before the dialog opens; the rows are read again after OK to
            // get the new counts.
            int originalUnitCount = (int)unitDemandCountField.Value;

            AdjustmentsEditorFormModel model = new AdjustmentsEditorFormModel(Project.ProjectManager.ApplicationModel,
                                                                              true, 
                                                                              false, // not applicable
                                                                              this, 
                                                                              tabIndex,
                                                                              true,
                                                                              useDemandCalculator ? DemandCalculatorElement : null);

            AdjustmentsEditorForm form = new AdjustmentsEditorForm(model);

            // Results other than OK skip the whole follow-up, so no type row is changed and the
            // calculator is not reset.
            if (System.Windows.Forms.DialogResult.OK == FormLibrary.ShowDialog(form, Project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow, true))
            {
                if (0 == originalNormalCount && 0 == originalUnitCount)
                {
                    int newNormalCount = (int)normalDemandCountField.Value;
                    int newUnitCount = (int)unitDemandCountField.Value;

                    if ((newNormalCount + newUnitCount) > 0)
                    {
                        IBindingFieldDefinition normalDemandType = BindingFieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.SCADANormalDemandAdjustmentsType_AttributeName);
                        IBindingFieldDefinition unitDemandType = BindingFieldDefinitionNamed(CalculationOptionsFieldDefinitionNames.SCADAUnitDemandAdjustmentsType_AttributeName);

                        // Only the normal type is tested, but both types are written when it
                        // differs from 1. If it is already 1, the unit type is left as it is and
                        // no commit runs.
                        if (1 != (int)normalDemandType.Value)
                        {
                            normalDemandType.Value = 1;
                            unitDemandType.Value = 1;
                            Commit();
                        }

                        // The reset runs on every move from zero to non-zero counts, even when the
                        // types were already set and nothing was committed.
                        DemandCalculatorElement.Reset();
                    }
                }
            }
        }


        /// <summary>
        /// Builds the normal-demand adjustments collection row. Its value is a
        /// SCADADemandAdjustmentsCollectionTableEditorModel, its default comes from the field, and
        /// the project is passed along.
        /// </summary>
        private AdjustmentsCollectionFieldDefinition NewNormalDemandAjustmentsFieldDefinition()
        {
            IField field = ((ICalculationOptionsManager)Manager).CalculationOptionsField(CalculationOptionsFieldDefinitionNames.SCADANormalDemandAdjustmentsCollection_AttributeName);

            return new AdjustmentsCollectionFieldDefinition(field.Name, typeof(SCADADemandAdjustmentsCollectionTableEditorModel),
                                                               this,
                                                                NumericPresentationManager,
                                                                field,
                                                                field.Name,
                                                                ((field as IEditField).DefaultValue), Project);

        }

        /// <summary>
        /// Builds the unit-demand adjustments collection row in the same way, with a
        /// SCADAUnitDemandAdjustmentsCollectionTableEditorModel as its value.
        /// </summary>
        private AdjustmentsCollectionFieldDefinition NewUnitDemandAdjustmentsFieldDefinition()
        {
            IField field = ((ICalculationOptionsManager)Manager).CalculationOptionsField(CalculationOptionsFieldDefinitionNames.SCADAUnitDemandAdjustmentsCollection_AttributeName);

            return new AdjustmentsCollectionFieldDefinition(field.Name, typeof(SCADAUnitDemandAdjustmentsCollectionTableEditorModel),
                                                               this,
                                                                NumericPresentationManager,
                                                                field,
                                                                field.Name,
                                                                ((field as IEditField).DefaultValue), Project);
        }

        /// <summary>
        /// Builds the normal-demand count row with the generic factory. OpenAdjustmentsForm reads
        /// this row's value as an int.
        /// </summary>
        private IFieldDefinition NewDemandAdjustmentsCollectionCountFieldDefinition()
        {
            IField field = ((ICalculationOptionsManager)Manager).CalculationOptionsField(CalculationOptionsFieldDefinitionNames.SCADANormalDemandAdjustmentsCollectionCount_AttributeName);

            return FieldDefinition.NewFieldDefinition(field, this);
        }

        /// <summary>
        /// Builds the unit-demand count row with the generic factory. OpenAdjustmentsForm also
        /// reads this row's value as an int.
        /// </summary>
        private IFieldDefinition NewUnitDemandAdjustmentsCollectionCountFieldDefinition()
        {
            IField field = ((ICalculationOptionsManager)Manager).CalculationOptionsField(CalculationOptionsFieldDefinitionNames.SCADAUnitDemandAdjustmentsCollectionCount_AttributeName);

            return FieldDefinition.NewFieldDefinition(field, this);
        }
        #endregion
        #endregion

        #region Properties


        #region Enums
        /// <summary>
        /// The values count up from 0: Active is 0, Inactive is 1 and Mixed is 2.
        /// </summary>
        public enum DemandAdjustmentsActivationState
        {
            Active = 0,
            Inactive,
            Mixed
        }

        /// <summary>
        /// Active is 0 and Inactive is 1.
        /// </summary>
        public enum ControlOverridesActivationState
        {
            Active = 0,
            Inactive
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// While this is false, Dispose skips base disposal. It is true outside UpdateElementID.
        /// </summary>
        bool ShouldDispose
        {
            get; set;
        }

        /// <summary>
        /// Returns the simulator tree model. The shutdown, power-outage and pipe-break commands
        /// call it again at each step.
        /// </summary>
        GetSCADAConnectSimulatorTreeEditorModelDelegate SCADAConnectTreeModelDelegate { get; set; }

        /// <summary>
        /// Re-entry guard for the simulation-mode ValueSet handler. It is true only while that
        /// handler's Commit is running.
        /// </summary>
        bool IsCommitting { get; set; }

        /// <summary>
        /// Demand calculator created on first use from the manager's DomainDataSet. The same
        /// instance is returned after that, so the values set by UpdateDemandCalculatorElement
        /// reach the adjustments form.
        /// </summary>
        DemandCalculatorElement DemandCalculatorElement
        {
            get
            {
                if ( m_calculatorElement == null )
                    m_calculatorElement = new DemandCalculatorElement( base.Manager.DomainDataSet );

                return m_calculatorElement;
            }
        }

        /// <summary>
        /// Command stored by the last OnQuickAdd call. ExecuteQuickAddCommand runs it and sets this
        /// back to null.
        /// </summary>
        CommandItem QuickAddCommand { get; set; }
        #endregion

        #endregion

        #region Fields
        /// <summary>
        /// Backing field for DemandCalculatorElement; it stays null until that property is first
        /// read.
        /// </summary>
        private DemandCalculatorElement m_calculatorElement;
        /// <summary>
        /// Owner-form delegate from the constructor. InitializeFieldDefinitions needs it before it
        /// builds any rows, and it is passed to the power-outage collection args.
        /// </summary>
        private GetOwnerFormDelegate m_ownerFormDelegate;
        #endregion
    }
}
