/*
 * Editor model for pond maker worksheet records. It builds field definitions for tolerance
 * display, freeboard, the design and routing tolerances, the two worksheet collection views, the
 * outlet structure choice, the pond choice and notes. Initialize sets Position and then builds the
 * definitions, and the Position setter points both worksheet table models at the newly selected
 * element. Option fields commit on every value set and then raise DesignOptionsChanged or
 * RoutingOptionsChanged. The pond pick list is built from the current pond plus a map of ponds
 * seen earlier, and SelectPondRequest is raised when the user asks to choose a pond.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.StormSewer.EditorModel.Collections.PondMaker;

namespace Syrofen.StormSewer.EditorModel.PondMaker
{
    public class PondMakerWorksheetEditorModel : PondMakerEditorModelBase
    {
        /// <summary>
        /// Raised after a design tolerance or the required freeboard is set, once Commit has run.
        /// </summary>
        public event EventHandler DesignOptionsChanged;
        /// <summary>
        /// Raised after a routing flow or volume tolerance or the required freeboard is set, once
        /// Commit has run.
        /// </summary>
        public event EventHandler RoutingOptionsChanged;
        /// <summary>
        /// Raised by ChoosePond, which the pond field's extra edit command invokes; the listener is
        /// expected to handle the actual pond selection.
        /// </summary>
        public event EventHandler SelectPondRequest;

        /// <summary>
        /// Null until InitializeFieldDefinitions runs; the Position setter and
        /// DesignWorksheetTableEditorModel depend on it being set.
        /// </summary>
        PondMakerDesignWorksheetCollectionFieldDefinition<PondMakerDesignWorksheetCollectionTableEditorModel>
            m_PondMakerDesignWorksheetCollectionFieldDefinition;
        PondMakerDesignWorksheetCollectionFieldDefinition<PondMakerRoutingWorksheetCollectionTableEditorModel>
            m_PondMakerRoutingWorksheetCollectionFieldDefinition;
        /// <summary>
        /// Gates InitializeFieldDefinitions. It is set in the constructor body, which runs after
        /// the base constructor, so any InitializeFieldDefinitions call made during base
        /// construction sees false and adds nothing.
        /// </summary>
        private bool m_InitializeFieldDefinitions;
        /// <summary>
        /// Pond ids that have appeared as the selected pond in AvailablePondElements; only the keys
        /// are used (values are always null), and no entries are removed here, so ids of deleted
        /// ponds are filtered out when the list is built.
        /// </summary>
        private IDictionary<int, object> m_PondSelectionMRUMap = new Dictionary<int, object>();
        
        public PondMakerWorksheetEditorModel(IPondMakerFactory pondMakerFactory, 
            IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, 
            UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel 
            aapplicationModel)
            : base("PondMakerWorksheetEditorModel", pondMakerFactory, amanager, anpm, achannel, aundomanager, aprojectDomain, aapplicationModel)
        {
            // Field definitions are built later, in Initialize, and not during base construction.
            m_InitializeFieldDefinitions = true;
        }
        /// <summary>
        /// Position is set before the field definitions exist, so on the first call the setter's
        /// worksheet branches find nothing to update and the definitions are then created with the
        /// new ElementId. A negative index skips those branches but is still passed to
        /// base.Position.
        /// </summary>
        public void Initialize(int elementId)
        {
            this.Position = ElementIds.IndexOf(elementId);

            InitializeFieldDefinitions();
        }
        public void ForceCollectionRefreshFromDatabase()
        {
            //This is the equivalent of performing an Undo, so basically we are clearing out any
            //desgin/routing changes that have been made since we last committed/saved
            CancelEdit();
            //Without the following method call, when the user opens up the Worksheet editor multiple
            //times without saving anything, the worksheet will be empty since we called CancelEdit 
            //without an initial BeginEdit.
            BeginEdit();    
        }
        public override int Commit()
        {
            //We want to save the current worksheet row being modified; we cannot do it via BeginEdit/EndEdit
            //because we might lose it if the user presses Cancel!  Instead, we are telling its FieldDefinition
            //not to accept its changes but instead it will (eventually) be committed by .Commit() below.
            ((IEditableObject)FieldDefinitionNamed("RoutingWorksheet")).CancelEdit();
            
            return base.Commit();
        }
        /// <summary>
        /// Gives the last worksheet row the next order index and the given design scenario id,
        /// blanks its result columns, and writes the collection back to the element. For example,
        /// with order values 1, 2 and 5 the last row gets 6.
        /// </summary>
        public void AssignDesignScenarioIdToNewRecord(int newDesignScenarioId)
        {
            IEditField collectionField = (IEditField)((ISupportElementManager)Manager)
                .SupportElementField("PondMakerWorksheetCollection");
            ICollectionFieldListManager worksheetCollection = (ICollectionFieldListManager)
                collectionField.GetValue(ElementId);
            IEditField designScenarioColumn = (IEditField)worksheetCollection
                .Field("PondMakerWorksheetCollection_DesignScenarioID");
            IEditField orderColumn = (IEditField)worksheetCollection
                .Field("PondMakerWorksheetCollection_OrderIndex");
            // Every order value, the last row's included, is cast to int, so a non-int value
            // throws here.
            IEnumerator availableOrderValues = orderColumn.GetValues().Values.GetEnumerator();
            // Starting at 0 means a collection whose order values are all zero or negative gives
            // the new row an order index of 1.
            int maxOrderValue = 0;
            while (availableOrderValues.MoveNext())
            {
                int currentOrderValue = (int) availableOrderValues.Current;
                maxOrderValue = Math.Max(currentOrderValue, maxOrderValue);
            }
            
            //Always assume the row to add a new PondMaker record to is the last row
            int rowToAddRecordTo = worksheetCollection.Count - 1;
            orderColumn.SetValue(rowToAddRecordTo, maxOrderValue + 1);
            designScenarioColumn.SetValue(rowToAddRecordTo, newDesignScenarioId);
            
            // ClearWorksheetRow leaves DesignScenarioID and OrderIndex untouched, so the two
            // values set just above survive the clear.
            ClearWorksheetRow(worksheetCollection, rowToAddRecordTo);

            // The edits above change only the collection object; this write stores it back on the
            // element.
            collectionField.SetValue(ElementId, worksheetCollection);
        }

        #region Support for new window for adding new Pond Maker record and selecting a specific pond

        /// <summary>
        /// Get the label of the current pond
        /// </summary>
        /// <returns></returns>
        public string GetPondLabel()
        {
            // Uses the pond id returned by GetPondId and yields an empty string when that id is
            // zero or negative.
            return GetPondLabel(GetPondId());
        }
        /// <summary>
        /// Get a pond's label given its elementId
        /// </summary>
        /// <param name="pondId"></param>
        /// <returns></returns>
        public string GetPondLabel(int pondId)
        {
            // Zero or negative ids mean no pond is set, so the pond manager is not queried.
            if (pondId > 0)
            {
                IDomainElementManager domainElementManager = Project.DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
                IField labelField = domainElementManager.ModelingElementField("Label");
                return (string)labelField.GetValue(pondId);
            }
            return string.Empty;
        }

        /// <summary>
        /// Pond id read by NextElementLabel and InitializeNewElement; it stays 0 until
        /// SetPondIdToUseForPondMakerLabel is called, so it should be set before a new element is
        /// created.
        /// </summary>
        int m_SelectedDesignPondId;
        /// <summary>
        /// Pond used for the next element label and when initializing a new element.
        /// </summary>
        public void SetPondIdToUseForPondMakerLabel(int designPondId)
        {
            m_SelectedDesignPondId = designPondId;
        }
        /// <summary>
        /// Writes the pond id straight into the PondMaker_PondID field of the given pond maker
        /// element, without going through a field definition.
        /// </summary>
        public void SetPondId(int pondMakerId, int designPondId)
        {
            IEditField pondId = (IEditField)PondMakerManager.SupportElementField("PondMaker_PondID");
            pondId.SetValue(pondMakerId, designPondId);
        }

        #endregion

        /// <summary>
        /// Blanks the result columns of every row of the current element, then writes the
        /// collection back; with no rows only the write-back happens.
        /// </summary>
        public void ClearWorksheetData()
        {
            IEditField collectionField = (IEditField)PondMakerManager.SupportElementField("PondMakerWorksheetCollection");
            ICollectionFieldListManager worksheetCollection = (ICollectionFieldListManager)
                collectionField.GetValue(this.ElementId);
            for (int i = 0; i < worksheetCollection.Count; i++)
            {
                ClearWorksheetRow(worksheetCollection, i);
            }
            collectionField.SetValue(this.ElementId, worksheetCollection);
        }

        #region EditorModelBase Overridden Members

        public override int Position
        {
            get
            {
                return base.Position;
            }
            set
            {
                //There can be -1 given via DataSource.SetViewerList, so ignore this...
                if (value >= 0)
                {
                    // Notifies table models that the element id has changed.
                    int elementId = ElementIds[value];
                    // The worksheet definitions are null until InitializeFieldDefinitions has run,
                    // and Initialize sets Position before that, so these checks are needed.
                    if (m_PondMakerDesignWorksheetCollectionFieldDefinition != null)
                    {
                        DesignWorksheetTableEditorModel.PondMakerId = elementId;
                    }
                    if(m_PondMakerRoutingWorksheetCollectionFieldDefinition != null)
                    {
                        RoutingWorksheetTableEditorModel.PondMakerId = elementId;
                    }
                    // FieldDefinitionNamed also finds nothing before the definitions are added,
                    // hence the null checks on the lookups by name.
                    IFieldDefinition fdTemp = FieldDefinitionNamed("DesignWorksheet");
                    if (fdTemp != null)
                        ((PondMakerDesignWorksheetCollectionFieldDefinition<PondMakerDesignWorksheetCollectionTableEditorModel>) fdTemp).PondMakerId = elementId;
                    fdTemp = FieldDefinitionNamed("RoutingWorksheet");
                    if (fdTemp != null)
                        ((PondMakerDesignWorksheetCollectionFieldDefinition<PondMakerRoutingWorksheetCollectionTableEditorModel>) fdTemp).PondMakerId = elementId;
                }

                // Reached for every value, including -1, after the worksheet models already carry
                // the new element id.
                base.Position = value;
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            // When the flag is false nothing is added; definitions depend on the fields of
            // PondMakerManager being available.
            if (m_InitializeFieldDefinitions)
            {
                IEnumeratedField showToleranceAs = (IEnumeratedField) PondMakerManager
                    .SupportElementField("PondMaker_ToleranceDisplay");
                // Tolerance display choice; no ValueSet handler is attached, so changing it
                // neither commits nor raises an event.
                this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory
                    .New(showToleranceAs.Name, this, showToleranceAs));

                //required freeboard...
                IField requiredFreeboardField = PondMakerManager.SupportElementField("PondMaker_RequiredFreeboard");
                // Required freeboard is subscribed to both handlers, so one change commits twice
                // and raises DesignOptionsChanged and then RoutingOptionsChanged.
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, requiredFreeboardField, requiredFreeboardField.Name, 
                    ((IEditField)requiredFreeboardField).DefaultValue, 
                    this.NumericPresentationManager[((IDomainField)requiredFreeboardField).FieldType.NumericFormatterName]));
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += DesignOptions_ValueSet;
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += RoutingOptions_ValueSet;

                // The two design flow tolerances only raise DesignOptionsChanged.
                IField designBelowToleranceField = PondMakerManager
                    .SupportElementField("PondMaker_DesignFlowBelowTargetTolerance");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, designBelowToleranceField, 
                    designBelowToleranceField.Name, ((IEditField)designBelowToleranceField).DefaultValue, 
                    this.NumericPresentationManager[((IDomainField)designBelowToleranceField)
                    .FieldType.NumericFormatterName]));
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += DesignOptions_ValueSet;
                IField designAboveToleranceField = PondMakerManager
                    .SupportElementField("PondMaker_DesignFlowAboveTargetTolerance");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, designAboveToleranceField, 
                    designAboveToleranceField.Name, ((IEditField)designAboveToleranceField).DefaultValue, 
                    this.NumericPresentationManager[((IDomainField)designAboveToleranceField)
                    .FieldType.NumericFormatterName]));
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += DesignOptions_ValueSet;

                // The routing flow and volume tolerances only raise RoutingOptionsChanged.
                IField routingBelowToleranceField = PondMakerManager
                    .SupportElementField("PondMaker_RoutingFlowBelowTargetTolerance");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, routingBelowToleranceField, 
                    routingBelowToleranceField.Name, ((IEditField)routingBelowToleranceField).DefaultValue, 
                    this.NumericPresentationManager[((IDomainField)routingBelowToleranceField)
                    .FieldType.NumericFormatterName]));
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += RoutingOptions_ValueSet;
                IField routingAboveToleranceField = PondMakerManager
                    .SupportElementField("PondMaker_RoutingFlowAboveTargetTolerance");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, routingAboveToleranceField, 
                    routingAboveToleranceField.Name, ((IEditField)routingAboveToleranceField).DefaultValue, 
                    this.NumericPresentationManager[((IDomainField)routingAboveToleranceField)
                    .FieldType.NumericFormatterName]));
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += RoutingOptions_ValueSet;
                IField routingBelowVolumeToleranceField = PondMakerManager
                    .SupportElementField("PondMaker_RoutingVolumeBelowTargetTolerance");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
                    routingBelowVolumeToleranceField, routingBelowVolumeToleranceField.Name, 
                    ((IEditField)routingBelowVolumeToleranceField).DefaultValue, this.NumericPresentationManager[((IDomainField)routingBelowVolumeToleranceField).FieldType.NumericFormatterName]));
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += RoutingOptions_ValueSet;
                IField routingAboveVolumeToleranceField = PondMakerManager
                    .SupportElementField("PondMaker_RoutingVolumeAboveTargetTolerance");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
                    routingAboveVolumeToleranceField, routingAboveVolumeToleranceField.Name, 
                    ((IEditField)routingAboveVolumeToleranceField).DefaultValue, this.NumericPresentationManager[((IDomainField)routingAboveVolumeToleranceField).FieldType.NumericFormatterName]));
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += RoutingOptions_ValueSet;
                
                IEditField collectionField = (IEditField)PondMakerManager
                    .SupportElementField("PondMakerWorksheetCollection");

                // Both worksheet definitions wrap the same PondMakerWorksheetCollection field and
                // differ only in name and table editor model type; they start on the current
                // ElementId and the Position setter moves them to the selected element later.
                m_PondMakerDesignWorksheetCollectionFieldDefinition = 
                    new PondMakerDesignWorksheetCollectionFieldDefinition<PondMakerDesignWorksheetCollectionTableEditorModel>
                    ("DesignWorksheet", ElementId,
                    typeof (PondMakerDesignWorksheetCollectionTableEditorModel), this, NumericPresentationManager, collectionField, 
                    "DesignWorksheet", collectionField.DefaultValue, Project);
                this.FieldDefinitions.Add(m_PondMakerDesignWorksheetCollectionFieldDefinition);
                
                m_PondMakerRoutingWorksheetCollectionFieldDefinition =
                    new PondMakerDesignWorksheetCollectionFieldDefinition<PondMakerRoutingWorksheetCollectionTableEditorModel>
                    ("RoutingWorksheet", ElementId,
                    typeof (PondMakerRoutingWorksheetCollectionTableEditorModel), this,
                    NumericPresentationManager, collectionField,
                    "RoutingWorksheet", collectionField.DefaultValue, Project);

                this.FieldDefinitions.Add(m_PondMakerRoutingWorksheetCollectionFieldDefinition);


                IEditField outletStructure = (IEditField)PondMakerManager
                    .SupportElementField("PondMaker_DesignOutletStructureID");
                // Default -1 matches the value AvailableOutletStructures uses when no outlet
                // structure is stored.
                ChoiceDomainFieldDefinition outletStructureFieldDefinition = new ChoiceDomainFieldDefinition(
                    this, outletStructure, outletStructure.Name, -1);
                //Besides for the Key being optionally displayed with the preferences, we can have it (and the value)
                //also displayed in the pick list; when the user selects one of these (i.e., something different),
                //the display member would update itself.
                outletStructureFieldDefinition.ChoiceDisplayMember = "Key";
                outletStructureFieldDefinition.ChoiceValueMember = "Value";
                outletStructureFieldDefinition.PickOnly = true;
                // The choice list is rebuilt by the delegate each time it is requested, so outlet
                // structures added later appear.
                outletStructureFieldDefinition.ChoicesDelegate = AvailableOutletStructures;
                this.FieldDefinitions.Add(outletStructureFieldDefinition);

                IEditField pondId = (IEditField)PondMakerManager
                    .SupportElementField("PondMaker_PondID");
                //Creating a reference field pointing to the underlying pond ID value, so that
                //the pond is shown by its element label.
                IField pondIdAsReference = new ReferenceField(pondId);
                ChoiceDomainFieldDefinition pondIdFieldDefinition = new ChoiceDomainFieldDefinition(
                    this, pondIdAsReference, pondIdAsReference.Name, ((IEditField)pondIdAsReference).DefaultValue);
                //Besides for the Key being optionally displayed with the preferences, we can have it (and the value)
                //also displayed in the pick list; when the user selects one of these (i.e., something different),
                //the display member would update itself.
                pondIdFieldDefinition.ChoiceDisplayMember = "Key";
                pondIdFieldDefinition.ChoiceValueMember = "Value";
                pondIdFieldDefinition.PickOnly = true;
                // Lists the current pond, then other ponds from the recent-selection map, with a
                // None entry when no valid pond is set.
                pondIdFieldDefinition.ChoicesDelegate = AvailablePondElements;
                // Adds a command next to the pick list that calls ChoosePond, which only raises
                // SelectPondRequest.
                pondIdFieldDefinition.ExtraEditCommands.Add(
                    new CommandItem(TextManager.Current["PondMakerChoosePond"], 
                    new SimpleCommand(ChoosePond)));
                this.FieldDefinitions.Add(pondIdFieldDefinition);

                this.FieldDefinitions.Add(NewNotesFieldDefinition(this));
            }
        }

        protected override string NextElementLabel()
        {
            // Depends on m_SelectedDesignPondId, so a label generated before
            // SetPondIdToUseForPondMakerLabel is passed pond id 0.
            return PondMakerLibrary.NewPondMakerWorksheetLabel(Manager.DomainDataSet, m_SelectedDesignPondId);
        }

        protected override void InitializeNewElement(int id)
        {
            // Base initialization runs first; the pond id is then written onto the newly created
            // element.
            base.InitializeNewElement(id);
            SetPondId(id, m_SelectedDesignPondId);
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Resets one row's design and routing columns, including the two targets, to NaN and both
        /// outlet-structure columns to null. DesignScenarioID and OrderIndex are left alone, and
        /// only the given collection object changes, so the caller must write it back to the
        /// element.
        /// </summary>
        public void ClearWorksheetRow(ICollectionFieldListManager worksheetCollection, int index)
        {
            // DESIGN COLUMNS
            IEditField targetPeakOutflow = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_TargetPeakOutflow");
            IEditField targetOutflowVolume = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_TargetOutflowVolume");
            IEditField peakPondInflow = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_PeakPondInflow");
            IEditField totalInflowVolume = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_TotalInflowVolume");
            IEditField estimatedStorage = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_EstimatedStorage");
            //Est. Max WSEL (and Depth) and Est. Free (Depth)
            IEditField estimatedMaxWaterSurfaceElevation = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_EstimatedMaxWaterSurfaceElevation");
            IEditField estimatedFreeboard = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_EstimatedFreeboardDepth");
            IEditField estimatedPeakOutflow = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_EstimatedPeakOutflow");
            IEditField estimatedPeakOutflowVsTarget = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_EstimatedPeakOutflowVsTarget");
            IEditField outletStructureUsedForDesign = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_OutletStructureUsedForDesign");
            
            // ROUTING COLUMNS
            IEditField computedPeakOutflow = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_ComputedPeakOutflow");
            IEditField computedPeakOutflowVsTarget = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_ComputedPeakOutflowVsTarget");
            IEditField computedVolumeOutflow = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_ComputedVolumeOutflow");
            IEditField computedVolumeOutflowVsTarget = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_ComputedVolumeOutflowVsTarget");
            //Comp. Max ST and WSEL (and Depth) and Comput. Freeboard (Depth)
            IEditField computedMaxStorage = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_ComputedMaxStorage");
            IEditField computedMaxWaterSurfaceElevation =
                (IEditField)worksheetCollection.Field("PondMakerWorksheetCollection_ComputedMaxWaterElevation");
            IEditField computedFreeboard = (IEditField)worksheetCollection.Field(
                "PondMakerWorksheetCollection_ComputedFreeboard");
            IEditField outletStructureUsedForRouting =
                (IEditField)worksheetCollection.Field("PondMakerWorksheetCollection_OutletStructureUsedForRouting");

            //By default, the unitized number FR numeric value field type is initialized to NaN, so we'll start with that here.
            double nan = double.NaN;

            targetPeakOutflow.SetValue(index, nan);
            targetOutflowVolume.SetValue(index, nan);
            peakPondInflow.SetValue(index, nan);
            totalInflowVolume.SetValue(index, nan);
            estimatedStorage.SetValue(index, nan);
            estimatedMaxWaterSurfaceElevation.SetValue(index, nan);
            estimatedFreeboard.SetValue(index, nan);
            estimatedPeakOutflow.SetValue(index, nan);
            estimatedPeakOutflowVsTarget.SetValue(index, nan);
            outletStructureUsedForDesign.SetValue(index, null);
            
            computedPeakOutflow.SetValue(index, nan);
            computedPeakOutflowVsTarget.SetValue(index, nan);
            computedVolumeOutflow.SetValue(index, nan);
            computedVolumeOutflowVsTarget.SetValue(index, nan);
            computedMaxStorage.SetValue(index, nan);
            computedMaxWaterSurfaceElevation.SetValue(index, nan);
            computedFreeboard.SetValue(index, nan);
            outletStructureUsedForRouting.SetValue(index, null);
        }

        /// <summary>
        /// Appends each id in the recent-selection map except the one already selected and any that
        /// no longer exist. For example, with the map holding 3, 7 and 9, 7 selected and 9 deleted,
        /// only 3 is added.
        /// </summary>
        private void AddOtherRecentPondElementsToAvailableList(int selectedElementId, HmIDCollection availableElementIds)
        {
            foreach(KeyValuePair<int, object> mruPair in m_PondSelectionMRUMap)
            {
                if (mruPair.Key != selectedElementId && Project.DomainDataSet.Exists(mruPair.Key))
                {
                    availableElementIds.Add(mruPair.Key);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only valid after InitializeFieldDefinitions; before that the backing field definition is
        /// null and this getter throws.
        /// </summary>
        private PondMakerDesignWorksheetCollectionTableEditorModel DesignWorksheetTableEditorModel
        {
            get { return m_PondMakerDesignWorksheetCollectionFieldDefinition.TableEditorModel; }
        }
        private PondMakerRoutingWorksheetCollectionTableEditorModel RoutingWorksheetTableEditorModel
        {
            get { return m_PondMakerRoutingWorksheetCollectionFieldDefinition.TableEditorModel; }
        }

        /// <summary>
        /// Offers every composite outlet structure in the project, formatted with the project's
        /// element identifier format.
        /// </summary>
        private IList AvailableOutletStructures(int selectedOutletStructureId, IFieldDefinition fd, int id)
        {
            ISupportElementManager outletStructureManager = 
                Project.DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);
            HmIDCollection outletStructureIds = outletStructureManager.ElementIDs();

            ModelingElementManagerWrapper outletStructureManagerWrapper = 
                new ModelingElementManagerWrapper
                    (outletStructureIds, outletStructureManager, true, null,
                    Project.Options.ElementIdentifierFormat);
            IList outletStructureChoices = outletStructureManagerWrapper.AvailableChoices(fd, id);
            return outletStructureChoices;
        }

        /// <summary>
        /// Matches the ChoicesDelegate signature; it reads the stored outlet structure from the
        /// current ElementId, not from the id argument.
        /// </summary>
        private IList AvailableOutletStructures(IFieldDefinition fd, int id)
        {
            IField outletStructure = PondMakerManager.SupportElementField(fd.Name);
            object ido = outletStructure.GetValue(ElementId);
            //The Outlet Structure value is an integer, or something else when no outlet structure
            //is set; in that case -1 is used.
            int selectedOutletStructureId = -1;
            if (ido is int)
            {
                selectedOutletStructureId = (int)ido;
            }
            return AvailableOutletStructures(selectedOutletStructureId, fd, id);
        }

        private void DesignOptions_ValueSet(object sender, EventArgs args)
        {
            // Commit runs before listeners are told, so DesignOptionsChanged handlers see the
            // value after it has been committed.
            Commit();
            if (DesignOptionsChanged != null)
            {
                DesignOptionsChanged(sender, args);
            }
        }

        private void RoutingOptions_ValueSet(object sender, EventArgs args)
        {
            // Same order as the design handler: commit first, then raise RoutingOptionsChanged.
            Commit();
            if (RoutingOptionsChanged != null)
            {
                RoutingOptionsChanged(sender, args);
            }
        }

        /// <summary>
        /// The value passed as position is also used as the key for reading the stored pond id.
        /// </summary>
        private IList AvailablePondElements(IFieldDefinition fieldDefinition, int position)
        {
            IField pondId = PondMakerManager.SupportElementField("PondMaker_PondID");
            HmIDCollection pondElementIds1 = new HmIDCollection();

            object idObject = pondId.GetValue(position);
            int selectedElementId = 0;
            IList choices = new ArrayList();
            
            // A null or no-longer-existing id leaves selectedElementId at 0; a valid one is listed
            // first and recorded in the recent-selection map the first time it appears.
            if (idObject != null && Manager.DomainDataSet.Exists((int)idObject))
            {
                selectedElementId = (int)idObject;
                pondElementIds1.Add(selectedElementId);
                if (!m_PondSelectionMRUMap.ContainsKey(selectedElementId))
                {
                    m_PondSelectionMRUMap[selectedElementId] = null;
                }
            }
            AddOtherRecentPondElementsToAvailableList(selectedElementId, pondElementIds1);

			IModelingElementManager pondManager = Manager.DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
			ModelingElementManagerWrapper pondManagerWrapper = new ModelingElementManagerWrapper(pondElementIds1, pondManager, true, null, Project.Options.ElementIdentifierFormat);
			choices = pondManagerWrapper.AvailableChoices(fieldDefinition, position);

            // With no valid pond a None entry goes on top. For example, no pond stored gives
            // idObject null and a None value of 0, while a stored id 42 for a deleted pond gives a
            // None entry carrying 42.
            if (selectedElementId <= 0)
            {
                choices.Insert(0, new DictionaryEntryEx(TextManager.Current["hfm.None"], idObject == null ? 0 : idObject,
                   DictionaryEntryExStringType.None));
            }

            return choices;
        }

        private void ChoosePond()
        {
            // With no subscriber the command does nothing.
            if (SelectPondRequest != null)
            {
                SelectPondRequest(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
