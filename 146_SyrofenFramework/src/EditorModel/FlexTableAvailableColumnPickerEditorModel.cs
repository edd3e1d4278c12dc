/*
 * Fills and refreshes the list of columns a flex table could still show: every available field of
 * the chosen table type that is not already selected. InitializeFieldList rebuilds the list from
 * the table element and caches the full field set and a solver-specific subset on the shared
 * picker manager. FilterAvailableFields rebuilds it later from those cached sets and from the rows
 * of the selected-columns manager. Both clear the list, add field indices through the base
 * AddNewRange and sort, and with solver filtering on they drop rows whose field name is missing
 * from the solver subset.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Framework.EditorModel
{
    public class FlexTableAvailableColumnPickerEditorModel : FlexTableColumnPickerListViewEditorModelBase
    {
        public FlexTableAvailableColumnPickerEditorModel(
            FlexTableColumnPickerElementManager aftColumnPickerManager, FlexTableManagerElement aflexTableElement,
            FlexTableColumnPickerControlModel aflexTableColumnPickerControlModel,
            FlexTableDefinitionEventChannel aflexTableDefinitionEventChannel)
            : base(aftColumnPickerManager, aflexTableElement, aflexTableColumnPickerControlModel,
                aflexTableDefinitionEventChannel)
        {
        }

        public override void InitializeFieldList(bool addingFlexTable, bool supportsFilterByActiveSolver,
            IDomainDataSet domainDataSet)
        {
            // The list manager given to the constructor is used here as a
            // FlexTableColumnPickerElementManager, and the cast throws if it is any other type.
            FlexTableColumnPickerElementManager pickerMgr = (FlexTableColumnPickerElementManager) ListManager;

            // Every current row index is collected and removed in one call, so the rebuild always
            // starts from an empty list.
            IList toBeRemovedElements = new System.Collections.ArrayList();
            for (int i = 0; i < pickerMgr.Count; i++)
            {
                toBeRemovedElements.Add(i);
            }
            RemoveIndices(toBeRemovedElements);

            FlexTableColumnDefinitionCollection currentCDC = null;
            // Both branches end up asking for the fields of the selected table type, because in
            // the else branch the element's own type equals it.
            if (!(m_flexTableElement.GetTableType() == ControlModel.SelectedTableType))
            {
                currentCDC = m_flexTableElement.GetAvailableFields(ControlModel.SelectedTableType);
            }
            else
            {
                currentCDC = m_flexTableElement.GetAvailableFields(m_flexTableElement.GetTableType());
            }

            // The same collection becomes both the display collection and the cached full set,
            // which later lookups by ElementPosition index into.
            pickerMgr.FlexTableColumnDefinitionCollection = currentCDC;
            pickerMgr.AllAvailableFields = currentCDC;

            if (supportsFilterByActiveSolver && domainDataSet != null)
            {
                // The solver subset is computed only when none is cached or the selected table
                // type differs from the element's, so an unchanged type reuses the earlier subset.
                if (pickerMgr.SolverAvailableFields == null ||
                    m_flexTableElement.GetTableType() != ControlModel.SelectedTableType)
                {
                    {
                        // The active numerical engine of the active scenario decides which fields
                        // are kept in the solver subset.
                        string elementType =
                            FlexTableLibrary.GetActiveNumericalEngineName(domainDataSet,
                                domainDataSet.ScenarioManager.ActiveScenarioID);
                        FlexTableColumnDefinitionCollection solverSpecificFDC =
                            FlexTableLibrary.FilterFieldsByNumericalEngineType(currentCDC, elementType);

                        pickerMgr.SolverAvailableFields = solverSpecificFDC;
                    }
                }
            }

            System.Collections.ArrayList addedElements = new System.Collections.ArrayList(currentCDC.Count);
            int numElements = 0;
            // These are the fields the flex table already shows; the Label entry below is added to
            // this same collection.
            FlexTableColumnDefinitionCollection selectedCheckedIndices =
                this.m_flexTableElement.GetSelectedFields();

            //make sure 'Label' is in the selected fields' collection when adding a new FlexTable.
            if ((addingFlexTable == true) && (selectedCheckedIndices.Count == 0))
            {
                int labelField = -1;

                // Looks for the first field named exactly Label; if there is none, nothing is
                // added.
                for (int i = 0; i < currentCDC.Count; ++i)
                {
                    if (currentCDC[i].Field.Name == "Label")
                    {
                        labelField = i;
                        break;
                    }
                }

                if (labelField > -1)
                {
                    selectedCheckedIndices.Add(currentCDC[labelField]);
                }
            }

            // Rows are added only for a new table or when the table type is unchanged; otherwise
            // the list stays empty. Example: with fields A, Label, B and a new table with no
            // selection, Label becomes selected, so indices 0 and 2 are added.
            if (addingFlexTable == true ||
                m_flexTableElement.GetTableType() == ControlModel.SelectedTableType)
            {
                for (int i = 0; i < currentCDC.Count; ++i)
                {
                    bool found = false;
                    for (int j = 0; j < selectedCheckedIndices.Count; j++)
                    {
                        // Fields are matched by name here, while FilterAvailableFields matches
                        // them by Id.
                        if (selectedCheckedIndices[j].Field.Name == currentCDC[i].Field.Name)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        addedElements.Add(i);
                        numElements++;
                    }
                }
            }
          
            // This is the base class's ArrayList overload: each entry is an index into the
            // available fields of the selected table type, and the position moves to the last
            // added row.
            AddNewRange(addedElements, true);

            // Sorting reorders the rows, so the position is reset to the first row afterwards.
            if (this.Count > 0)
            {
                Sort();

                this.OnPositionChanged(0);

            }

            // The filtering state comes from the control model here, not from a method argument.
            if (SupportsFieldFiltering)
            {
                pickerMgr.IsFiltered = this.ControlModel.FilterFieldsByActiveSolver;
                if (pickerMgr.IsFiltered)
                {
                    pickerMgr.FlexTableColumnDefinitionCollection = pickerMgr.SolverAvailableFields;
                }
                else
                {
                    pickerMgr.FlexTableColumnDefinitionCollection = pickerMgr.AllAvailableFields;
                }

                if (pickerMgr.IsFiltered)
                {
                    // The list is reused to collect row indices to remove, and removal waits until
                    // the scan ends so that the indices stay valid while rows are read.
                    addedElements.Clear();
                    for (int k = 0; k < this.Count; k++)
                    {
                        FlexTableColumnPickerElement cPicker = pickerMgr.ElementAt(k) as FlexTableColumnPickerElement;

                        if (cPicker != null)
                        {
                            bool found = false;
                            // ElementPosition indexes the full field set, so the field is looked
                            // up there and then checked by name against the solver subset.
                            IField cField = pickerMgr.AllAvailableFields[cPicker.ElementPosition].Field;

                            for (int i = 0; i < pickerMgr.SolverAvailableFields.Count; i++)
                            {
                                if (cField.Name == pickerMgr.SolverAvailableFields[i].Field.Name)
                                {
                                    found = true;
                                    break;
                                }
                            }

                            if (found == false)
                            {
                                addedElements.Add(k);
                            }
                        }
                    }

                    if (addedElements.Count > 0)
                    {
                        RemoveIndices(addedElements);
                    }
                }
            }
        }

        public override int ElementTypeID
        {
            get { return 0; }
        }

        /// <summary>
        /// Returns the labels of the rows in current list order, one entry per row.
        /// </summary>
        public string[] GetAvailableFieldNames()
        {
            string[] availableFields = new string[this.ListManager.Count];

            for (int i = 0; i < availableFields.Length; i++)
            {
                availableFields[i] =
                    ((FlexTableColumnPickerElementManager) this.ListManager).ElementAt(i).Label;
            }

            return availableFields;
        }

        /// <summary>
        /// Rebuilds the list from the cached full field set without asking the table element again.
        /// It leaves out the fields that currently sit in selectedFieldsManager, then applies or
        /// clears the solver filter according to filterFieldsByActiveSolver.
        /// </summary>
        public void FilterAvailableFields(bool addingFlexTable, IDomainDataSet domainDataSet,
            bool supportsFilterByActiveSolver, bool filterFieldsByActiveSolver,
            FlexTableColumnPickerElementManager selectedFieldsManager)
        {
            FlexTableColumnPickerElementManager pickerMgr = (FlexTableColumnPickerElementManager) ListManager;

            IList toBeRemovedElements = new System.Collections.ArrayList();
            for (int i = 0; i < pickerMgr.Count; i++)
            {
                toBeRemovedElements.Add(i);
            }
            RemoveIndices(toBeRemovedElements);

            FlexTableColumnDefinitionCollection currentCDC = pickerMgr.AllAvailableFields;

            FlexTableColumnDefinitionCollection selectedFields =
                new FlexTableColumnDefinitionCollection(selectedFieldsManager.Count);

            // Each selected row is turned back into its definition through its ElementPosition in
            // the selected manager's own full field set.
            for (int i = 0; i < selectedFieldsManager.Count; i++)
            {
                FlexTableColumnPickerElement sfcp =
                    (FlexTableColumnPickerElement) selectedFieldsManager.ElementAt(i);
                selectedFields.Add(selectedFieldsManager.AllAvailableFields[sfcp.ElementPosition]);
            }

            System.Collections.ArrayList addedElements = new System.Collections.ArrayList(currentCDC.Count);
            int numElements = 0;

            // Rows are re-added only if the list had rows before it was cleared; a list that was
            // already empty stays empty.
            if (toBeRemovedElements.Count > 0)
            {
                if (addingFlexTable == true ||
                    m_flexTableElement.GetTableType() == ControlModel.SelectedTableType)
                {
                    for (int i = 0; i < currentCDC.Count; ++i)
                    {
                        bool found = false;
                        for (int j = 0; j < selectedFields.Count; j++)
                        {
                            // Fields are matched by Id here, not by name.
                            if (selectedFields[j].Field.Id == currentCDC[i].Field.Id)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            addedElements.Add(i);
                            numElements++;
                        }
                    }
                }
            }

            if (supportsFilterByActiveSolver)
            {
                // The position event is fired only when no filter follows; with a filter, rows are
                // removed below and Position is then set to 0.
                AddNewRange(addedElements, !filterFieldsByActiveSolver);
                pickerMgr.IsFiltered = filterFieldsByActiveSolver;

                if (filterFieldsByActiveSolver)
                {
                    pickerMgr.FlexTableColumnDefinitionCollection = pickerMgr.SolverAvailableFields;
                }
                else
                {
                    pickerMgr.FlexTableColumnDefinitionCollection = pickerMgr.AllAvailableFields;
                }

                if (pickerMgr.IsFiltered)
                {
                    addedElements.Clear();
                    // Row indices are collected during the scan and removed together afterwards,
                    // so each index still refers to the row that was checked.
                    for (int i = 0; i < this.Count; i++)
                    {
                        FlexTableColumnPickerElement cPicker = pickerMgr.ElementAt(i) as FlexTableColumnPickerElement;

                        if (cPicker != null)
                        {
                            bool found = false;
                            IField cField = pickerMgr.AllAvailableFields[cPicker.ElementPosition].Field;

                            for (int k = 0; k < pickerMgr.SolverAvailableFields.Count; k++)
                            {
                                if (cField.Name == pickerMgr.SolverAvailableFields[k].Field.Name)
                                {
                                    found = true;
                                    break;
                                }
                            }

                            if (found == false)
                            {
                                addedElements.Add(i);
                            }
                        }
                    }

                    if (addedElements.Count > 0)
                    {
                        RemoveIndices(addedElements);
                    }

                    this.Position = 0;
                }
            }
            else
            {
                AddNewRange(addedElements, true);
            }

            if (this.Count > 0)
            {
                Sort();
                this.OnPositionChanged(0);
            }
        }

        #region FlexTableColumnPickerListViewEditorModelBase Overloads

        /// <summary>
        /// Keeps the list sorted after rows are moved in from another picker. The position from
        /// before the add is restored after sorting, which keeps the index but not necessarily the
        /// row that stood there.
        /// </summary>
        public override int AddNewRange(int[] positions, FlexTableColumnPickerElementManager asourceMgr,
            bool afirePositionEvent)
        {
            int positioCache = this.Position;

            int retVal = base.AddNewRange(positions, asourceMgr, afirePositionEvent);

            Sort();
            this.Position = positioCache;

            return this.Position;
        }

        /// <summary>
        /// Sorts the underlying manager and raises ItemsReset with no indices, so listeners reload
        /// every row instead of tracking the ones that moved.
        /// </summary>
        public override void Sort()
        {
            this.FlexTableColumnPickerElementManager.Sort();
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new System.Collections.ArrayList(0)));
        }

        #endregion
    }
}
