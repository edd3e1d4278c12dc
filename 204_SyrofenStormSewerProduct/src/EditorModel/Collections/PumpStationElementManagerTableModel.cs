using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Support.Support;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;


using Syrofen.StormSewerProduct.Adapting.Domain.Polygons;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polygons;
using Syrofen.StormSewerProduct.Support.EditorModel.Collections;

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    /// <summary>
    /// PumpStation EditorModel
    /// </summary>
    public class PumpStationElementManagerTableModel : DisconnectedObjectEditorModelBase, ITableEditorModel
    {
        #region Constants
        /// <summary>
        /// Element type id passed to SupportElementManager to fetch the pump definition manager
        /// that feeds the PumpDefinitionID pick list.
        /// </summary>
        private const int PumpDefinitionElementType = 51;
        #endregion //Constants

        #region Instance Variable Declarations
        private int m_intPumpStationID;
        private PumpMemberCollectionFieldDefinition m_cfd;
        private IList m_listColumnDefinitions;
        private IDomainDataSet m_domainDataSet;
        private IParentFormUIModel m_parentFormUIModel;
        private int m_intNewPumpID;
        #endregion //Instance Variable Declarations

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pumpStationID">Pump Station ID</param>
        /// <param name="domainDataSet">Pump Station DomainDataSet</param>
        /// <param name="parentFormUIModel">Parent Form UI Model</param>
        /// <param name="astringName">string Name</param>
        /// <param name="amanager">Object List Manager</param>
        /// <param name="anpm">Numeric Presentation Manager</param>
        /// <param name="cfd">Pump Member Collection Field Definition</param>
        public PumpStationElementManagerTableModel(int pumpStationID, IDomainDataSet domainDataSet, IParentFormUIModel parentFormUIModel, 
            string astringName, IObjectListManager amanager, NumericPresentationManager anpm, PumpMemberCollectionFieldDefinition cfd) 
            : base(astringName, amanager, anpm)
        {
            m_cfd = cfd;
            this.m_intPumpStationID = pumpStationID;
            this.m_parentFormUIModel = parentFormUIModel;
            this.m_domainDataSet = domainDataSet;

            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }
        #endregion //Constructor

        #region DisconnectedObjectEditorModelBase Members
        /// <summary>
        /// If the collection is empty or if the user is at the "Add New" row in the collection grid 
        /// then do not call the base's BeginEdit method because the user is going to be editing 
        /// a new pump definition.  Otherwise proceed per the implementation in 
        /// DisconnectedObjectEditorModel's BeginEdit() method.
        /// </summary>
        public override void BeginEdit()
        {
            // Position at or past the element count means the grid is on the new row (or the
            // collection is empty), so there is no existing element to snapshot for undo.
            if (ElementManager.Count > Position)
            {
                base.BeginEdit();
            }
        }
        
        public override int AddNew()
        {
            // Only link a pump that has been chosen and still exists in the data set; otherwise
            // nothing is added and the current row stays selected.
            if (NewPumpID > 0 && DomainDataSet.Exists(NewPumpID))
            {
                return base.AddNew();
            }
            else
            {
                return Position;
            }
        }
        #endregion //DisconnectedObjectEditorModelBase Members

        #region Methods
        /// <summary>
        /// Gets a list of PumpIds for the corresponding collection
        /// </summary>
        /// <returns>A list of PumpIds for the corresponding collection</returns>
        public HmIDCollection GetListOfIds()
        {
            HmIDCollection aHmIDCollection = new HmIDCollection();
            int intFinalCount = this.Count;
            // AllowNew is false, so there is no new-row placeholder and every row up to Count is
            // read as an ID.
            for (int i = 0; i < intFinalCount; i++)
            {
                // Field definition 0 is PumpID because InitializeFieldDefinitions adds it first;
                // reordering those additions changes what this returns.
                aHmIDCollection.Add(
                    (int) ((IPositioningFieldDefinition) FieldDefinitions[0]).GetValueAt(i));
            }
            return aHmIDCollection;
        }

        /// <summary>
        /// Given a list of Ids for the corresponding Pump elements, add the ones that don't exist to the collection.
        /// </summary>
        /// <param name="aselection">HmIDCollection to add</param>
        /// <param name="conflictingIds">Conflicting Ids</param>
        /// <param name="ownerForm">Pump Station Form displaying this model</param>
        /// <returns>True if conflicts are removed or there are no conflicts</returns>
        public bool UpdatePumpMemberCollection(HmIDCollection aselection, IDictionary conflictingIds, Form ownerForm)
        {
            // Conflicting IDs are pumps already owned elsewhere; the user chooses whether to keep
            // them in the selection.
            if (conflictingIds.Count > 0)
            {
                DialogResult dr = MessageBoxLibrary.ConfirmYesNo(ownerForm,
                    TextManager.Current["MsgBoxConflictingPumpsMessage"],
                        TextManager.Current["MsgBoxPumpStationQuestion"]);
                if (dr == DialogResult.Yes)
                {
                    // Yes keeps the conflicting pumps, and false tells the caller the conflicts
                    // still stand.
                    AddPumps(aselection);
                    return false;
                }
                else
                {
                    // Conflicts must be stripped before AddPumps, since AddPumps adds every
                    // selected ID not already a member.
                    RemoveConflicting(aselection, conflictingIds);
                    AddPumps(aselection);
                    return true;
                }
            }
            else
            {
                AddPumps(aselection);
                return true;
            }
        }

        /// <summary>
        /// Reset EditorModel
        /// </summary>
        /// <param name="amanager">new object list manager</param>
        public void ResetEditorModel(object amanager)
        {
            // Pending edits go to the old manager before it is replaced; skipping this would lose
            // them.
            ElementManager.Commit();
            // Both lists are cleared first because the Initialize methods only append and would
            // otherwise duplicate every column.
            FieldDefinitions.Clear();
            ColumnDefinitions.Clear();
            ElementManager = new PumpStationElementManager(
                PumpStationID, (ICollectionFieldListManager)amanager, DomainDataSet);
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }

        public string GetRowLabelAt(int aindex)
        {
            return aindex.ToString();
        }
        #endregion //Methods

        #region Properties
        /// <summary>
        /// Gets/Sets the PumpStation to which this EditorModel belongs
        /// </summary>
        public int PumpStationID
        {
            get { return m_intPumpStationID; }
            set { m_intPumpStationID = value; }
        }

        protected override string[] ElementProperties
        {
            get 
            {
                return new string[]
                {
                    "PumpID",
                    "PumpStatus",
                    "PumpDefinitionID",
                    "OnElevation",
                    "OffElevation"
                };
            }
        }

        /// <summary>
        /// Returns the Collection Field Manager
        /// </summary>
        public ICollectionFieldListManager CollectionFieldListManager
        {
            get 
            {
                // Refresh before returning so AddPumps sees current members and does not add a
                // pump twice.
                PumpStationManager.Refresh();
                return PumpStationManager.CollectionFieldListManager; 
            }
        }

        #region ITableEditorModel Members
        /// <summary>
        /// Returns the ColumnDefinitions
        /// </summary>
        public IList ColumnDefinitions
        {
            get 
            {
                if (m_listColumnDefinitions == null)
                {
                    m_listColumnDefinitions = new ArrayList();
                }
                return m_listColumnDefinitions;
            }
        }
        #endregion //ITableModel Members

        #region IEditorModel Members
        /// <summary>
        /// Gets/Sets the AllowNew flag.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                // Rows cannot be added from the grid; pumps only come in through
                // UpdatePumpMemberCollection, and the setter ignores any value.
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets/Sets the AllowEdit flag.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets/Sets the AllowRemove flag.
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
        #endregion //IEditorModel Members

        #region ITableEditorModel Members
        /// <summary>
        /// Returns whether or not the implementing object supports column
        /// label editing.
        /// </summary>
        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        /// <summary>
        /// Returns whether or not the implementing object supports column
        /// reordering.
        /// </summary>
        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Returns whether or not the implementing object supports column
        /// width resizing.
        /// </summary>
        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        /// <summary>
        /// Returns whether or not the implementing object supports row height
        /// resizing.
        /// </summary>
        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        /// <summary>
        /// Returns whether or not the implementing object supports row reordering.
        /// </summary>
        public bool SupportsRowReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Returns whether or not the implementing object supports sorting.
        /// </summary>
        public bool SupportsSorting
        {
            get { return false; }
        }
        #endregion
        #endregion //Properties

        #region Private Methods
        /// <summary>
        /// Initializes the fields definitions
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Without a data set no fields are defined, and the column definitions built next will
            // find no field by name.
            if (DomainDataSet == null)
                return;
            IField field = null;

            field = PumpStationManager.Field("PumpID");
            FieldDefinitions.Add(
                new FieldDefinition(this, field, field.Name));
            // PumpID identifies the linked pump and cannot be edited; ReturnNullValueWhenReadOnly
            // false still shows its value.
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnly = false;
            
            field = PumpStationManager.Field("Label");
            FieldDefinitions.Add(
                new FieldDefinition(this, field, field.Name));
            // Label is shown for reference only and comes from the pump itself.
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = PumpStationManager.Field("PumpStatus");
            FieldDefinitions.Add(
                new ChoiceFieldDefinition(this, field, field.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(PumpStatusChoices);
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnly = false;

            field = PumpStationManager.Field("PumpDefinitionID");
            // Pick-only list of existing pump definitions, with an extra command that opens the
            // pump definition editor for the current row.
            ChoiceFieldDefinition cfd = new ChoiceFieldDefinition(this, field, field.Name);
            cfd.ExtraEditCommands.Add(
               new CommandItem(
                    TextManager.Current["EditPumpDefinitions"], new SimpleCommand(
                        new CommandDelegate(HandleOpenPumpDefinitions))));
            cfd.ChoicesDelegate = new ChoicesDelegate(GetPumpDefinitions);
            cfd.ChoiceDisplayMember = "Key";
            cfd.ChoiceValueMember = "Value";
            cfd.PickOnly = true;
            FieldDefinitions.Add(cfd);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnly = false;

            field = PumpStationManager.Field("OnElevation");
            // On and Off elevations are shown in the unit of their field's type category.
            FieldDefinitions.Add(
                new UnitizedFieldDefinition(
                this, field, field.Name,
                NumericPresentationManager[((ObjectListAttributeModel)field).TypeCategory]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnly = false;

            field = PumpStationManager.Field("OffElevation");
            FieldDefinitions.Add(
                new UnitizedFieldDefinition(
                this, field, field.Name,
                NumericPresentationManager[((ObjectListAttributeModel)field).TypeCategory]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReturnNullValueWhenReadOnly = false;
        }

        /// <summary>
        /// Records an add action with the associated pump station for undo purposes.
        /// </summary>
        /// <param name="aiPosition">The position at which the element is being added</param>
        /// <param name="aarrayArgs">array of arguments to use in the object constructor</param>
        protected override void RecordUndoableAddAction(int aiPosition, object[] aarrayArgs)
        {
            // No undo manager means the add is simply not recorded.
            if (UndoManager == null)
            {
                return;
            }
            
            // The action carries the station ID so undoing removes the pump from this station.
            PumpStationManagerUndoableDisconnectedElementAddAction addAction = 
                new PumpStationManagerUndoableDisconnectedElementAddAction(
                    PumpStationID,
                    ElementManager, aiPosition, aarrayArgs);
            UndoManager.AddAction(addAction);
        }

        /// <summary>
        /// Creates a new modify action assoicated with a Pump station.
        /// </summary>
        /// <param name="apmAfter">A PropertyMap containing the AFTER changes.</param>
        protected override UndoableDisconnectedElementModifyAction NewModifyAction(PropertyMap apmAfter)
        {
            return new PumpStationUndoableDisconnectedElementModifyAction(
                PumpStationManager, ElementAt(Position), BeforePropertyMap, apmAfter);
        }

        /// <summary>
        /// Uses NewPumpID as the pump to link to
        /// </summary>
        /// <returns>NewPumpID</returns>
        protected override object[] NewElementArguments()
        {
            // The base AddNew builds the element from these arguments, so NewPumpID must be set
            // before each base.AddNew call.
            return new object[] {NewPumpID};
        }

        /// <summary>
        /// Initializes the column definitions
        /// </summary>
        private void InitializeColumnDefinitions()
        {            
            // Column order follows field order; PumpID, Label and the rest each take width 15.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PumpID"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PumpStatus"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PumpDefinitionID"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("OnElevation"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("OffElevation"), 15));
        }

        /// <summary>
        /// Removes Conflicting Ids from the IList of Ids
        /// </summary>
        /// <param name="aselection">HmIDCollection of Pumps</param>
        /// <param name="conflictingIds">Conflicting Ids</param>
        private void RemoveConflicting(HmIDCollection aselection, IDictionary conflictingIds)
        {
            int[] arrIds = new int[conflictingIds.Count];
            // Keys are copied out first so removing from the selection does not depend on
            // enumerating the dictionary.
            conflictingIds.Keys.CopyTo(arrIds, 0);

            for (int i = 0; i < arrIds.Length; i++)
            {
                if (aselection.Contains(arrIds[i]))
                {
                    aselection.Remove(arrIds[i]);
                }
            }
        }

        /// <summary>
        /// Adds a selection of pumps to this station
        /// </summary>
        /// <param name="aselection">selection of pumps to add</param>
        private void AddPumps(HmIDCollection aselection)
        {
            ReferenceField rfd = new ReferenceField(
                ((IEditField)CollectionFieldListManager.Field("MemberPumps_PumpID")));
            IDictionary aidValues = rfd.GetValues();
            IDictionary<int, int> intValues = new Dictionary<int, int>(aidValues.Count);
            // Current member pump IDs go into a dictionary so each selected ID is checked in
            // constant time; non-int values are skipped.
            foreach(DictionaryEntry de in aidValues)
            {
                if(de.Value is int)
                {
                    intValues.Add((int)de.Value, (int)de.Value);
                }
            }

            for (int i = 0; i < aselection.Count; i++)
            {
                // Pumps already in the station are skipped, so a repeated selection adds nothing
                // new.
                if(!intValues.ContainsKey(aselection[i]))
                {
                    NewPumpID = aselection[i];
                    base.AddNew();
                }
            }

            // Reset so a later AddNew with no pump chosen hits the NewPumpID > 0 guard and adds
            // nothing.
            NewPumpID = 0;
            // One commit after all additions, not one per pump.
            base.Commit();
        }

        private PumpStationElementManager PumpStationManager
        {
            get { return (PumpStationElementManager)base.ElementManager; }
        }

        private IDomainDataSet DomainDataSet { get { return m_domainDataSet; } }
        private IParentFormUIModel ParentFormUIModel { get { return m_parentFormUIModel; } }

        /// <summary>
        /// Gets/Sets the local variable for the new Id value that will be sent to pump station.
        /// </summary>
        private int NewPumpID
        {
            get { return m_intNewPumpID; }
            set { m_intNewPumpID = value; }
        }

        private PumpMemberCollectionFieldDefinition CollectionFieldDefinition
        {
            get { return m_cfd; }
        }
        #endregion //Private Methods

        #region Handler Methods

        /// <summary>
        /// Handler for the Edit Pump Element grid menu option.
        /// </summary>
        private void HandleOpenPumpDefinitions()
        {
            IPositioningFieldDefinition pfd = null;
            pfd = (IPositioningFieldDefinition)FieldDefinitionNamed("PumpDefinitionID");
            // -1 is sent when the row has no pump definition yet. The command is the one the
            // product's pump definitions button runs (PumpCurves).
            int ipumpDefid = -1;
            object objPumpdefid = pfd.GetValueAt(Position);
            if (objPumpdefid != null)
            {
                ipumpDefid = (int)objPumpdefid;
            }
            ParentFormUIModel.ExecuteCommand(CommandType.PumpCurves, ipumpDefid);
        }

        /// <summary>
        /// Gets a list of available pump definitions that can be assigned to a pump
        /// </summary>
        /// <param name="fd">IFieldDefinition to get the available choices for</param>
        /// <param name="id">Element ID for the active element in the corresponding grid.</param>
        /// <returns>An IList of available choices</returns>
        IList GetPumpDefinitions(IFieldDefinition fd, int id)
        {
            IModelingElementManager pdmanager = 
                DomainDataSet.SupportElementManager(PumpDefinitionElementType);                

            ModelingElementManagerWrapper mmw = new ModelingElementManagerWrapper(pdmanager, true, 
                ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject.Options.ElementIdentifierFormat);

            return mmw.AvailableChoices(fd, id);
        }

        /// <summary>
        /// Gets the Pump Status Choices from the Enum.
        /// </summary>
        /// <param name="fieldToUpdate">IFieldDefinition to get the available choices for</param>
        /// <param name="elementId">Element ID for the active element in the corresponding grid.</param>
        /// <returns>An IList of pump status choices</returns>
        IList PumpStatusChoices(IFieldDefinition fieldToUpdate, int elementId)
        {
            // Choices are built from the PumpStatusEnum values, so adding an enum member adds a
            // status choice.
            return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(PumpStatusEnum));
        }
        #endregion
    }
}
