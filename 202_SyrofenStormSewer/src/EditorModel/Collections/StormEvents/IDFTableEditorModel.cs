using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.StormEvents;

namespace Syrofen.StormSewer.EditorModel.Collections.StormEvents
{
    #region IDFTableEditorModel

    /// <summary>
    /// For working with IDF Curves
    /// </summary>
    public class IDFTableEditorModel : CollectionElementTableEditorModelBase, IIDFTableEditorModel
    {
        /// <summary>
        /// AllowNew is fixed at false here; durations and return events are added only through
        /// AddDuration and AddReturnEvent.
        /// </summary>
        private bool m_boolAllowNew;
        private bool m_boolIsReadOnly;
        private bool m_boolRefreshing;
        private bool m_boolIsLoaded;

        public IDFTableEditorModel(ICollectionFieldListManager aicflm, NumericPresentationManager anpm, bool isReadOnly)
            : base(aicflm, "IDFTableEditorModel", anpm)
        {
            m_boolAllowNew = false;
            m_boolIsReadOnly = isReadOnly;
            // IsLoaded must be true before the two Initialize calls, because both return early
            // while it is false.
            this.IsLoaded = true;
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }

        #region Methods

        /// <summary>
        /// Adds a new column and returns the number of returnevents (columns) there are now.  This will have to figure
        /// out where to add in the user added return event into the list.
        /// </summary>
        /// <returns>int representing the number of columns (returnevents) we now have in the collection</returns>
        public int AddReturnEvent(string returnEvent, Guid rowGuid)
        {
            // A null result means no field was added; the method then only reports the current
            // column count.
            IField addedUR = this.IDFCollectionFieldListManager.AddReturnEvent(returnEvent, rowGuid);
            if (addedUR != null)
            {
                this.FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(
                            this,
                            addedUR,
                            addedUR.Name,
                        ((IEditField)addedUR).DefaultValue,
                            NumericPresentationManager[
                                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IDFReturnEvent)]
                    )
                    );

                // Read-only tables get no ValueSet handler, so edits there never trigger a commit.
                if (IsReadOnly == false)
                {
                    //Add in the FieldDefinition_ValueSet event so the data
                    //will be commited when clicked away from
                    ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += new EventHandler(FieldDefinition_ValueSet);
                }

                //Set whether the column can be edited or not
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = IsReadOnly;

                //Get the column id of the added return event and insert it into the correct
                //column in the display table
                int curColumnId = ((IDFUnitizedCollectionField)addedUR).Id;

                // An Id of -1 means the new return event has no set position and is appended as
                // the last column; otherwise it is inserted at that Id so columns stay in order.
                if (curColumnId == -1)
                {
                    base.ColumnDefinitions.Add(
                        new ColumnDefinition(
                        (IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1],
                        15,
                        ColumnDefinitionHorizontalAlignment.Center
                        ));
                }
                else
                {
                    base.ColumnDefinitions.Insert(
                        curColumnId,
                        new ColumnDefinition(
                        (IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1],
                        15,
                        ColumnDefinitionHorizontalAlignment.Center
                        ));
                }
            }

            // The count comes from the field list manager, not from ColumnDefinitions.
            return IDFCollectionFieldListManager.Columns().Count;
        }

        public int AddDuration(double duration)
        {
            // First tells whether a new duration row must be inserted at a position; Second holds
            // that position when First is true.
            Pair newDurationPositionPair = IDFCollectionFieldListManager.NewDurationInserted(duration);

            if ((bool)newDurationPositionPair.First == false)
            {
                int curRowId = this.IDFCollectionFieldListManager.AddDuration(duration);
                //tell the observers that an item has been inserted
                ItemAdded(curRowId);
                //get the collection of indices to be used when firing the ItemsChangedEventArgs
                IList itemsToChange = new ArrayList();
                itemsToChange.Add(curRowId);
                int temp = position; //prior position
                // While ItemsChanged is raised, the protected position briefly points at the last
                // row; it is then restored, and the public Position is set to the last row.
                position = this.Count - 1;
                //do the ItemsChangedEventArgs event
                OnItemsChanged(new ItemsChangedEventArgs(Syrofen.Framework.Adapting.ItemChangeType.ItemsAdded, itemsToChange));
                position = this.Count - 1;
                position = temp;
                this.Position = this.Count - 1;
                return Position;
            }
            else
            {
                // The manager reads NewDuration while InsertNew runs, so it must be set before
                // that call.
                position = (int)newDurationPositionPair.Second;
                IDFCollectionFieldListManager.NewDuration = duration;
                return InsertNew();
            }
        }

        /// <summary>
        /// Removes the return event column at 'columnIndex'
        /// </summary>
        /// <param name="columnIndex">the index of the return event column</param>
        public void RemoveReturnEvent(int columnIndex)
        {
            IDFCollectionFieldListManager.RemoveReturnEvent(columnIndex);
        }

        /// <summary>
        /// Removes the 'rowIndex' from the Rainfall durations vector
        /// </summary>
        /// <param name="rowIndex">int rowIndex of the duration to remove from the RainFall durations vector</param>
        public void RemoveDuration(int rowIndex)
        {
            // This routes a single row through the list overload, so the DeletingRange flag and
            // the Commit run for it as well.
            IList indicesToRemove = new ArrayList(1);
            indicesToRemove.Add(rowIndex);
            this.RemoveIndices(indicesToRemove);
        }

        /// <summary>
        /// Removes the selected indices and commits the changes
        /// </summary>
        public override void RemoveIndices()
        {
            base.RemoveIndices();
            Commit();
        }

        /// <summary>
        /// DeletingRange is true only when more than one row is removed at once, and it is reset
        /// before Commit runs.
        /// </summary>
        public override void RemoveIndices(IList aindices)
        {
            //flag the collection when a range of rows is being deleted
            ActiveIDFCollection.DeletingRange = aindices.Count > 1;
            base.RemoveIndices(aindices);
            //reset the flag
            ActiveIDFCollection.DeletingRange = false;
            Commit();
        }

        /// <summary>
        /// Inserts a new Duration in the correct spot
        /// </summary>
        /// <returns>the int representing the position of the added duration</returns>
        public override int AddNew()
        {
            // A new row starts with a duration of 0.0 and goes through the same placement logic as
            // a typed duration.
            return AddDuration(0.0);
        }

        /// <summary>
        /// Extends the CommitModelBase Commit() method to support StormEvents
        /// </summary>
        public override int Commit()
        {
            // The base commit runs first, then the IDF manager commits its own row and column
            // changes.
            int iRetVal = base.Commit();
            IDFCollectionFieldListManager.Commit();

            return iRetVal;
        }


        #endregion

        #region ITableEditorModel Members

        /// <summary>
        /// Gets or sets a value indicating whether the user is permitted to instantiate a new row or column within this <see cref="Syrofen.StormSewer.EditorModel.Collections.StormEvents.IDFTableEditorModel">IDFTableEditorModel</see>.
        /// </summary>
        public override bool AllowNew
        {
            get { return m_boolAllowNew; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is permitted to remove a row or column from this <see cref="Syrofen.StormSewer.EditorModel.Collections.StormEvents.IDFTableEditorModel">IDFTableEditorModel</see>.
        /// </summary>
        public override bool AllowRemove
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.StormEvents.IDFTableEditorModel">IDFTableEditorModel</see> supports editing the label strings of its columns.
        /// </summary>
        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.StormEvents.IDFTableEditorModel">IDFTableEditorModel</see> supports dragging fields to arrange them in a new order.
        /// </summary>
        public override bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.StormEvents.IDFTableEditorModel">IDFTableEditorModel</see> supports sorting using its column definitions.
        /// </summary>
        public override bool SupportsSorting
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the IIDFCollectionFieldListManager
        /// </summary>
        public IIDFCollectionFieldListManager ActiveIDFCollection
        {
            get
            {
                // A hard cast: it throws if the manager is not an IIDFCollectionFieldListManager.
                return (IIDFCollectionFieldListManager)this.CollectionFieldListManager;
            }
        }

        #endregion

        #region EditorModelBase Member Overrides

        /// <summary>
        /// Builds the field definitions for the bound element.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (IsLoaded == false)
            {
                return;
            }
            // Definitions are cleared first so a rebuild does not duplicate them; an empty
            // supported-field set leaves the model with no fields.
            this.FieldDefinitions.Clear();
            //build up the field definitions for the IDF curve collection field list manager
            if (this.CollectionFieldListManager.SupportedFields().Count == 0)
            {
                return;
            }
            else
            {
                //add in the IDF time field definition
                IField dfdefinition = null;
                // The duration column is always read-only, even when the table itself is editable.
                dfdefinition = this.CollectionFieldListManager.Field("IDFCurve_IDFTime");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                    dfdefinition,
                    dfdefinition.Name,
                    ((IEditField)dfdefinition).DefaultValue,
                    NumericPresentationManager[
                        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IDFTime)]
                    )
                    );
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

                // Each return event becomes its own column after the time column; its editability
                // follows IsReadOnly.
                if (this.CollectionFieldListManager is IIDFCollectionFieldListManager)
                {
                    //get the return events
                    IIDFCollectionFieldListManager idfflmanager = (IIDFCollectionFieldListManager)this.CollectionFieldListManager;
                    FieldCollection returnEvents = idfflmanager.Columns();
                    for (int i = 0; i < returnEvents.Count; i++)
                    {
                        this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                            returnEvents[i],
                            returnEvents[i].Name,
                            ((IEditField)returnEvents[i]).DefaultValue,
                            NumericPresentationManager[
                                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IDFReturnEvent)]
                            )
                            );
                        ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = IsReadOnly;
                    }

                    //add in the FieldDefinition_ValueSet event so the data
                    //will be commited when clicked away from
                    for (int i = 0; i < FieldDefinitions.Count; i++)
                    {
                        FieldDefinitionBase fieldDef = (FieldDefinitionBase)FieldDefinitions[i];
                        // The read-only time field also gets the handler, which is harmless
                        // because it is never set by the user.
                        if (IsReadOnly == false)
                        {
                            fieldDef.ValueSet += new EventHandler(FieldDefinition_ValueSet);
                        }
                    }
                }
                else
                {
                    // Without the IDF manager interface, a single intensity column with a NaN
                    // default is used instead of return-event columns.
                    dfdefinition = this.CollectionFieldListManager.Field("IDFCurve_IDFIntensity");
                    this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                        dfdefinition,
                        dfdefinition.Name,
                        double.NaN,
                        NumericPresentationManager[((IDomainField)dfdefinition).FieldType.NumericFormatterName]));
                }
            }

        }


        /// <summary>
        /// Builds the column definitions for the specific IDFCurve data collection managed by 
        /// the <see cref="P:Syrofen.StormSewer.EditorModel.Collections.StormEvents.IDFTableEditorModel.ActiveIDFCollection">ActiveIDFCollection</see>.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            if (IsLoaded == false)
                return;

            // Columns are rebuilt one-to-one from FieldDefinitions, so field definitions must be
            // built first.
            base.ColumnDefinitions.Clear();
            if (this.CollectionFieldListManager.SupportedFields().Count == 0)
                return;

            for (int i = 0; i < this.FieldDefinitions.Count; i++)
            {
                base.ColumnDefinitions.Add(
                    new ColumnDefinition(
                    (IFieldDefinition)this.FieldDefinitions[i],
                    15,
                    ColumnDefinitionHorizontalAlignment.Center
                    ));
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the ActiveIDFCollection as a IDFCollectionFieldListManager
        /// </summary>
        private IIDFCollectionFieldListManager IDFCollectionFieldListManager
        {
            get
            {
                return (IIDFCollectionFieldListManager)this.CollectionFieldListManager;
            }
        }

        /// <summary>
        /// Gets or sets a boolean value telling whether a value change is currently being committed
        /// </summary>
        private bool Refreshing
        {
            get { return m_boolRefreshing; }
            set { m_boolRefreshing = value; }
        }

        /// <summary>
        /// Gets a boolean value telling whether the cell values of the table is read-only or not
        /// </summary>
        private bool IsReadOnly
        {
            get { return m_boolIsReadOnly; }
        }

        /// <summary>
        /// Gets or sets a boolean value telling whether the editor model has been loaded.
        /// </summary>
        private bool IsLoaded
        {
            get { return m_boolIsLoaded; }
            set { m_boolIsLoaded = value; }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Same re-entry guard as Hydro35: Commit can raise ValueSet again while it runs.
        /// </summary>
        void FieldDefinition_ValueSet(object sender, EventArgs e)
        {
            if (Refreshing == false)
            {
                Refreshing = true;
                this.Commit();
                Refreshing = false;
            }
        }

        #endregion
    }


    #endregion
}
