/*
 * Keeps a current position over the elements held by a disconnected element manager, along with
 * Allow flags and field definitions built at construction, and starts out clean. AddNew,
 * RemoveIndices and InsertNewCore change the manager through overridable hooks, mark the model
 * dirty, and report the change either on an attached ElementEventChannel or, with none attached,
 * as a local ItemsChanged event. Changing Position ends the edit on the old element before
 * beginning one on the new. Changes raised on the channel come back through HandleElementsChanged,
 * which re-raises them locally and moves the position after removals. Commit pushes pending
 * changes to the manager and clears the dirty state only when the manager reports changes.
 */
using System;
using System.Collections;

using Syrofen.Framework.Controls;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Adapting
{
	public abstract class DisconnectedElementEditorModelBase :
        UndoableElementEditorModelBase,
        IElementEditorModel,
        IDisconnectedElementEditorModelInternal
	{
        #region Public Methods
        
        #region Construction and Finalization

        /// <summary>
        /// Passes a null mapping; subclasses that need a view over the manager's data use the other
        /// constructor.
        /// </summary>
        public DisconnectedElementEditorModelBase(string astringName, IDisconnectedElementManager amanager, NumericPresentationManager anpm) :
            this(astringName, amanager, anpm, null)
        {}

        public DisconnectedElementEditorModelBase(string astringName, IDisconnectedElementManager amanager, NumericPresentationManager anpm, object aoMapping) :
            base(astringName, anpm)
        {
            m_ielementmanager = amanager;
            // Starts at the first element, or NO_POSITION when the manager is empty; the field is
            // written directly so no edit cycle or position event runs during construction.
            m_intPosition = DefaultPosition(amanager);
            m_objectMapping = aoMapping;

            // Editing is allowed by default, while adding and removing stay off until a caller
            // enables them.
            m_boolAllowEdit = true;
            m_boolAllowNew = false;
            m_boolAllowRemove = false;

            // The list is created before InitializeFieldDefinitions is called, and MakeClean
            // follows so that set-up leaves the model clean.
            m_arraylistFieldDefinition = new ArrayList();
            InitializeFieldDefinitions();

            MakeClean();
        }
        #endregion
        
        #region Properties
        
        public virtual bool AllowEdit
        {
            get{return m_boolAllowEdit;}
            set{m_boolAllowEdit = value;}
        }
        
        public virtual bool AllowNew
        {
            get{return m_boolAllowNew;}
            set{m_boolAllowNew = value;}
        }
        
        public virtual bool AllowRemove
        {
            get{return m_boolAllowRemove;}
            set{m_boolAllowRemove = value;}
        }
        
        public override IList FieldDefinitions
        {
            get{return m_arraylistFieldDefinition;}
        }

        public virtual int Count
        {
            get{return ElementManager.Count;}
        }
        
        public override int Position
        {
            get { return m_intPosition; }
            set 
            { 
                // Setting the same position does nothing, so no edit cycle or PositionChanged
                // event occurs; SetPosition makes up for this when an event is still wanted.
                if (value == m_intPosition)
                {
                    return;
                }
                // The old element's edit is ended before moving, so pending changes are committed
                // against the element they belong to.
                EndEdit();
                m_intPosition = value;
                BeginEdit();
                OnPositionChanged(m_intPosition); 
            }
        }

        public ElementEventChannel ElementEventChannel 
        {
            get { return m_elementeventchannel; }
            set 
            { 
                // Detaches from any previous channel first so the handler is attached to one
                // channel at a time; value must be non-null because the handler is attached to it
                // unconditionally.
                DropElementEventChannel();
                m_elementeventchannel = value; 
                m_elementeventchannel.ElementsChanged += new ElementsChangeHandler(HandleElementsChanged);
            }
        }
        #endregion


        /// <summary>
        /// The element is created and initialized, the model marked dirty and the pending add
        /// completed before its position is found, because in a sorted data view the final index
        /// exists only once the add is committed. The undo record and notifications use that index,
        /// and the position moves there last.
        /// </summary>
        public virtual int AddNew()
        {
            object[] arrayArgs = this.NewElementArguments();
            object oNew = this.AddNewElement(arrayArgs);

            InitializeNewElement(oNew);
            
            MakeDirty();
            AddNewEndEdit(oNew);

            int iPosition = GetAddNewPosition(oNew);
            RecordUndoableAddAction(iPosition, arrayArgs);
            NotifyAddNewItemsChanged(iPosition);
            
            SetAddNewPosition(iPosition);
            // Returns Position rather than iPosition; the two differ if SetAddNewPosition is
            // overridden.
            return Position;
        }
        
        public virtual int Commit()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "Commit");
            // Ends the current edit so its values reach the manager before the manager commits.
            EndEdit();
            int count = ElementManagerCommit();
            // A commit that reports zero changes leaves the dirty state as it was.
            if (count > 0)
                MakeClean();
            return count;
        }

        public override void Dispose()
		{
            DropElementEventChannel();
            base.Dispose();
		}

        public void RemoveIndices(IList aindices)
        {
            //Commit before deletes.
            Commit();

            // Copies and sorts the indices ascending, then deletes from the highest down so each
            // deletion leaves the lower indices valid; for example removing {1, 3} deletes 3, then
            // 1.
            int[] arrayIndices = new int[aindices.Count];
            aindices.CopyTo(arrayIndices, 0);
            Array.Sort(arrayIndices);

            bool boolResetPosition = false;
            for(int i = arrayIndices.Length-1; i >= 0; i--)
            {
                int y = arrayIndices[i];
                this.RemoveElementIndex(y);
                // Any removal at or before the current position means the current index may now
                // name a different element or lie past the end.
                if(y <= this.Position)
                {
                    boolResetPosition = true;
                }
            }
            MakeDirty();
            // Listeners receive the sorted indices, all numbered as they were before any removal.
            NotifyRemoveItemsChanged(arrayIndices);
            if(boolResetPosition)
            {
                SetDeletePosition();
            }
        }

        void IDisconnectedElementEditorModelInternal.NotifyValueSet(FieldDefinitionBase fieldDefinitionBase)
        {
            NotifyValueSet(fieldDefinitionBase);
        }
        #endregion

        #region Internal Properties
        
        protected virtual IDisconnectedElementManager ElementManager
        {
            get{return m_ielementmanager;}
            set{m_ielementmanager = value;}
        }

        protected override string[] ElementProperties
        {
            get { return new string[] {}; }
        }
        
        protected override string LabelKey
        {
            get{return Name;}
        }

        protected object Mapping
        {
            get{return m_objectMapping;}
        }
        #endregion
        
        #region Hooks and Callbacks

        protected virtual object AddNewElement(object[] aarrayArgs)
        {
            return ElementManager.Add(aarrayArgs);
        }
        
        protected virtual void AddNewEndEdit(object aoNew)
        {
            //ListAdapters have no End edit.
        }
        
        protected virtual int GetAddNewPosition(object aoNew)
        {
            // Assumes the new element was appended: with 4 elements after the add, this gives
            // position 3.
            return Count - 1;
        }

        protected virtual void InitializeNewElement(object aoNew)
        {
            return;
        }

        protected virtual object[] NewElementArguments()
        {
            return new object[0];
        }
            
        protected virtual void NotifyAddNewItemsChanged(int aiPosition)
        {
            //Just propagate the an item has changed.
            ElementEventChannel eeChannel = ElementEventChannel;
            // With a channel attached no local event is raised here; the setter subscribes this
            // model to the channel, so the notification returns through HandleElementsChanged.
            if (eeChannel != null)
            {
                eeChannel.NotifyElementsAdded(new int[] {aiPosition});
            }
            else
            {
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, new int[] {aiPosition}));
            }
        }

        protected override void NotifyModifiedItemsChanged(int aiPosition)
        { 
            //Just propagate the an item has changed.
            ElementEventChannel eeChannel = ElementEventChannel;
            if (eeChannel != null)
            {
                eeChannel.NotifyElementsModified(new int[] {aiPosition});
            }
            else
            {
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new int[] {aiPosition}));
            }
        }
        
        protected virtual void NotifyRemoveItemsChanged(IList aindices)
        {
            //Just propagate the an item has changed.
            ElementEventChannel eeChannel = ElementEventChannel;
            if (eeChannel != null)
            {
                eeChannel.NotifyElementsRemoved(aindices);
            }
            else
            {
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, aindices));
            }
        }
        
        protected virtual void SetAddNewPosition(int aiPosition)
        {
            this.Position = aiPosition;
        }
        #endregion

        #region Internal Methods
        
        protected bool IsNullOrEmpty(object[] aarray)
        {
            return ((aarray == null) || (aarray != null && aarray.Length == 0));
        }
        #endregion
        
        #region Internal Override Methods
        
        protected virtual int DefaultPosition(IDisconnectedElementManager amanager)
        {
            return amanager.Count == 0 ? NO_POSITION : 0;
        }

        protected virtual int ElementManagerCommit()
        {
            return ElementManager.Commit();
        }

        protected virtual int InsertNewCore()
        {
            // With no current element there is nothing to insert at, so the call falls back to
            // appending.
            if(Position == NO_POSITION)
            {
                return AddNew();
            }

            object[] arrayArgs = NewElementArguments();
            // The subclass inserts at the current position; in this base InsertNewElement throws
            // NotSupportedException.
            object oNew = InsertNewElement(arrayArgs);
            // The new element takes the old index, so the value is unchanged; given the setter's
            // early return, the only effect is a PositionChanged event telling bound views that a
            // new element now sits at that index.
            SetPosition(Position, true, false);

            MakeDirty();
            AddNewEndEdit(oNew);
            NotifyAddNewItemsChanged(Position);

            return Position;
        }

        protected virtual object InsertNewElement(object[] args)
        {
            throw new NotSupportedException();
        }

        protected virtual IField NewAttributeModel(IField amodel)
        {
            return amodel;
        }

        protected virtual void RecordUndoableAddAction(int aiPosition, object[] aarrayArgs)
        {
            // Adds are not recorded when no undo manager is attached.
            if (UndoManager == null)
                return;

            UndoableDisconnectedElementAddAction actionAdd = new UndoableDisconnectedElementAddAction(ElementManager, aiPosition, aarrayArgs);
            UndoManager.AddAction(actionAdd);
        }

        protected virtual void RemoveElementIndex(int aiIndex)
        {
            ElementManager.Delete(aiIndex);
        }

        protected virtual void SetDeletePosition()
        {
            // Clamps to the last remaining element with events: position 5 with 3 elements left
            // becomes 2, and an empty list gives -1.
            SetPosition(Math.Min(this.Position, this.Count - 1), true, false);
        }

        protected void SetPosition(int aintPosition, bool aboolEvents, bool aboolOptimize)
        {
            if (aboolEvents)
            {
                // Captured before assignment because the setter ignores an unchanged value; in
                // that case PositionChanged is raised here unless aboolOptimize is set.
                bool tempBool = (m_intPosition == aintPosition);
                Position = aintPosition;   
                if(!aboolOptimize && tempBool)
                {
                    OnPositionChanged(m_intPosition);
                }
            }
            else
            {
                // Without events the field is written directly, skipping EndEdit, BeginEdit and
                // PositionChanged.
                m_intPosition = aintPosition;
            }
        }

        protected Hashtable SupportedAttributeMap()
        {
            Hashtable ht = new Hashtable();
            foreach (IField ifield in SupportedFields())
            {
                // Keyed by field name, so a later field with the same name replaces an earlier
                // one.
                ht[ifield.Name] = ifield; 
            }
            return ht;
        }

        protected IList SupportedFields()
        {
            ArrayList al = new ArrayList();
            foreach (IField attribute in ElementManager.SupportedFields())
            {
                // Each manager field passes through NewAttributeModel so subclasses can wrap it,
                // as the data-view subclass does.
                al.Add(NewAttributeModel(attribute));
            }
            return al;
        }
        #endregion
        
        #region Event handlers

        private void HandleElementsChanged(object asender, ElementsChangedEventArgs e)
        {
            switch(e.ElementChangeType)
            {
                case ElementChangeType.ElementsModified:
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, e.ElementPositions));
                    break;
                case ElementChangeType.ElementsAdded:
                // Restored elements are reported to listeners as additions.
                case ElementChangeType.ElementsRestored:
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, e.ElementPositions)); 
                    break;
                case ElementChangeType.ElementsRemoved:
                    //Save 'old' position
                    int iPosition = m_intPosition;
                    // Shifts the position back by the number of removals counted before it and
                    // clamps to the new end; for example position 5 with two removals before it
                    // and 10 elements left becomes 3.
                    int iNewPosition = Math.Min(m_intPosition - e.PositionsBefore(m_intPosition), Count -1);
                    //Notify items changed with 'known good state'
                    m_intPosition = iNewPosition;
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, e.ElementPositions));
                    //Restore
                    m_intPosition = iPosition;
                    this.Position = iNewPosition;
                    break;
                case ElementChangeType.ElementsReset:
                    // Resets are not forwarded as local events.
                    break;
            }
        }
        #endregion
        #region Private Methods

        private void DropElementEventChannel()
        {
            if (m_elementeventchannel != null)
            {
                // Removing a newly constructed delegate works because delegates over the same
                // method and target compare equal.
                m_elementeventchannel.ElementsChanged -= new ElementsChangeHandler(HandleElementsChanged);
                m_elementeventchannel = null;
            }
        }
        #endregion
        
        #region Member Variables
        /// <summary>
        /// Protected so subclasses can move the position without raising events, as the data
        /// subclass does after a requery.
        /// </summary>
        protected int m_intPosition;
        protected IDisconnectedElementManager m_ielementmanager;
		private ArrayList m_arraylistFieldDefinition;
        private bool m_boolAllowEdit;
        private bool m_boolAllowNew;
        private bool m_boolAllowRemove;
        private ElementEventChannel m_elementeventchannel;
        private object m_objectMapping;
        #endregion
	}
}
