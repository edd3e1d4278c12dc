/*
 * Presents the selected elements of a post-calculation processor as a list view whose rows are
 * read from the manager passed to the constructor. Rows can only be viewed or removed: adding,
 * editing, sorting, checkboxes and label editing all report unsupported. Each single-row removal
 * is committed at once through the manager for the stored processor element. Field definitions
 * come from the manager's first two supported fields, and the columns then look those definitions
 * up by name.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;
using Syrofen.Framework.EditorModel;

namespace Syrofen.Mapping.Adapting
{
    public class PostCalculationProcessorSelectedElementsListViewEditorModel : SelectableDisconnectedObjectEditorModelBase, IListViewEditorModel
    {
        #region Class

        /// <summary>
        /// Field definition for one row: it yields the field's default null value when no row is
        /// current, otherwise the attribute value at that row.
        /// </summary>
        private class PostCalculationProcessorSelectedElementFieldDefinition : FieldDefinition
        {
            public PostCalculationProcessorSelectedElementFieldDefinition(IElementEditorModel editorModel, IField field, string name)
                : base(editorModel, field, name)
            {
            }

            public override Object GetValueAt(int position)
            {
                if (position == ElementEditorModelBase.NO_POSITION)
                    return this.DefaultNullValue();

                return this.GetAttributeValue(position);
            }
        }

        #endregion

        #region Fields

        // Stores the post-calculation processor element whose selected elements are edited.
        private Mapping.Support.PostCalculationProcessorElement m_postCalculationProcessorElement;

        // Allow to remove items.
        private bool m_allowRemove = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates PostCalculationProcessorSelectedElementsListViewEditorModel object.
        /// </summary>
        public PostCalculationProcessorSelectedElementsListViewEditorModel(PostCalculationProcessorElement postCalculationProcessorElement,
            PostCalculationProcessorSelectedElementsManager manager, NumericPresentationManager npm)
            : base("PostCalculationProcessorSelectedElementsListViewEditorModel", manager, npm)
        {
            m_postCalculationProcessorElement = postCalculationProcessorElement;
            // Columns are built here from the field definitions named Label and
            // DomainElementTypeLabel.
            InitializeColumnDefinitions();
        }

        #endregion

        #region IListEditorModel Implementation

        public HmIDCollection SelectedElementIDs
        {
            get
            {
                // Clears and refills ElementIds from the manager's current elements on every read,
                // so the result reflects the manager at that moment. Each element is cast to
                // PostCalculationProcessorSelectedElement, so the list must hold only that type.
                System.Collections.IList results = PostCalculationProcessorSelectedElementsManager.Elements();
                ElementIds.Clear();
                for (int i = 0; i < results.Count; i++)
                {
                    PostCalculationProcessorSelectedElement result =
                        (PostCalculationProcessorSelectedElement)results[i];
                    ElementIds.Add(result.ElementID);
                }

                return ElementIds;
            }
        }

        public override bool SupportsSorting
        {
            get { return false; }
        }

        public bool SupportsRowLabelEditing
        {
            get { return false; }
        }

        public bool SupportsCheckBoxes
        {
            get { return false; }
        }

        public override bool AllowNew
        {
            get { return false; }
            set { base.AllowNew = value; }
        }

        public override bool AllowEdit
        {
            get { return false; }
            set { base.AllowEdit = value; }
        }

        /// <summary>
        /// This is the only permission kept in this model; AllowNew and AllowEdit always read false
        /// even though their setters still pass the value to the base.
        /// </summary>
        public override bool AllowRemove
        {
            get { return m_allowRemove; }
            set { m_allowRemove = value; }
        }

        public int ElementTypeID
        {
            get { return 0; }
        }

        public int ElementId
        {
            // Reports the current row position, not an element ID.
            get { return this.Position; }
        }

        /// <summary>
        /// Removes all items from the list.
        /// </summary>
        public void RemoveAll()
        {
            // Deletes at index 0 until Count reaches zero, so three rows mean three Delete(0)
            // calls. One ItemsRemoved event with an empty list follows, and unlike
            // RemoveElementIndex no commit is made here.
            while (PostCalculationProcessorSelectedElementsManager.Count > 0)
            {
                PostCalculationProcessorSelectedElementsManager.Delete(0);
            }

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, new System.Collections.ArrayList()));
        }

        /// <summary>
        /// Determines if this editor model is in a valid state for commital.
        /// </summary>
        /// <returns>True if it is valid false if not.</returns>
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Commits the model.
        /// </summary>
        /// <returns>The IDs returned by the manager on commit.</returns>
        public HmIDCollection CommitChanges()
        {
            // Passes the stored processor element so the manager commits the selection for that
            // element.
            return PostCalculationProcessorSelectedElementsManager.CommitChanges(PostCalculationProcessorElement);
        }

        public bool GetCheckedAt(int position)
        {
            return false;
        }

        public int GetIndexOfImageAt(int position)
        {
            return 0;
        }

        public bool SetRowLabelAt(int position, string label)
        {
            return false;
        }

        public bool SetCheckedAt(int position, bool isChecked)
        {
            return false;
        }

        public override string GetRowLabelAt(int index)
        {
            // Row labels are the values of the Label field definition at the given row, cast to
            // string.
            return (string)((IPositioningFieldDefinition)this.FieldDefinitionNamed("Label")).GetValueAt(index);
        }

        #endregion

        #region EditorModelBase Overrides

        protected override void RemoveElementIndex(int index)
        {
            base.RemoveElementIndex(index);
            // Commits right after the base removes the row, so each removal reaches the manager
            // immediately.
            CommitChanges();
        }

        protected override void InitializeFieldDefinitions()
        {
            IField field = null;
            FieldCollection fields = ElementManager.SupportedFields();

            // Fields are taken by position, so the manager must supply at least two. Their names
            // must be Label and DomainElementTypeLabel for the column lookups to find them.
            field = fields[0];
            FieldDefinitions.Add(new PostCalculationProcessorSelectedElementFieldDefinition(this, field, field.Name));

            field = fields[1];
            FieldDefinitions.Add(new PostCalculationProcessorSelectedElementFieldDefinition(this, field, field.Name));
        }

        protected override void InitializeColumnDefinitions()
        {
            // Clearing first keeps the columns from being added twice if this runs again.
            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DomainElementTypeLabel"), 15));
        }

        #endregion

        #region Properties

        private PostCalculationProcessorElement PostCalculationProcessorElement
        {
            get { return m_postCalculationProcessorElement; }
        }

        private PostCalculationProcessorSelectedElementsManager PostCalculationProcessorSelectedElementsManager
        {
            // Relies on ElementManager being the PostCalculationProcessorSelectedElementsManager
            // given to the constructor; any other manager type makes this cast throw.
            get { return (PostCalculationProcessorSelectedElementsManager)ElementManager; }
        }

        #endregion
    }
}
