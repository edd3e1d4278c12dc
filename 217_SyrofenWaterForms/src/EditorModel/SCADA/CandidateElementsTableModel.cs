/*
 * Presents candidate elements as a read-only drawing-navigator table. Rows come from the id
 * collection, labels come from the first field definition, and check boxes, sorting and cell
 * selection are turned off. Replacing the id collection reinitializes the position, and
 * FullRefresh tells listeners to reload every row.
 */
using System;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Mapping.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.SCADA
{
    public class CandidateElementsTableModel : DrawingNavigatorTableEditorModel
    {
        public CandidateElementsTableModel(
            Syrofen.Framework.Application.IDomainApplicationModel domainApplicationModel,
            HmIDCollection hmIdCollection,
            string name
            )
            :
            base(domainApplicationModel, hmIdCollection, name)
        {
        }

        #region Public Members
        public void FullRefresh()
        {
            // An ItemsReset change with an empty list asks views to reload the whole table rather
            // than single items.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }
        public override string GetRowLabelAt(int aindex)
        {
            // Row labels are the first field's value at the row index cast to string, so that
            // field must be positioned and string-valued.
            return (string)((IPositioningFieldDefinition)FieldDefinitions[0]).GetValueAt(aindex);
        }
        /// <summary>
        /// This and the two check-state overrides return false, so no cell can be selected and no
        /// row reports as checked.
        /// </summary>
        public override bool IsSelectable(IFieldDefinition fieldDefinition)
        {
            return false;
        }
        public override bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }
        public override bool GetCheckedAt(int aposition)
        {
            return false;
        }
        /// <summary>
        /// Row positions follow the id collection's order, so the index of an id is its row;
        /// IndexOf decides what an absent id yields.
        /// </summary>
        public int GetPositionFor(int id)
        {
            return HmIDCollection.IndexOf(id);
        }
        #endregion

        #region Public Properties
        public override HmIDCollection HmIDCollection
        {
            get
            {
                return base.HmIDCollection;
            }
            set
            {
                // Position is reinitialized right after the collection is swapped, so it is not
                // left pointing into the old ids.
                base.HmIDCollection = value;
                InitializePosition();
            }
        }
        public override bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }
        public override bool SupportsSorting
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Protected Members
        protected override void InitializeColumnDefinitions()
        {
            // Without an application model no columns are defined. Otherwise the first two base
            // columns get widths of 15 and 8 characters, which needs at least two base columns.
            if (AppModel == null)
            {
                return;
            }
            base.InitializeColumnDefinitions();
            ((ColumnDefinition)ColumnDefinitions[0]).WidthInCharacters = 15;
            ((ColumnDefinition)ColumnDefinitions[1]).WidthInCharacters = 8;
        }
        #endregion
    }
}
