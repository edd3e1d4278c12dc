/*
 * Turns the hydrograph list into a read-only picker whose rows carry check boxes. Check state
 * lives only in this object, in a map built on first use from the element id at a row to a flag,
 * not on the elements. SetCheckedAt writes to the map and raises a change event for that row.
 * GetCheckedAt reads the flag back and reports unchecked for ids never set.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Hydrology
{
    public class CompareHydrographListViewEditorModel : HydrographListViewEditorModel
    {
        #region Constructors

        public CompareHydrographListViewEditorModel(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel)
            : base(manager, npm, channel, undomanager, aapplicationmodel)
        {
        }

        #endregion

        #region Public methods

        public override bool SetCheckedAt(int aposition, bool aboolchecked)
        {

            // Adds the id on its first check and overwrites the flag after that; unchecking stores
            // false rather than removing the entry.
            if (!CheckMap.ContainsKey(ElementIdAt(aposition)))
            {
                CheckMap.Add(this.ElementIdAt(aposition), aboolchecked);
            }
            else
            {
                CheckMap[this.ElementIdAt(aposition)] = aboolchecked;
            }

            // Tells listeners that only the one row at aposition changed, and only its check mark;
            // the method returns true in every case.
            OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] {aposition}),
                                                             ListViewItemAttributeChangeType.CheckChanged));

            return true;
        }

        public override bool GetCheckedAt(int aposition)
        {
            if (!CheckMap.ContainsKey(ElementIdAt(aposition)))
            {
                return false;
            }
            return CheckMap[this.ElementIdAt(aposition)];
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Rows can't be added, edited, removed or relabelled here, so the check box is the only
        /// change a user can make.
        /// </summary>
        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return false; }
        }

        public override bool AllowRemove
        {
            get { return false; }
        }

        public override bool SupportsCheckBoxes
        {
            get { return true; }
        }

        public override bool SupportsRowLabelEditing
        {
            get { return false; }
        }

        #endregion

        #region Protected methods

        protected override void InitializeColumnDefinitions()
        {
            // Two columns, the label and the hydrograph tag, with widths 20 and 10.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Hydrographs_Tag"), 10));
        }

        #endregion

        #region Private properties

        IDictionary<int, bool> CheckMap
        {
            get
            {
                // Built on first access, so callers never see a null map.
                if (m_checkMap == null)
                {
                    m_checkMap = new Dictionary<int, bool>();
                }
                return m_checkMap;
            }
        }

        #endregion

        #region Private data members
        IDictionary<int, bool> m_checkMap;
        #endregion
    }
}
