/*
 * Wraps an inner ITableEditorModel and forwards most members to it, casting it to the selectable,
 * global-edit, element and domain interfaces as each member needs. The constructor subscribes to
 * the inner model's item, position, format and sort/filter events and re-raises each one with the
 * wrapper as sender, so listeners attach to the wrapper instead of the inner model. The wrapper
 * keeps its own column list, separate from the inner model's, plus two lookup tables built once
 * from the inner model's columns, keyed by field name and by attribute id. Capability flags are
 * fixed defaults that subclasses may override. Dispose removes the item, position and sort/filter
 * handlers and then disposes the inner model, which the wrapper therefore owns.
 */
using System;
using System.Collections;
using System.ComponentModel;

using Bentley.Bedrock;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    public abstract class TableEditorModelWrapperBase : ITableEditorModel, IEditorModel, ICommitModel, ILabeled, IDisposable, IEditableObject, IElementEditorModel, IDomainElementEditorModel, ISelectableTableEditorModel, IGlobalEditTableEditorModel, IDomainElementEditorModelInternal
    {
        #region Fields (9) 

        /// <summary>
        /// The wrapper's own column list, which starts empty; ColumnDefinitions returns this list,
        /// while ColumnDefinitionsUnfiltered returns the inner model's list, and any change to this
        /// one triggers HandleColumnDefinitionsChanged.
        /// </summary>
        private ArrayListEx columnDefinitions = new ArrayListEx();
        /// <summary>
        /// Maps each field definition name to the inner model's ColumnDefinition; if two columns
        /// share a name, the later one overwrites the earlier one.
        /// </summary>
        private IDictionary columnDefinitionsDictionary = new Hashtable();
        /// <summary>
        /// Maps IDomainFieldDefinition.AttributeId to the inner model's ColumnDefinition, with the
        /// same last-one-wins rule for duplicate ids.
        /// </summary>
        private IDictionary fieldIdToColumnDefinitionDictionary = new Hashtable();
        private ITableEditorModel tableEditorModel;
        private IModelingElementManager manager;
        private NumericPresentationManager numericPresentationManager;

        private UndoManager undoManager;
        private DomainElementEventChannel domainEventChannel;
        private IDomainProject project;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// tableEditorModel must be non-null and must implement ISelectableTableEditorModel,
        /// because the constructor casts it and subscribes to its events; otherwise construction
        /// throws.
        /// </summary>
        public TableEditorModelWrapperBase(ITableEditorModel tableEditorModel, IModelingElementManager manager, NumericPresentationManager numericPresentationManager, UndoManager undomanager, DomainElementEventChannel domainEventChannel, IDomainProject project)
        {
            this.tableEditorModel = tableEditorModel;
            this.manager = manager;
            this.numericPresentationManager = numericPresentationManager;
            undoManager = undomanager;
            this.domainEventChannel = domainEventChannel;
            this.project = project;

            // These subscriptions put the wrapper in the inner model's delegate lists, so the
            // inner model keeps the wrapper reachable until Dispose removes the handlers.
            this.TableEditorModel.ItemsChanged += new ItemsChangedEventHandler(HandleItemsChanged);
            this.TableEditorModel.PositionChanged += new PositionChangeHandler(HandlePositionChanged);
            this.TableEditorModel.FormatChanged += new FormatChangeHandler(HandleFormatChanged);
            ((ArrayListEx)this.ColumnDefinitions).ListChanged += new ListChangedEventHandler(HandleColumnDefinitionsChanged);

            ((ISelectableTableEditorModel)this.TableEditorModel).BeforeSortAndFilter += new EventHandler(HandleBeforeSortAndFilter);
            ((ISelectableTableEditorModel)this.TableEditorModel).AfterSortAndFilter += new EventHandler(HandleAfterSortAndFilter);

            // Runs last, after the fields are assigned, because it reads the inner model through
            // TableEditorModel; this is the only call, so columns that the inner model gains later
            // never appear in the lookup tables.
            this.InitializeColumnDefinitionsDictionary();
        }

        #endregion Constructors 

        #region Properties (7) 

        public NumericPresentationManager NumericPresentationManager
        {
            get { return numericPresentationManager; }
        }

        /// <summary>
        /// Returns the inner model's own list, unlike ColumnDefinitions, which returns the
        /// wrapper's separate list.
        /// </summary>
        public IList ColumnDefinitionsUnfiltered
        {
            get { return this.TableEditorModel.ColumnDefinitions; }
        }

        public ITableEditorModel TableEditorModel
        {
            get { return this.tableEditorModel; }
        }

        protected IDictionary ColumnDefinitionsDictionary
        {
            get { return this.columnDefinitionsDictionary; }
        }

        protected IDictionary FieldIdToColumnDefinitionDictionary
        {
            get { return fieldIdToColumnDefinitionDictionary; }
        }

        protected UndoManager UndoManager
        {
            get { return undoManager; }
        }

        protected IModelingElementManager Manager
        {
            get { return manager; }
        }
        #endregion Properties 

        #region Methods (21) 

        public abstract string GetRowLabelAt(int aindex);

        #region Event Dispatchers (8) 

        /// <summary>
        /// Raising is skipped when the event has no subscribers; the same pattern guards every
        /// On... method below.
        /// </summary>
        protected void OnItemsChanged(ItemsChangedEventArgs e)
        {
            if (this.ItemsChanged != null)
            {
                this.ItemsChanged(this, e);
            }
        }

        protected void OnFormatChanged(FormatChangeEventArgs e)
        {
            if (this.FormatChanged != null)
            {
                this.FormatChanged(this, e);
            }
        }

        protected void OnPositionChanged(PositionEventArgs e)
        {
            if (this.PositionChanged != null)
            {
                this.PositionChanged(this, e);
            }
        }

        /// <summary>
        /// Empty hook, called whenever the wrapper's own column list raises ListChanged; subclasses
        /// override it to react to column additions, removals or moves.
        /// </summary>
        protected virtual void HandleColumnDefinitionsChanged(Object sender, ListChangedEventArgs e)
        {
        }

        /// <summary>
        /// Re-raises the inner model's event unchanged except for the sender, which becomes the
        /// wrapper.
        /// </summary>
        private void HandleItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            this.OnItemsChanged(e);
        }

        private void HandlePositionChanged(object sender, PositionEventArgs e)
        {
            this.OnPositionChanged(e);
        }

        private void HandleFormatChanged(Object aobject, FormatChangeEventArgs afea)
        {
            this.OnFormatChanged(afea);
        }

        public event System.EventHandler BeforeSortAndFilter;

        public event System.EventHandler AfterSortAndFilter;

        /// <summary>
        /// Casts without a type test; this is safe only because the constructor has already
        /// required the inner model to be an ISelectableTableEditorModel.
        /// </summary>
        public bool AllowSaveSortAsDefault
        {
            get { return ((ISelectableTableEditorModel)this.TableEditorModel).AllowSaveSortAsDefault; }
        }

        /// <summary>
        /// Defers to the inner model when it is selectable; otherwise any field definition that is
        /// not a DomainFieldDefinition counts as selectable, and a DomainFieldDefinition answers
        /// through its own IsSelectable.
        /// </summary>
        public virtual bool IsSelectable(IFieldDefinition fd)
        {
            if (this.TableEditorModel is ISelectableTableEditorModel)
            {
                return ((ISelectableTableEditorModel) this.TableEditorModel).IsSelectable(fd);
            }

            return !(fd is DomainFieldDefinition) || ((DomainFieldDefinition)fd).IsSelectable();
        }

        /// <summary>
        /// Passes the sort keys straight through to the inner model; it is virtual so that a
        /// subclass can intercept reads or writes.
        /// </summary>
        public virtual TableEditorSortContext[] SortContext
        {
            get { return ((ISelectableTableEditorModel)this.TableEditorModel).SortContext; }
            set { ((ISelectableTableEditorModel)this.TableEditorModel).SortContext = value; }
        }

        public virtual TableEditorFilterContext[] FilterContext
        {
            get { return ((ISelectableTableEditorModel)this.TableEditorModel).FilterContext; }
            set { ((ISelectableTableEditorModel) this.TableEditorModel).FilterContext = value; }
        }

        /// <summary>
        /// Both ApplySortFilter overloads forward to the inner model, whose
        /// Before/AfterSortAndFilter events return through the handlers below as this wrapper's
        /// events.
        /// </summary>
        public virtual void ApplySortFilter(DomainQueryElement queryElement)
        {
            ((ISelectableTableEditorModel) this.TableEditorModel).ApplySortFilter(queryElement);
        }

        public virtual void ApplySortFilter()
        {
            ((ISelectableTableEditorModel) this.TableEditorModel).ApplySortFilter();
        }

        public virtual void OnAfterGlobalEdit(IDomainFieldDefinition dfd)
        {
            ((ISelectableTableEditorModel) this.TableEditorModel).OnAfterGlobalEdit(dfd);
        }

        /// <summary>
        /// Reads the backing field instead of the property; both refer to the same inner model.
        /// </summary>
        public virtual bool ApplyDefaultSort()
        {
            return ((ISelectableTableEditorModel)this.tableEditorModel).ApplyDefaultSort();
        }

        private void HandleBeforeSortAndFilter(object sender, EventArgs e)
        {
            this.OnBeforeSortAndFilter(e);
        }

        private void HandleAfterSortAndFilter(object sender, EventArgs e)
        {
            this.OnAfterSortAndFilter(e);
        }

        protected void OnBeforeSortAndFilter(EventArgs e)
        {
            if (BeforeSortAndFilter != null)
            {
                BeforeSortAndFilter(this, e);
            }
        }

        protected void OnAfterSortAndFilter(EventArgs e)
        {
            if (AfterSortAndFilter != null)
            {
                AfterSortAndFilter(this, e);
            }
        }

        #endregion Event Dispatchers 

        #region Public Methods (4) 

        /// <summary>
        /// Casts the inner model to IGlobalEditTableEditorModel without a test, so an inner model
        /// that lacks that interface makes this call throw InvalidCastException.
        /// </summary>
        public void SetValues(ISelectableField field, SetValuesOperation operation, Object newValue)
        {
            ((IGlobalEditTableEditorModel)TableEditorModel).SetValues(field, operation, newValue);
        }

        /// <summary>
        /// Passes the wrapper itself as the editor model, so the global edit works through this
        /// wrapper and on to the inner model; fieldDefinition must be an IDomainFieldDefinition or
        /// the cast throws.
        /// </summary>
        public GlobalEditEditorModel NewGlobalEditEditorModel(IFieldDefinition fieldDefinition)
        {
            return new GlobalEditEditorModel(this.NumericPresentationManager, (IDomainFieldDefinition)fieldDefinition, this, UndoManager, DomainElementEventChannel, this.Project);
        }

        public virtual bool SupportsSorting
        {
            get { return true; }
        }

        #endregion Public Methods 

        #region ColumnDefinitions (1) 

        public virtual bool SupportsColumnReordering
        {
            get { return false; }
        }

        #endregion ColumnDefinitions 

        #region Rows (4) 

        public virtual bool SupportsRowReordering
        {
            get { return false; }
        }

        public virtual bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public virtual bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public virtual bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        #endregion Rows 

        #region ITableEditorModel Members

        /// <summary>
        /// Returns the wrapper's own list, not the inner model's; it stays empty unless a subclass
        /// or caller fills it.
        /// </summary>
        public IList ColumnDefinitions
        {
            get { return columnDefinitions; }
        }

        #endregion //ITableEditorModel Members

        #region IEditorModel Members

        public IFieldDefinition FieldDefinitionNamed(string aname)
        {
            return ((IElementEditorModel)TableEditorModel).FieldDefinitionNamed(aname);
        }

        public IList FieldDefinitions
        {
            get { return ((IElementEditorModel)TableEditorModel).FieldDefinitions; }
        }

        public event FormatChangeHandler FormatChanged;

        public event ItemsChangedEventHandler ItemsChanged;

        public event PositionChangeHandler PositionChanged;

        /// <summary>
        /// By default rows cannot be added: AllowNew is false and AddNew throws
        /// NotSupportedException unless a subclass overrides it.
        /// </summary>
        public virtual int AddNew()
        {
            throw new NotSupportedException();
        }

        public virtual bool AllowRemove
        {
            get { return false; }
        }

        public virtual bool AllowEdit
        {
            get { return this.TableEditorModel.AllowEdit; }
        }

        public bool AllowNew
        {
            get { return false; }
        }

        public int Count
        {
            get { return this.TableEditorModel.Count; }
        }

        public int Position
        {
            get { return this.TableEditorModel.Position; }
            set { this.TableEditorModel.Position = value; }
        }

        /// <summary>
        /// Does nothing by default, which matches AllowRemove being false; subclasses that allow
        /// removal override both.
        /// </summary>
        public virtual void RemoveIndices(IList aindices)
        {
        }

        /// <summary>
        /// Always reports no validation error.
        /// </summary>
        public string Validate()
        {
            return null;
        }

        #endregion

        #region IDomainElementEditorModel Members

        public int ElementTypeID
        {
            get { return ((IDomainElementEditorModel)TableEditorModel).ElementTypeID; }
        }

        public int ElementId
        {
            get { return ((IDomainElementEditorModel)TableEditorModel).ElementId; }
        }

        public int ElementIdAt(int aposition)
        {
            return ((IDomainElementEditorModel)TableEditorModel).ElementIdAt(aposition);
        }

        #endregion

        #region ICommitModel Members

        /// <summary>
        /// Virtual so that a subclass can add work around the inner model's commit; the returned
        /// count comes from the inner model.
        /// </summary>
        public virtual int Commit()
        {
            return TableEditorModel.Commit();
        }

        public bool IsDirty
        {
            get { return TableEditorModel.IsDirty; }
        }
        #endregion

        #region IDomainElementEditorModelInternal Members

        /// <summary>
        /// Explicit implementation, so value-set notifications are reachable only through
        /// IDomainElementEditorModelInternal and are forwarded to the inner model.
        /// </summary>
        void IDomainElementEditorModelInternal.NotifyValueSet(FieldDefinitionBase fieldDefinitionBase)
        {
            ((IDomainElementEditorModelInternal)TableEditorModel).NotifyValueSet(fieldDefinitionBase);
        }
        /// <summary>
        /// Provides a uniqueid that corresponds to the current configuration of the model.
        /// </summary>
        int IDomainElementEditorModelInternal.EditId
        {
            get { return ((IDomainElementEditorModelInternal)TableEditorModel).EditId; }
        }

        #endregion

        #region ILabeled Members

        public virtual string Label
        {
            get { return this.TableEditorModel.Label; }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Each handler removal uses a new delegate instance, which still matches the one added in
        /// the constructor because it has the same target and method.
        /// </summary>
        public virtual void Dispose()
        {
            TableEditorModel.ItemsChanged -= new ItemsChangedEventHandler(HandleItemsChanged);
            TableEditorModel.PositionChanged -= new PositionChangeHandler(HandlePositionChanged);
            ((ISelectableTableEditorModel)TableEditorModel).BeforeSortAndFilter -= new EventHandler(HandleBeforeSortAndFilter);
            ((ISelectableTableEditorModel)TableEditorModel).AfterSortAndFilter -= new EventHandler(HandleAfterSortAndFilter);
            // The inner model is disposed only after its handlers are detached, so its events can
            // no longer reach this wrapper during or after disposal.
            TableEditorModel.Dispose();
        }

        #endregion

        #region IEditableObject Members

        public void EndEdit()
        {
            this.TableEditorModel.EndEdit();
        }

        public void CancelEdit()
        {
            this.TableEditorModel.CancelEdit();
        }

        public void BeginEdit()
        {
            this.TableEditorModel.BeginEdit();
        }

        #endregion

        #region Private Methods (2)

        /// <summary>
        /// Initializes the column definitions dictionary.
        /// </summary>
        private void InitializeColumnDefinitionsDictionary()
        {
            // Every entry must be a ColumnDefinition whose FieldDefinition is an
            // IDomainFieldDefinition; otherwise a cast throws and the constructor fails.
            IList cda = this.TableEditorModel.ColumnDefinitions;
            this.ColumnDefinitionsDictionary.Clear();
            for (int i = 0; i < cda.Count; i++)
            {
                ColumnDefinition cd = (ColumnDefinition)cda[i];
                // For example, if two columns are both named "Length", the second column replaces
                // the first under that key.
                this.ColumnDefinitionsDictionary[cd.FieldDefinition.Name] = cd;
                this.FieldIdToColumnDefinitionDictionary[((IDomainFieldDefinition)cd.FieldDefinition).AttributeId] = cd;
            }
        }

        /// <summary>
        /// DomainElementEventChannel and Project are read only by NewGlobalEditEditorModel, which
        /// passes them on to the GlobalEditEditorModel it creates.
        /// </summary>
        private DomainElementEventChannel DomainElementEventChannel
        {
            get { return domainEventChannel; }
        }

        private IDomainProject Project
        {
            get { return project; }
        }

        #endregion Private Methods 

        #endregion Methods 
    }
}
