/*
 * Presents a fixed seven-row, two-column read-only list describing the synchronization details of
 * the element selected in a domain editor model. The constructor builds localized row labels, then
 * two field definitions (row labels and per-row summaries), then one column per field. That order
 * matters because the label field wraps the row label list and the columns index into the field
 * list. It subscribes to the domain editor model: a position change resets all rows, and an item
 * modification commits the domain model and reports every row modified. Editing, adding, removing,
 * checking, sorting and reordering are all turned off; only column width resizing is allowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;


namespace Syrofen.Framework.EditorModel
{
    public class SynchronizationDetailListViewEditorModel : IListViewEditorModel
    {

        #region Construction

        /// <summary>
        /// Stores the collaborators before initializing, because InitializeFieldDefinitions
        /// subscribes to the editor model and passes all three on to the detail field.
        /// </summary>
        public SynchronizationDetailListViewEditorModel(ISupportElementManager amanagerSupport,
                                        IDomainElementEditorModel aeditormodelDomain,
                                        IApplicationModel aapplicationModel)
        {
            m_managerSupport = amanagerSupport;
            m_editormodelDomain = aeditormodelDomain;
            m_applicationModel = aapplicationModel;

            InitializeRowLabels();
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }

        #endregion

        #region IListViewEditorModel Implementation

        #region Methods

        /// <summary>
        /// Builds the index list 0 to Count-1 (0 through 6). It then raises ItemsReset with
        /// FieldsChanged so views reload every row and re-read the field values.
        /// </summary>
        public void Refresh()
        {
            IList alistint = new System.Collections.ArrayList(Count);

            for (int i = 0; i < Count; i++)
            {
                alistint.Add(i);
            }
            OnItemsChanged(new ListViewItemsChangedEventArgs(Syrofen.Framework.Adapting.ItemChangeType.ItemsReset,
                alistint, Syrofen.Framework.Adapting.ListViewItemAttributeChangeType.FieldsChanged));
        }

        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        public bool SupportsRowLabelEditing
        {
            get { return false; }
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        public bool SupportsCheckBoxes
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Row labels come from the first field definition, which returns RowLabels[aindex]; for
        /// example, index 2 yields the date-modified label. An index outside 0 to 6 throws from the
        /// underlying ArrayList.
        /// </summary>
        public string GetRowLabelAt(int aindex)
        {
            IPositioningFieldDefinition fd = (IPositioningFieldDefinition)(FieldDefinitions[0]);
            return (string)fd.GetValueAt(aindex);
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        /// <summary>
        /// Filled once in the constructor with two columns. The list itself is returned, not a
        /// copy.
        /// </summary>
        public IList ColumnDefinitions
        {
            get { return m_listColumnDefinitions; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        #endregion

        #region Events

        public event FormatChangeHandler FormatChanged;
        public event ItemsChangedEventHandler ItemsChanged;
        public event PositionChangeHandler PositionChanged;

        #endregion

        #endregion

        #region ITableEditorModel Implementation

        #region Methods

        public string Validate()
        {
            return null;
        }

        #endregion

        #region Properties

        public bool AllowNew
        {
            get { return false; }
        }

        /// <summary>
        /// Fixed at 7 to match the seven entries InitializeRowLabels adds. Every index list raised
        /// to the view is built from this count, so a row label added without raising it would
        /// never be reported.
        /// </summary>
        public int Count
        {

            get
            {
                return 7;
            }
        }

        public bool AllowRemove
        {
            get { return false; }
        }

        /// <summary>
        /// Always 0, and assigning it has no effect; this list keeps no current row of its own.
        /// </summary>
        public int Position
        {
            get { return 0; }
            set { }
        }

        #endregion

        #endregion

        #region IEditorModel Implementation

        #region Methods

        public int AddNew()
        {
            return 0;
        }

        #endregion

        #region Properties

        public bool AllowEdit
        {
            get { return false; }
        }

        #endregion

        #endregion

        #region ICommitModel Implementation

        #region Methods

        public void RemoveIndices(IList aindices)
        {

        }

        /// <summary>
        /// Does nothing and reports 0. The commit that matters is made on the domain editor model
        /// inside EditorModel_ItemsChanged.
        /// </summary>
        public int Commit()
        {
            return 0;
        }

        #endregion

        #region Properties

        public bool IsDirty
        {
            get { return false; }
        }

        #endregion

        #endregion

        #region ILabeled Implementation

        #region Properties

        /// <summary>
        /// Caption of the whole list, taken from the text table under a fixed key.
        /// </summary>
        public string Label
        {
            get { return TextManager.Current["LibraryElementSummary"]; }
        }
        #endregion

        #endregion

        #region IDisposable Implementation

        public void Dispose()
        {
        }

        #endregion

        #region IEditableObject Implementation

        #region Methods

        public void EndEdit()
        {

        }

        public void CancelEdit()
        {

        }

        public void BeginEdit()
        {

        }

        #endregion

        #endregion

        #region Private Initialize

        /// <summary>
        /// Reads six localized labels once into fields, then appends seven entries in display
        /// order. The seventh, the engineering reference label, is looked up from the text table at
        /// this moment rather than cached in a field. Because both columns are indexed by the same
        /// position, this order fixes which summary position each label sits beside.
        /// </summary>
        private void InitializeRowLabels()
        {
            m_stringIDRowLabel = TextManager.Current["synchronizationIDRowLabel"];
            m_stringLabelRowLabel = TextManager.Current["synchronizationLabelRowLabel"];
            m_stringDateModifiedRowLabel = TextManager.Current["synchronizationDateModifiedRowLabel"];
            m_stringSourceRowLabel = TextManager.Current["synchronizationSourceRowLabel"];
            m_stringLibraryDateModified = TextManager.Current["synchronizationLibraryDateModifiedRowLabel"];
            m_stringStatusRowLabel = TextManager.Current["synchronizationStatusRowLabel"];

            RowLabels.Add(IDRowLabel);
            RowLabels.Add(LabelRowLabel);
            RowLabels.Add(DateModifiedRowLabel);
            RowLabels.Add(SourceRowLabel);
            RowLabels.Add(LibraryDateModified);
            RowLabels.Add(StatusRowLabel);
            RowLabels.Add(EngineeringReferenceGuidLabel);
        }

        /// <summary>
        /// Subscribes to the domain editor model, then adds the fields. Index 0 must be the row
        /// label field built over RowLabels and index 1 the detail summary field, because
        /// GetRowLabelAt and InitializeColumnDefinitions depend on those positions.
        /// </summary>
        private void InitializeFieldDefinitions()
        {
            EditorModel.PositionChanged += EditorModel_PositionChanged;

            EditorModel.ItemsChanged += EditorModel_ItemsChanged;

            FieldDefinitions.Add(new SynchronizationRowLabelFieldDefinition(RowLabels));
            FieldDefinitions.Add(new SynchronizationDetailFieldDefinition(SupportElementManager, EditorModel, ApplicationModel));
        }

        private void InitializeColumnDefinitions()
        {
            // Both casts succeed because each field class added above implements IFieldDefinition.
            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)(FieldDefinitions[0]), 25));
            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)(FieldDefinitions[1]), 25));
        }

        #endregion

        #region Private Event Fires

        private void OnFormatChanged(FormatChangeEventArgs e)
        {
            if (FormatChanged != null)
                FormatChanged(this, e);
        }

        private void OnPositionChanged(PositionEventArgs e)
        {
            if (PositionChanged != null)
                PositionChanged(this, e);
        }

        /// <summary>
        /// Every row-change notification to the view passes through here; with no subscribers
        /// attached, it does nothing.
        /// </summary>
        private void OnItemsChanged(ItemsChangedEventArgs e)
        {
            if (ItemsChanged != null)
                ItemsChanged(this, e);
        }

        #endregion

        #region Private Properties

        private Syrofen.Domain.ISupportElementManager SupportElementManager
        {
            get { return m_managerSupport; }
        }

        private Syrofen.Framework.Adapting.IDomainElementEditorModel EditorModel
        {
            get { return m_editormodelDomain; }
        }

        private IList FieldDefinitions
        {
            get { return m_listFieldDefinitions; }
        }

        private IApplicationModel ApplicationModel
        {
            get { return m_applicationModel; }
        }


        private string IDRowLabel
        {
            get
            {
                return m_stringIDRowLabel;
            }
        }

        private string LabelRowLabel
        {
            get
            {
                return m_stringLabelRowLabel;
            }
        }

        private string DateModifiedRowLabel
        {
            get
            {
                return m_stringDateModifiedRowLabel;
            }
        }

        private string SourceRowLabel
        {
            get
            {
                return m_stringSourceRowLabel;
            }
        }

        private string LibraryDateModified
        {
            get
            {
                return m_stringLibraryDateModified;
            }
        }

        private string StatusRowLabel
        {
            get
            {
                return m_stringStatusRowLabel;
            }
        }

        private string EngineeringReferenceGuidLabel
        {
            get
            {
                return TextManager.Current["EngineeringReferenceField"];
            }
        }

        private IList RowLabels
        {
            get
            {
                return m_listRowLabels;
            }
        }

        /// <summary>
        /// Set while EditorModel_ItemsChanged is committing the domain model, so that a nested
        /// ItemsModified raised during that commit is ignored.
        /// </summary>
        private bool EditorModelCommitting
        {
            get
            {
                return m_boolEditorModelCommitting;
            }
            set
            {
                m_boolEditorModelCommitting = value;
            }
        }

        #endregion

        #region Private Event Handlers

        /// <summary>
        /// A position change in the domain editor model can change its ElementId, which the detail
        /// field reads, so all seven rows are reported reset. Unlike Refresh, no field-change flag
        /// is passed.
        /// </summary>
        private void EditorModel_PositionChanged(object aobject, Framework.Adapting.PositionEventArgs apea)
        {
            IList alistint = new System.Collections.ArrayList(Count);

            for (int i = 0; i < Count; i++)
            {
                alistint.Add(i);
            }
            OnItemsChanged(new Syrofen.Framework.Adapting.ItemsChangedEventArgs(Syrofen.Framework.Adapting.ItemChangeType.ItemsReset,
                alistint));
        }

        /// <summary>
        /// Only ItemsModified is acted on; resets, additions and removals raised by the domain
        /// model are ignored here.
        /// </summary>
        private void EditorModel_ItemsChanged(object aobject, Framework.Adapting.ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                if (!EditorModelCommitting) // To avoid infinite recursive calling of EditorModel_ItemsChanged() with EditorModel.Commit()
                {
                    EditorModelCommitting = true;

                    try
                    {
                        EditorModel.Commit();

                        // After a successful commit, all seven rows are reported modified so the
                        // view re-reads the summaries.
                        IList alistint = new System.Collections.ArrayList(Count);

                        for (int i = 0; i < Count; i++)
                        {
                            alistint.Add(i);
                        }
                        OnItemsChanged(new Syrofen.Framework.Adapting.ItemsChangedEventArgs(Syrofen.Framework.Adapting.ItemChangeType.ItemsModified,
                            alistint));
                    }
                    finally
                    {
                        // Cleared in finally so that a Commit that throws does not leave the guard
                        // set and block every later modification.
                        EditorModelCommitting = false;
                    }
                }
            }
        }

        #endregion

        #region Variables

        private Syrofen.Domain.ISupportElementManager m_managerSupport;
        private Syrofen.Framework.Adapting.IDomainElementEditorModel m_editormodelDomain;
        private Syrofen.Framework.Application.IApplicationModel m_applicationModel;

        #endregion

        #region Variables

        /// <summary>
        /// The initial capacities of 2, 2 and 7 match the two fields, the two columns and the seven
        /// row labels; they are capacities only, and the lists can still grow.
        /// </summary>
        private IList m_listFieldDefinitions = new System.Collections.ArrayList(2);
        private IList m_listColumnDefinitions = new System.Collections.ArrayList(2);
        private IList m_listRowLabels = new System.Collections.ArrayList(7);
        private string m_stringIDRowLabel = string.Empty;
        private string m_stringLabelRowLabel = string.Empty;
        private string m_stringDateModifiedRowLabel = string.Empty;
        private string m_stringSourceRowLabel = string.Empty;
        private string m_stringLibraryDateModified = string.Empty;
        private string m_stringStatusRowLabel = string.Empty;
        private bool m_boolEditorModelCommitting = false;

        #endregion
    }
}
