using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewer.EditorModel.Collections.PondMaker
{
    /// <summary>
    /// Table editor model for the pond-sizing setup grid. Each row pairs a design storm scenario
    /// with a target source, and the target source decides which of the hydrograph, target scenario
    /// and target element columns can be edited. Row order comes from the hidden OrderIndex field,
    /// not from where rows sit in the collection.
    /// </summary>
    public class PondMakerScenarioSetupCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        /// <summary>
        /// The name of the target source field; the target-source dependant field definitions look
        /// the row's target source up by it.
        /// </summary>
        public const string TargetSource = "PondMakerWorksheetCollection_TargetSource";

        #region Properties

        /// <summary>
        /// Raised when the grid must redraw for a reason the model cannot report through a field
        /// edit, such as after a map pick or after the hydrograph manager has run.
        /// </summary>
        public event EventHandler RefreshGridRequest;
        #endregion   

        #region Constructors

        /// <summary>
        /// The project is stored before the definitions are built because both initializers do
        /// nothing when Project is null. Field definitions must be built before column definitions,
        /// since columns look up their definitions by name.
        /// </summary>
        public PondMakerScenarioSetupCollectionTableEditorModel(Syrofen.Domain.ICollectionFieldListManager aicflm,
                                                                string stringName,
                                                                NumericPresentationManager anpm,
                                                                IDomainProject project,
                                                                IParentFormUIModel parentFormUIModel,
                                                                IElementSelection elementSelection,
                                                                Framework.Adapting.CollectionEventArgs args)
            : base(aicflm, stringName, anpm, args)
        {
            m_DomainProject = project;
            m_ElementSelection = elementSelection;
            m_ParentFormUIModel = parentFormUIModel;
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }

        #endregion  // Constructors

        #region Fields
        /// <summary>
        /// Used as a set. Only the keys matter and every value is null. It holds target element ids
        /// picked on any row so they also show up in the target element list of other rows. Ids are
        /// never removed here, so deleted elements are filtered out when the list is read.
        /// </summary>
        IDictionary<int, object> m_TargetElementSelectionMRUMap = new Dictionary<int, object>();
        IElementSelection m_ElementSelection;
        IParentFormUIModel m_ParentFormUIModel;
        /// <summary>
        /// Re-entrancy guard for WorksheetValueChanged. Commit can raise ValueSet again, and while
        /// this flag is set those nested calls do nothing instead of committing again.
        /// </summary>
        bool m_Commiting = false;
        #endregion     // Fields

        #region Methods

        /// <summary>
        /// Get the selected design storm scenario id from the datagrid.
        /// </summary>
        /// <returns></returns>
        public int GetSelectedDesignScenarioId()
        {
            // Design scenario ID
            IField designScenarioIdAttribute = CollectionFieldListManager.Field("PondMakerWorksheetCollection_DesignScenarioID");
            object designScenarioFieldObj = designScenarioIdAttribute.GetValue(Position);
            // A row with no design scenario reads as 0.
            int designScenarioId = designScenarioFieldObj == null ? 0 : (int)designScenarioFieldObj;
            return designScenarioId;
        }

        /// <summary>
        /// Moves the selected row up by swapping its OrderIndex value with the row above, then
        /// committing. Because the grid is sorted ascending on OrderIndex, the two rows trade
        /// places. Returns false and changes nothing when there are fewer than two rows or the top
        /// row is selected.
        /// </summary>
        public bool ShiftSelectedRowUp()
        {
            if (this.CollectionFieldListManager.Count <= 1 || Position <= 0)
            {
                return false;
            }

            IEditField orderIndexField = (IEditField)CollectionFieldListManager.Field("PondMakerWorksheetCollection_OrderIndex");
            // Reads go by element id, while the writes below go by Position. Both must refer to
            // the same two rows for the swap to hold.
            int selectedRowIndex = (int)orderIndexField.GetValue(ElementId);
            int aboveRowIndex = (int)orderIndexField.GetValue(ElementIdAt(Position - 1));

            DomainFieldDefinition orderIndex = (DomainFieldDefinition)FieldDefinitionNamed("PondMakerWorksheetCollection_OrderIndex");
            // Example: the selected row at Position 2 has order 5 and the row above has order 3.
            // After the swap the selected row holds 3 and the other row holds 5.
            orderIndex.SetValueAt(Position, aboveRowIndex);
            orderIndex.SetValueAt(Position - 1, selectedRowIndex);

            // The swap is committed before the selection moves, so the re-sorted grid and the new
            // Position agree.
            Commit();

            // Keeps the same row selected after it moves.
            Position = Position - 1;

            return true;
        }

        /// <summary>
        /// Mirror of ShiftSelectedRowUp. Returns false when there are fewer than two rows or the
        /// last row is selected.
        /// </summary>
        public bool ShiftSelectedRowDown()
        {
            if (this.CollectionFieldListManager.Count <= 1 || Position >= this.CollectionFieldListManager.Count - 1)
            {
                return false;
            }

            IEditField orderIndexField = (IEditField)CollectionFieldListManager.Field("PondMakerWorksheetCollection_OrderIndex");
            int selectedRowIndex = (int)orderIndexField.GetValue(ElementId);
            int belowRowIndex = (int)orderIndexField.GetValue(ElementIdAt(Position + 1));

            DomainFieldDefinition orderIndex = (DomainFieldDefinition)FieldDefinitionNamed("PondMakerWorksheetCollection_OrderIndex");
            // Example: the selected row at Position 1 has order 3 and the row below has order 5.
            // After the swap the selected row holds 5 and the other row holds 3.
            orderIndex.SetValueAt(Position, belowRowIndex);
            orderIndex.SetValueAt(Position + 1, selectedRowIndex);

            Commit();

            // Keeps the same row selected after it moves.
            Position = Position + 1;

            return true;
        }

        /// <summary>
        /// A global edit sets one target source on every row. Each row then gets the per-row
        /// follow-up, using that row's own design scenario.
        /// </summary>
        public override void OnAfterGlobalEdit(IDomainFieldDefinition dfd)
        {
            // When the target source changes, we need to update the field
            // definitions that are affected.  In this case, we want to reset
            // the target scenario ID when the target source is set to storm
            // event, and then refresh the field definition for target scenario.
            if (dfd.Name == "PondMakerWorksheetCollection_TargetSource")
            {
                // A cleared target source skips the follow-up but still reaches the base call.
                if (((ChoiceDomainFieldDefinition)dfd).Value != null)
                {
                    PondMakerTargetSourceEnum newTargetSource = (PondMakerTargetSourceEnum)((ChoiceDomainFieldDefinition)dfd).Value;
                    DomainFieldDefinition designScenarioField = (DomainFieldDefinition)FieldDefinitionNamed("PondMakerWorksheetCollection_DesignScenarioID");
                    IDictionary scenarioValues = designScenarioField.GetValues();
                    for (int index = 0; index < Count; index++)
                    {
                        // The int cast requires every row to have a design scenario value. A null
                        // entry would throw here.
                        int elementId = ElementIdAt(index);
                        HandleTargetSourceChanged(elementId, newTargetSource, (int)scenarioValues[elementId]);
                    }
                }
            }
            base.OnAfterGlobalEdit(dfd);
        }


        /// <summary>
        /// Gets a system Boolean indicating whether this <see cref="T:Syrofen.Framework.Adapting.ICollectionEditorModel"/> supports editing object names.
        /// </summary>
        /// <value></value>
        /// <returns>A <b>System.Boolean</b> indicating whether this <see cref="T:Syrofen.Framework.Adapting.ICollectionEditorModel"/> supports editing object names.</returns>
        public override bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a system Boolean indicating whether this <see cref="T:Syrofen.Framework.Adapting.ICollectionEditorModel"/> supports reordering its columns.
        /// </summary>
        /// <value></value>
        /// <returns>A <b>System.Boolean</b> indicating whether this <see cref="T:Syrofen.Framework.Adapting.ICollectionEditorModel"/> supports reordering its columns.</returns>
        public override bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a system Boolean indicating whether this <see cref="T:Syrofen.Framework.Adapting.ICollectionEditorModel"/> supports resizing the width of its columns.
        /// </summary>
        /// <value></value>
        /// <returns>A <b>System.Boolean</b> indicating whether this <see cref="T:Syrofen.Framework.Adapting.ICollectionEditorModel"/> supports resizing the width of its columns.</returns>
        public override bool SupportsColumnWidthResizing
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a system Boolean indicating whether this <see cref="T:Syrofen.Framework.Adapting.ICollectionEditorModel"/> supports resizing the height of its rows.
        /// </summary>
        /// <value></value>
        /// <returns>A <b>System.Boolean</b> indicating whether this <see cref="T:Syrofen.Framework.Adapting.ICollectionEditorModel"/> supports resizing the height of its rows.</returns>
        public override bool SupportsRowHeightResizing
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a system Boolean indicating whether this <see cref="T:Syrofen.Framework.Adapting.ICollectionEditorModel"/> supports reordering its rows.
        /// </summary>
        /// <value></value>
        /// <returns>A <b>System.Boolean</b> indicating whether this <see cref="T:Syrofen.Framework.Adapting.ICollectionEditorModel"/> supports reordering its rows.</returns>
        public override bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a system Boolean indicating whether this <see cref="T:Syrofen.Framework.Adapting.ICollectionEditorModel"/> supports sorting one or more of its columns.
        /// </summary>
        /// <value></value>
        /// <returns>A <b>System.Boolean</b> indicating whether this <see cref="T:Syrofen.Framework.Adapting.ICollectionEditorModel"/> supports sorting one or more of its columns.</returns>
        public override bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a system Boolean indicating whether this <see cref="T:Syrofen.Framework.Adapting.IListManagerEditorModel"/> allows
        /// editing of its elements.
        /// </summary>
        /// <value></value>
        /// <returns>A <b>System.Boolean</b> indicating whether this <see cref="T:Syrofen.Framework.Adapting.IListManagerEditorModel"/> allows editing.</returns>
        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a system Boolean indicating whether a new object can be added via this <see cref="T:Syrofen.Framework.Adapting.IListManagerEditorModel"/>.
        /// </summary>
        /// <value></value>
        /// <returns>A <b>System.Boolean</b> indicating whether a new object can be added via this <see cref="T:Syrofen.Framework.Adapting.IListManagerEditorModel"/>.</returns>
        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a system boolean indicating whether a members can be removed from this <see cref="T:Syrofen.Framework.Adapting.IListManagerEditorModel"/>.
        /// </summary>
        /// <value></value>
        /// <returns>A <b>System.Boolean</b> indicating whether a members can be removed from this <see cref="T:Syrofen.Framework.Adapting.IListManagerEditorModel"/>.</returns>
        public override bool AllowRemove
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a system Boolean indicating whether a new object can be inserted into the collection of this <see cref="T:Syrofen.Framework.Adapting.IListManagerEditorModel"/>.
        /// </summary>
        /// <value></value>
        /// <returns>A <b>System.Boolean</b> indicating whether a new object can be inserted into the collection of this <see cref="T:Syrofen.Framework.Adapting.IListManagerEditorModel"/>.</returns>
        public override bool AllowInsert
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Each block adds a definition and then sets it up through FieldDefinitions[Count - 1].
        /// That setup must come straight after its own Add, or it lands on the wrong definition.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (Project != null)
            {
                IModelingElementManager designStormManager = Project.ScenarioManager;

                // Design storm scenario (of the stormless target scenario)
                IField designStormScenarioAttribute = this.CollectionFieldListManager.Field("PondMakerWorksheetCollection_DesignScenarioID");

                // Design storm scenario
                FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(designStormScenarioAttribute.Name, this, designStormScenarioAttribute, designStormManager, Project.Options.ElementIdentifierFormat));
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(WorksheetValueChanged);
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = AvailableDesignScenarios;
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

                // Target source
                IEnumeratedField targetSourceField = (IEnumeratedField)CollectionFieldListManager.Field("PondMakerWorksheetCollection_TargetSource");
                FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(targetSourceField.Name, this, targetSourceField));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(WorksheetValueChanged);

                // Stays null when the product has no hydrographs. In that case neither the
                // definition nor the column is created.
                IField hydrographField = null;
                IField scenarioTypeField, scenarioTypeFieldRef;
                ChoiceDomainFieldDefinition scenarioTypeTargetFieldDef;

                // Hydrograph - only include when the product supports hydrographs
                if (SupportsHydrographs)
                {
                    IModelingElementManager hydrographManager = DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);
                    hydrographField = CollectionFieldListManager.Field("HydrographType_HydrographID");
                    // Editable only when the target source is Hydrograph. The choices set by the
                    // factory are replaced by AvailableHydrographs below.
                    FieldDefinitions.Add(NewPondMakerTargetSourceDependantFieldDefinition(this, hydrographField, hydrographManager, Project.Options.ElementIdentifierFormat, PondMakerTargetSourceEnum.Hydrograph));
                    ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleHydrographReadOnly;
                    ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(WorksheetValueChanged);
                    ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = AvailableHydrographs;
                    ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
                    ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["PondMakerChooseTargetElemenet"], new SimpleCommand(new CommandDelegate(OpenHydrographManager))));
                }

                // Target scenario
                scenarioTypeField = CollectionFieldListManager.Field("ScenarioType_TargetScenario");
                // Valid for the stormless scenario and storm event sources. The factory's
                // manager-based choices are replaced by AvailableTargetScenarios below.
                FieldDefinitions.Add(
                    NewPondMakerTargetSourceDependantFieldDefinition(this, scenarioTypeField, designStormManager, Project.Options.ElementIdentifierFormat,
                    PondMakerTargetSourceEnum.StormlessScenario, PondMakerTargetSourceEnum.StormEvent));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleTargetScenarioReadOnly;
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(WorksheetValueChanged);
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = AvailableTargetScenarios;
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

                // Target element
                IField targetNodeField = CollectionFieldListManager.Field("ScenarioType_TargetScenarioNode");
                // This overload takes no manager, so the choices for this column come only from
                // AvailableTargetElements.
                scenarioTypeFieldRef = new ReferenceField((IEditField)targetNodeField);
                scenarioTypeTargetFieldDef = (ChoiceDomainFieldDefinition)NewPondMakerTargetSourceDependantFieldDefinition(this, scenarioTypeFieldRef, Project.Options.ElementIdentifierFormat,
                    PondMakerTargetSourceEnum.StormlessScenario, PondMakerTargetSourceEnum.StormEvent);
                scenarioTypeTargetFieldDef.ChoicesDelegate = AvailableTargetElements;
                // HandleTargetNodeReadOnly toggles ExtraEditCommands[0], so this map-pick command
                // must stay first.
                scenarioTypeTargetFieldDef.ExtraEditCommands.Add(new CommandItem(TextManager.Current["PondMakerChooseTargetElemenet"], new SimpleCommand(new CommandDelegate(ChooseElement))));
                scenarioTypeTargetFieldDef.ReadOnlyDelegate = HandleTargetNodeReadOnly;
                scenarioTypeTargetFieldDef.ValueSet += new EventHandler(WorksheetValueChanged);
                // Added only after it is fully configured. Unlike the other blocks, this one does
                // not use the Count - 1 lookup.
                FieldDefinitions.Add(scenarioTypeTargetFieldDef);

                // Design event
                IField returnPeriodField = new StormEventScenarioReturnPeriodField(DomainDataSet);
                // Read-only display of the return event, tied to the design scenario field.
                FieldDefinitions.Add(new PondMakerReturnEventFieldDefinition(this, returnPeriodField, "DesignScenarioReturnEvent", "", designStormScenarioAttribute, true));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

                // Scenario event
                FieldDefinitions.Add(new PondMakerReturnEventFieldDefinition(this, returnPeriodField, "TargetScenarioReturnEvent", "", scenarioTypeField, false));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

                // The variable is reused here for the order index field. The target scenario field
                // was already captured by the definition above.
                scenarioTypeField = CollectionFieldListManager.Field("PondMakerWorksheetCollection_OrderIndex");
                FieldDefinitions.Add(global::Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(scenarioTypeField, this));
            }
        }

        protected override void InitializeColumnDefinitions()
        {
            if (Project != null)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_DesignScenarioID"), 34));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DesignScenarioReturnEvent"), 9));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_TargetSource"), 16));
                if (SupportsHydrographs)
                {
                    ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HydrographType_HydrographID"), 17));
                }
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ScenarioType_TargetScenario"), 30));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TargetScenarioReturnEvent"), 9));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ScenarioType_TargetScenarioNode"), 18));
                // The order column is never added to ColumnDefinitions. It serves only as the
                // ascending sort key that ShiftSelectedRowUp and ShiftSelectedRowDown depend on.
                ColumnDefinition orderColumn = new ColumnDefinition(FieldDefinitionNamed("PondMakerWorksheetCollection_OrderIndex"), 0);

                Framework.Adapting.TableEditorSortContext sortContext = new Framework.Adapting.TableEditorSortContext(orderColumn, SortOrder.Ascending);
                SortContext = new Framework.Adapting.TableEditorSortContext[]{ sortContext };
                // Applies the OrderIndex sort right away, so rows first appear in their stored
                // order.
                ApplySortFilter();
            }
        }

        /// <summary>
        /// Handles the choose element command from the field definition control
        /// </summary>
        protected void ChooseElement()
        {
            // Get the target source, which will determine the valid element types
            // to select from.
            DomainFieldDefinition targetSourceFieldDef = (DomainFieldDefinition)FieldDefinitionNamed("PondMakerWorksheetCollection_TargetSource");
            // The cast assumes the current row has a target source. A null value would throw here.
            PondMakerTargetSourceEnum targetSource = (PondMakerTargetSourceEnum)targetSourceFieldDef.Value;

            // Get the valid element types
            HmIDCollection validElementTypes = GetValidTargetElementTypes(targetSource);

            // Invoke the selection service
            m_ElementSelection.SelectElementId(validElementTypes, HandleTargetElementSelected, HandleElementSelectionValidate, TextManager.Current["sw.PondMakerSelectTargetElementTitle"], TextManager.Current["sw.PondMakerSelectTargetElementPrompt"]);
        }

        /// <summary>
        /// Handles the selection change from the CanvasTool selection service
        /// </summary>
        /// <param name="sender">Invoker</param>
        /// <param name="e">Selection result holding the id of the selected item</param>
        private void HandleTargetElementSelected(object sender, SelectionEndedEventArgs e)
        {
            // Unsubscribed first so one pick is handled only once, even when it is cancelled.
            ISinglePick pick = (ISinglePick)sender;
            pick.SelectionEnded -= HandleTargetElementSelected;

            // If they didn't cancel, we need to update the target element
            if (!e.Cancelled)
            {
                DomainFieldDefinition targetScenarioIdFieldDef = (DomainFieldDefinition)FieldDefinitionNamed("ScenarioType_TargetScenarioNode");
                // Writes to the row selected at the time the pick ends, which need not be the row
                // where the pick started.
                targetScenarioIdFieldDef.SetValueAt(Position, e.Id);
                Commit();

                // The value was set outside the grid's own editing, so the grid is asked to
                // redraw.
                OnRequestGridRefresh();
            }
        }

        /// <summary>
        /// Handles the selection validation from the CanvasTool selection service
        /// </summary>
        /// <param name="elementId">Id of the object to validate</param>
        /// <returns></returns>
        private bool HandleElementSelectionValidate(int elementId)
        {
            // Get the target source, which will determine the valid element types
            // to select from.
            DomainFieldDefinition targetSourceFieldDef = (DomainFieldDefinition)FieldDefinitionNamed("PondMakerWorksheetCollection_TargetSource");
            PondMakerTargetSourceEnum targetSource = (PondMakerTargetSourceEnum)targetSourceFieldDef.Value;

            // Validate
            bool isValid = IsTargetElementValid(elementId, targetSource);
            // A rejected element gets a warning and the pick stays open for another choice.
            if (!isValid)
            {
                Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(
                    TextManager.Current["MustChooseAModifiedRationalCatchment"],
                    TextManager.Current["PondMakerCaption"]);
            }
            return isValid;
        }

        private void OpenHydrographManager()
        {
            // Followed by a refresh so the hydrograph choices reflect any changes made in the
            // manager.
            m_ParentFormUIModel.ExecuteCommand(CommandType.Hydrograph);
            OnRequestGridRefresh();
        }

        private HmIDCollection GetValidTargetElementTypes(PondMakerTargetSourceEnum targetSource)
        {
            HmIDCollection elementTypes = new HmIDCollection();
            elementTypes.Add((int)DomainElementType.CatchmentElementManager);
            // A storm event target may only be a catchment. IsTargetElementValid narrows this
            // further to modified rational catchments.
            if (targetSource == PondMakerTargetSourceEnum.StormEvent)
            {
                return elementTypes;
            }
            // Add all link types except pond outfalls (they don't work with new outflow hydrograph algorithm)
            DomainElementTypeCollection domainElementTypes = DomainDataSet.DomainDataSetType().DomainElementTypes();
            // Other sources also allow ponds and every link or conduit shaped type, except pond
            // outfalls.
            elementTypes.Add((int)DomainElementType.PondElementManager);
            for (int i = 0; i < domainElementTypes.Count; i++)
            {
                DomainElementShapeType shapeType = domainElementTypes[i].DomainElementShapeType();
                if (shapeType == DomainElementShapeType.Polyline || shapeType == DomainElementShapeType.SimplePolyline)
                {
                    if (domainElementTypes[i].Id != (int)DomainElementType.PondOutletStructureElementManager)
                    {
                        elementTypes.Add(domainElementTypes[i].Id);
                    }

                }
            }   
            return elementTypes;
        }

        /// <summary>
        /// Only storm event targets need a further check. Every other source accepts any element
        /// whose type passed the map filter.
        /// </summary>
        private bool IsTargetElementValid(int elementId, PondMakerTargetSourceEnum targetSource)
        {
            if (targetSource != PondMakerTargetSourceEnum.StormEvent)
            {
                return true;
            }
            return PondMakerCalculatorBase.IsModifiedRationalCatchment(DomainDataSet, elementId);
        }

        /// <summary>
        /// Builds the target element list for one row: the row's current element first, then
        /// elements recently picked on any row. Rows whose source does not use a target element get
        /// a single N/A entry with value -1.
        /// </summary>
        private IList AvailableTargetElements(Syrofen.Framework.Adapting.IFieldDefinition fieldDefinition, int position)
        {
            IList result = new ArrayList();
            IField scenarioTypeField = CollectionFieldListManager.Field("ScenarioType_TargetScenarioNode");
            IField targetSourceField = CollectionFieldListManager.Field("PondMakerWorksheetCollection_TargetSource");
            PondMakerTargetSourceEnum targetSource = (PondMakerTargetSourceEnum)targetSourceField.GetValue(position);
            if (targetSource == PondMakerTargetSourceEnum.StormlessScenario || targetSource == PondMakerTargetSourceEnum.StormEvent)
            {
                // If the current value isn't valid against the type, we have to include it
                // in the list and surface the error.  This usually happens when the type of
                // element is changed.
                // Get the current selection in the list
                object scenarioTypeValue = scenarioTypeField.GetValue(position);
                HmIDCollection availableElementIds = new HmIDCollection();
                int selectedElementId = 0;
                // An id whose element no longer exists is treated as no selection, so it is not
                // listed or remembered.
                if (scenarioTypeValue != null && DomainDataSet.Exists((int)scenarioTypeValue))
                {
                    selectedElementId = (int)scenarioTypeValue;
                    availableElementIds.Add(selectedElementId);
                    if (!m_TargetElementSelectionMRUMap.ContainsKey(selectedElementId))
                    {
                        m_TargetElementSelectionMRUMap[selectedElementId] = null;
                    }
                }

                // Skips the current id so it is not listed twice.
                AddOtherRecentTargetElementsToAvailableList(selectedElementId, availableElementIds);

                int pondId = (int)DomainElementType.PondElementManager;
                IModelingElementManager pondManager = DomainDataSet.DomainElementManager(pondId);
                ModelingElementManagerWrapper pondWrapper = new ModelingElementManagerWrapper(availableElementIds, pondManager, true, null, Project.Options.ElementIdentifierFormat);
                result = pondWrapper.AvailableChoices(fieldDefinition, position);

                // Reached when the row is empty or its element was deleted. The None entry carries
                // the stored value, or 0 when null, so the row still matches an entry in the list.
                if (selectedElementId <= 0)
                {
                    // They don't support < 0 node ids in wq calcs.  If it's not valid, set it to blank and we'll fix
                    // it when they go to press the "Perform Analysis" button.
                    result.Insert(0, new DictionaryEntryEx(TextManager.Current["hfm.None"], (scenarioTypeValue == null ? 0 : scenarioTypeValue), DictionaryEntryExStringType.Key));
                }
            }
            else
            {
                // Not applicable
                result.Add(new DictionaryEntryEx("N/A", -1, DictionaryEntryExStringType.Key));
            }
            
            return result;
        }

        /// <summary>
        /// Adds every remembered id except the current one, keeping only ids whose element still
        /// exists.
        /// </summary>
        private void AddOtherRecentTargetElementsToAvailableList(int selectedElementId, HmIDCollection availableElementIds)
        {
            // We want to save the track of lots of element ids that were selected
            // so that they can be reselected on this column on other rows.
            foreach (KeyValuePair<int, object> availableIdMap in m_TargetElementSelectionMRUMap)
            {
                if (availableIdMap.Key != selectedElementId && DomainDataSet.Exists(availableIdMap.Key))
                {
                    availableElementIds.Add(availableIdMap.Key);
                }
            }
        }

        /// <summary>
        /// Offers every scenario not already used as a design scenario on another row. The row's
        /// own current id stays available. Example: rows hold 4 and 7, so the row holding 4 is
        /// offered 4 but not 7.
        /// </summary>
        private IList AvailableDesignScenarios(Framework.Adapting.IFieldDefinition fieldDefinition, int position)
        {
            IField designStormAttribute = CollectionFieldListManager.Field("PondMakerWorksheetCollection_DesignScenarioID");
            // get the value at the selected row, which may change to something not in the list
            object designScenarioIdObject = designStormAttribute.GetValue(position);
            int designScenarioId = designScenarioIdObject == null ? 0 : (int)designScenarioIdObject;

            // exclude ids currently used in other rows
            ArrayList attributeValues = new ArrayList();
            for (int i = 0; i < CollectionFieldListManager.Count; i++)
            {
                // Includes this row's own value and any nulls. Neither harms the check below,
                // since the current id is let through explicitly.
                attributeValues.Add(designStormAttribute.GetValue(i));
            }

            // create list of all design storm scenarios
            HmIDCollection elementNumbers = DomainDataSet.ScenarioManager.ElementIDs();
            HmIDCollection availableElementNumbers = new HmIDCollection();

            // remove all but selected id (which may become unselected)
            for (int i = 0; i < elementNumbers.Count; i++)
            {
                int elementNumber = elementNumbers[i];
                if (elementNumber == designScenarioId || !attributeValues.Contains(elementNumber))
                    availableElementNumbers.Add(elementNumber);
            }

            ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(availableElementNumbers, DomainDataSet.ScenarioManager, true, null, Project.Options.ElementIdentifierFormat);
            return wrapper.AvailableChoices(fieldDefinition, position);
        }

        /// <summary>
        /// All scenarios are offered for the two scenario-based sources. Otherwise there is a
        /// single N/A entry with value -1.
        /// </summary>
        private IList AvailableTargetScenarios(Syrofen.Framework.Adapting.IFieldDefinition fieldDefinition, int position)
        {
            IList result = new ArrayList();
            IField targetSourceAttribute = CollectionFieldListManager.Field("PondMakerWorksheetCollection_TargetSource");
            PondMakerTargetSourceEnum targetSource = (PondMakerTargetSourceEnum)targetSourceAttribute.GetValue(position);
            if (targetSource == PondMakerTargetSourceEnum.StormlessScenario || targetSource == PondMakerTargetSourceEnum.StormEvent)
            {

                // based on existing list get all available elements 
                HmIDCollection availableElementNumbers = DomainDataSet.ScenarioManager.ElementIDs();

                ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(availableElementNumbers, DomainDataSet.ScenarioManager, true, null, Project.Options.ElementIdentifierFormat);
                result = wrapper.AvailableChoices(fieldDefinition, position);
            }
            else
            {

                result.Add(new DictionaryEntryEx("N/A", -1, DictionaryEntryExStringType.Key));
            }
            return result; 
        }

        /// <summary>
        /// Hydrograph choices apply only to the Hydrograph source. Otherwise there is a single N/A
        /// entry with value -1.
        /// </summary>
        private IList AvailableHydrographs(Framework.Adapting.IFieldDefinition fieldDefinition, int position)
        {
            IList result = new ArrayList();
            IField targetSourceAttribute = CollectionFieldListManager.Field("PondMakerWorksheetCollection_TargetSource");
            PondMakerTargetSourceEnum targetSource = (PondMakerTargetSourceEnum)targetSourceAttribute.GetValue(position);
            if (targetSource == PondMakerTargetSourceEnum.Hydrograph)
            {
                result = StormSewerLibrary.BuildHydrographSupportElementChoiceList(Project);
            }
            else
            {
                result.Add(new DictionaryEntryEx("N/A", -1, DictionaryEntryExStringType.Key));
            }
            return result;
        }

        private void OnRequestGridRefresh()
        {
            if (RefreshGridRequest != null)
            {
                RefreshGridRequest(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Read-only unless the row's source is Hydrograph. It also enables or disables the browse
        /// command, which must be ExtraEditCommands[0].
        /// </summary>
        private bool HandleHydrographReadOnly(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition targetSource = (IDomainFieldDefinition)FieldDefinitionNamed("PondMakerWorksheetCollection_TargetSource");
            bool isReadOnly = true;
            if ((PondMakerTargetSourceEnum)targetSource.GetValue(id) == PondMakerTargetSourceEnum.Hydrograph)
            {
                isReadOnly = false;
            }

            // Toggle the browse button for selecting an element
            ((CommandItem)fd.ExtraEditCommands[0]).Enabled = !isReadOnly;

            return isReadOnly;
        }

        /// <summary>
        /// Editable only for the stormless scenario source. For storm events,
        /// HandleTargetSourceChanged fills the target scenario from the design scenario.
        /// </summary>
        private bool HandleTargetScenarioReadOnly(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition targetSource = (IDomainFieldDefinition)FieldDefinitionNamed("PondMakerWorksheetCollection_TargetSource");
            if ((PondMakerTargetSourceEnum)targetSource.GetValue(id) == PondMakerTargetSourceEnum.StormlessScenario)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Editable for the stormless scenario and storm event sources, with the map-pick command,
        /// ExtraEditCommands[0], enabled to match.
        /// </summary>
        private bool HandleTargetNodeReadOnly(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition targetSource = (IDomainFieldDefinition)FieldDefinitionNamed("PondMakerWorksheetCollection_TargetSource");
            PondMakerTargetSourceEnum ts = (PondMakerTargetSourceEnum)targetSource.GetValue(id);

            bool isReadOnly = true;
            if (ts == PondMakerTargetSourceEnum.StormlessScenario || ts == PondMakerTargetSourceEnum.StormEvent)
            {
                isReadOnly = false;
            }

            // Toggle the browse button for selecting an element
            ((CommandItem)fd.ExtraEditCommands[0]).Enabled = !isReadOnly;

            return isReadOnly;
        }


        /// <summary>
        /// Handle values set events from the grid.  This catches cases when
        /// an interactive edit has specific side affects, like changing the
        /// target source and affecting the target scenario.
        /// </summary>
        /// <param name="sender">Invoker</param>
        /// <param name="args"></param>
        private void WorksheetValueChanged(object sender, EventArgs args)
        {
            // A nested ValueSet raised by the Commit below does nothing while the outer call is
            // running.
            if (!m_Commiting)
            {
                m_Commiting = true;
                try
                {
                    if (sender is ChoiceDomainFieldDefinition)
                    {
                        ChoiceDomainFieldDefinition domainFieldDef = (ChoiceDomainFieldDefinition)sender;
                        if (domainFieldDef.Name == "PondMakerWorksheetCollection_TargetSource")
                        {
                            HandleTargetSourceChanged(domainFieldDef);
                        }
                        else if (domainFieldDef.Name == "ScenarioType_TargetScenarioNode")
                        {
                            int newElementId = (int)domainFieldDef.Value;
                        }
                    }
                    // Every handled edit is committed, whether or not it needed a follow-up.
                    Commit();
                }
                finally
                {
                    // Cleared in finally so a failed Commit does not leave all later edits
                    // ignored.
                    m_Commiting = false;
                }
            }
        }

        private void HandleTargetSourceChanged(ChoiceDomainFieldDefinition targetSourceFieldDef)
        {
            PondMakerTargetSourceEnum newTargetSource = (PondMakerTargetSourceEnum)targetSourceFieldDef.Value;
            DomainFieldDefinition designScenarioFieldDef = (DomainFieldDefinition)FieldDefinitionNamed("PondMakerWorksheetCollection_DesignScenarioID");
            // The cast requires the current row to have a design scenario. A null value would
            // throw.
            int designScenarioId = (int)designScenarioFieldDef.Value;

            HandleTargetSourceChanged(ElementId, newTargetSource, designScenarioId);
        }

        /// <summary>
        /// Only a storm event source changes anything: it copies the design scenario id into the
        /// target scenario. Other sources leave the target scenario as it is.
        /// </summary>
        private void HandleTargetSourceChanged(int index, PondMakerTargetSourceEnum newTargetSource, int designScenarioId)
        {
            if (newTargetSource == PondMakerTargetSourceEnum.StormEvent)
            {
                DomainFieldDefinition targetScenarioIdFieldDef = (DomainFieldDefinition)FieldDefinitionNamed("ScenarioType_TargetScenario");
                targetScenarioIdFieldDef.SetValue(index, designScenarioId);
            }
        }

        /// <summary>
        /// All target-source-dependent columns are pick-only lists that show the entry Key and
        /// store its Value. The identifier format is not used by this overload.
        /// </summary>
        private IChoiceFieldDefinition NewPondMakerTargetSourceDependantFieldDefinition(IDomainElementEditorModel editorModel, IField attribute, Syrofen.Framework.Adapting.ElementIdentifierFormat identifierFormat, params PondMakerTargetSourceEnum[] targetSourcesWhenIsvalid)
        {
            PondMakerTargetSourceDependantFieldDefinition pmtsdfd = new PondMakerTargetSourceDependantFieldDefinition(editorModel, attribute, attribute.Name, ((IEditField)attribute).DefaultValue, targetSourcesWhenIsvalid);
            pmtsdfd.PickOnly = true;
            pmtsdfd.ChoiceDisplayMember = "Key";
            pmtsdfd.ChoiceValueMember = "Value";
            return pmtsdfd;
        }

        private IChoiceFieldDefinition NewPondMakerTargetSourceDependantFieldDefinition(IDomainElementEditorModel editorModel, IField attribute, IModelingElementManager manager, Syrofen.Framework.Adapting.ElementIdentifierFormat identifierFormat, params PondMakerTargetSourceEnum[] targetSourcesWhenIsvalid)
        {
            PondMakerTargetSourceDependantFieldDefinition pmtsdfd = (PondMakerTargetSourceDependantFieldDefinition)NewPondMakerTargetSourceDependantFieldDefinition(editorModel, attribute, identifierFormat, targetSourcesWhenIsvalid);
            // Without a manager, no choices are attached here and the caller must supply
            // ChoicesDelegate.
            if (manager != null)
            {
                Syrofen.Framework.Adapting.ModelingElementManagerWrapper wrapper = new Syrofen.Framework.Adapting.ModelingElementManagerWrapper(manager, true, identifierFormat);                
                pmtsdfd.ChoicesDelegate = wrapper.NewChoicesDelegate();
            }
            return pmtsdfd;
        }

        private bool SupportsHydrographs
        {
            get
            {
                // Hydrograph support, meaning the column and its definition, depends on the
                // running product and nothing else.
                return base.CollectionArguments.ApplicationModel.Description.HmiProduct == (int)HmiProductBeta.SewerGEMS;
            }
        }

        private IDomainProject Project
        {
            get
            {
                return m_DomainProject;
            }
        }
        private IDomainProject m_DomainProject;

        private IDomainDataSet DomainDataSet
        {
            get
            {
                return Project.DomainDataSet;
            }
        }

        #endregion //Dependent properties     

    }
}
