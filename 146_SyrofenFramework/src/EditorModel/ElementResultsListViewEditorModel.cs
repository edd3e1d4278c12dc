using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Framework.EditorModel
{
	/// <summary>
	/// List of elements shown in a result, with a single read-only label column; removing a row
	/// only takes it out of the view.
	/// </summary>
	public class ElementResultsListViewEditorModel : DomainElementEditorModelBase, IListViewEditorModel
	{
        public ElementResultsListViewEditorModel(HmIDCollection ids, IModelingElementManager manager,
        NumericPresentationManager npm, IDomainProject project)
            : base("ElementResultsListViewEditorModel", 0, manager, npm, new DomainElementEventChannel(),
            new UndoManager(10), project)
		{
            ElementIds = ids;
            // The ids must be assigned before the position is initialized, so the position refers
            // to this collection.
            InitializePosition();

            InitializeColumnDefinitions();
        }

        /// <summary>
        /// The elements have already been removed from the engine, so no elements can be 
        /// removed here.  Just update the viewing collection.
        /// </summary>
        public override void RemoveIndices(IList aindices)
        {
            // Every index is removed from the view, and the event reports the whole list
            // it was given.
            if (aindices.Count == 0)
            {
                return;
            }

            //  Remove from the View List, highest index first so the remaining indices stay valid
            ArrayList sorted = new ArrayList(aindices);
            sorted.Sort();
            for (int i = sorted.Count - 1; i >= 0; i--)
            {
                ElementIds.RemoveAt((int)sorted[i]);
            }

            // Notify anybody who is interested of this change
            OnItemsChanged(new Syrofen.Framework.Adapting.ItemsChangedEventArgs(Syrofen.Framework.Adapting.ItemChangeType.ItemsRemoved, aindices));
        }

        /// <summary>
        /// Get the label from the field at the row index and return the value as a string
        /// </summary>
        public String GetRowLabelAt(Int32 aindex)
        {
            // Throws if the label field is missing or its value is not a string.
            return (String)((IPositioningFieldDefinition)FieldDefinitionNamed("Label")).GetValueAt(aindex);
        }

        /// <summary>
        /// ElementResultsListViewEditorModels are readonly
        /// </summary>
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        /// <summary>
        /// ElementResultsListViewEditorModels do not support images
        /// </summary>
        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        /// <summary>
        /// ElementResultsListViewEditorModels do not have checkboxes
        /// </summary>
        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        /// <summary>
        /// ElementResultsListViewEditorModels do not have checkboxes
        /// </summary>
        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        /// <summary>
        /// You cannot add new elements using the ElementResultsListViewEditorModel
        /// </summary>
        public override Boolean AllowNew
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// You cannot edit using the ElementResultsListViewEditorModel
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// You can remove the underlying object using the ElementResultsListViewEditorModel
        /// </summary>
        public override bool AllowRemove
        {
            // Removing is allowed even though editing is not, since removal only drops the row
            // from the view.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Does not support sorting of the items in the row
        /// </summary>
        public bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Does not support column reordering using drag and drop
        /// </summary>
        public bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Does not support row reordering using drag and drop
        /// </summary>
        public bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Does not support row height resizing by the user
        /// </summary>
        public bool SupportsRowHeightResizing
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Does not support label editing of the columns
        /// </summary>
        public bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Does support column resizing
        /// </summary>
        public bool SupportsColumnWidthResizing
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Hides any column list on the base and is created lazily on first use.
        /// </summary>
        public IList ColumnDefinitions
        {
            get
            {
                if (m_listColumnDefinitions == null)
                {
                    m_listColumnDefinitions = new ArrayList(1);
                }

                return m_listColumnDefinitions;
            }
        }

        private IList m_listColumnDefinitions = null;

        /// <summary>
        /// ElementResultsListViewEditorModels do not have checkboxes
        /// </summary>
        public Boolean SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Is the label of the elements in the list view editable?
        /// </summary>
        public Boolean SupportsRowLabelEditing
        {
            get
            {
                return false;
            }
        }

        #region DomainElementEditorModelBase overrides

        protected override void InitializeElementIds()
        {
            // Starts empty; the constructor then replaces this with the ids it was given.
            ElementIds = new HmIDCollection();
        }

        protected override void InitializeFieldDefinitions()
        {
            // Uses the label field of domain element type 0 and marks it read-only.
            IField label = Manager.DomainDataSet.FieldManager.ModelingElementField(
                    "Label", ModelingElementType.DomainElement, 0);

            FieldDefinitions.Add(new DomainFieldDefinition(this, label, label.Name, (label as IEditField).DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        }

        #endregion

        #region Additional Private

        private void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
        }

        #endregion
    }
}
