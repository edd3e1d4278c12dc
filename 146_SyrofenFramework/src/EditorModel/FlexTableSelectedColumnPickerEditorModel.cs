/*
 * Holds the columns a flex table currently shows, in display order. InitializeFieldList rebuilds
 * the list from the table element's selected fields and caches the full and solver-specific field
 * sets on the picker manager as the available list does, but it leaves this list unfiltered.
 * ChangeColumnOrder moves the current row one step up or down by swapping field indices between
 * adjacent rows.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.EditorModel
{
    public class FlexTableSelectedColumnPickerEditorModel : FlexTableColumnPickerListViewEditorModelBase
    {
        public FlexTableSelectedColumnPickerEditorModel(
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
            FlexTableColumnPickerElementManager pickerMgr = (FlexTableColumnPickerElementManager) ListManager;

            IList toBeRemovedElements = new System.Collections.ArrayList();
            for (int i = 0; i < pickerMgr.Count; i++)
            {
                toBeRemovedElements.Add(i);
            }
            // All rows are cleared first, so each call rebuilds the list from scratch.
            RemoveIndices(toBeRemovedElements);

            FlexTableColumnDefinitionCollection currentCDC = null;
            if (!(m_flexTableElement.GetTableType() == ControlModel.SelectedTableType))
            {
                currentCDC = m_flexTableElement.GetAvailableFields(ControlModel.SelectedTableType);
            }
            else
            {
                currentCDC = m_flexTableElement.GetAvailableFields(m_flexTableElement.GetTableType());
            }

            pickerMgr.FlexTableColumnDefinitionCollection = currentCDC;
            pickerMgr.AllAvailableFields = currentCDC;

            if (supportsFilterByActiveSolver && domainDataSet != null)
            { 
                // As in the available list, the solver subset is recomputed only when it is
                // missing or the table type changed.
                if (pickerMgr.SolverAvailableFields == null ||
                    m_flexTableElement.GetTableType() != ControlModel.SelectedTableType)
                {
                    {
                        string elementType =
                            FlexTableLibrary.GetActiveNumericalEngineName(domainDataSet,
                                domainDataSet.ScenarioManager.ActiveScenarioID);
                        FlexTableColumnDefinitionCollection solverSpecificFDC =
                            FlexTableLibrary.FilterFieldsByNumericalEngineType(currentCDC, elementType);

                        pickerMgr.SolverAvailableFields = solverSpecificFDC;
                    }
                }
            }

            // Rows follow the order of the element's selected fields, and a selected field with no
            // name match in the current fields is skipped. When the table type changed and no
            // table is being added, this block is skipped and the list stays empty.
            if (addingFlexTable == true ||
                m_flexTableElement.GetTableType() == ControlModel.SelectedTableType)
            {
                int index = -1;
                FlexTableColumnDefinitionCollection selectedCheckedIndices =
                    this.m_flexTableElement.GetSelectedFields();
                for (int i = 0; i < selectedCheckedIndices.Count; ++i)
                {
                    bool found = false;
                    for (int j = 0; j < currentCDC.Count; j++)
                    {
                        if (selectedCheckedIndices[i].Field.Name == currentCDC[j].Field.Name)
                        {
                            index = j;
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        // CurrentElementPos is set to the matched field index before each AddNew
                        // call.
                        pickerMgr.CurrentElementPos = index;
                        AddNew();
                    }
                }
            }

            // The selected list is never left filtered; it always ends up exposing the full field
            // set.
            pickerMgr.IsFiltered = false;
            pickerMgr.FlexTableColumnDefinitionCollection = pickerMgr.AllAvailableFields;
        }

        public override int ElementTypeID
        {
            get { return 0; }
        }


        /// <summary>
        /// Works on the current Position and does not read positions. The rows stay in place while
        /// their ElementPosition values are swapped, so the fields trade rows. Example: with 5
        /// rows, Position 2 and decrease false, rows 2 and 3 swap fields and Position becomes 3.
        /// </summary>
        public override void ChangeColumnOrder(int[] positions, bool decrease)
        {
            int currentPos = this.Position;

            // Moving down from the last row, or up from the first, does nothing.
            if (!decrease)
            {
                if (currentPos == this.ListManager.Count - 1) return;
            }
            else
            {
                if (currentPos == 0) return;
            }

            if (!decrease)
            {
                FlexTableColumnPickerElement cElement =
                    (FlexTableColumnPickerElement) ((FlexTableColumnPickerElementManager) ListManager).ElementAt(
                        Position);
                FlexTableColumnPickerElement nElement =
                    (FlexTableColumnPickerElement) ((FlexTableColumnPickerElementManager) ListManager).ElementAt(
                        Position + 1);
                int temp = cElement.ElementPosition;
                cElement.ElementPosition = nElement.ElementPosition;
                nElement.ElementPosition = temp;
                this.Position = currentPos + 1;

                System.Collections.IList checkedChangedArgs = new System.Collections.ArrayList();
                checkedChangedArgs.Add(currentPos);
                checkedChangedArgs.Add(currentPos + 1);
                // Both rows are reported as modified, once as a general change and once as an
                // image change, because GetIndexOfImageAt depends on the field each row points to.
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, checkedChangedArgs));
                OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, checkedChangedArgs,
                    ListViewItemAttributeChangeType.ImageChanged));
            }
            else
            {
                FlexTableColumnPickerElement cElement =
                    (FlexTableColumnPickerElement) ((FlexTableColumnPickerElementManager) ListManager).ElementAt(
                        Position - 1);
                FlexTableColumnPickerElement pElement =
                    (FlexTableColumnPickerElement) ((FlexTableColumnPickerElementManager) ListManager).ElementAt(
                        Position);
                int temp = pElement.ElementPosition;
                pElement.ElementPosition = cElement.ElementPosition;
                cElement.ElementPosition = temp;
                // The cursor follows the moved field up to the row above.
                this.Position = currentPos - 1;

                System.Collections.IList checkedChangedArgs = new System.Collections.ArrayList();
                checkedChangedArgs.Add(currentPos);
                checkedChangedArgs.Add(currentPos - 1);
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, checkedChangedArgs));
                OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, checkedChangedArgs,
                    ListViewItemAttributeChangeType.ImageChanged));
            }
        }
    }
}
