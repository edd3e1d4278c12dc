/*
 * Keeps an ordered list of domain element ids of one element type, with a current Position, and
 * edits the element at that position through its field definitions. Moving the position ends the
 * current edit, recording any changes as an undoable modify action, and then begins an edit on the
 * new element. Add, copy, remove and modify go through undoable actions sent to the undo manager
 * and event channel. BeginBatch and EndBatch swap these for composites so that a batch is undone
 * as one step. Element change events from the channel update ElementIds and Position and are
 * passed on to listeners through OnItemsChanged.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using DiagnosticSeverity=Syrofen.Support.Library.HmTraceLevel;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Summary description for DomainElementEditorModelBase.
    /// </summary>
    public abstract class DomainElementEditorModelBase : ElementEditorModelBase, IDomainElementEditorModel, IDomainElementEditorModelInternal
    {
        #region Props: protected abstract

        // override these props with the appropriate security settings for each object
        //
        public abstract bool AllowEdit { get; }                        // can edit features within a feature class
        public abstract bool AllowNew { get; }                         // can create feature within a feature class
        public abstract bool AllowRemove { get; }                      // can delete feature within a feature class

        #endregion

        #region Constructors
        /// <summary>
        /// The fields and both lists are set before the initializers run, because
        /// InitializeElementIds sets Position, which ends and begins edits over FieldDefinitions.
        /// These virtual initializers run before any derived constructor body, so overrides must
        /// not rely on fields assigned there.
        /// </summary>
        public DomainElementEditorModelBase(
            string name,
            int elementTypeID,
            IModelingElementManager manager,
            NumericPresentationManager npm,
            DomainElementEventChannel channel,
            UndoManager undomanager,
            IDomainProject project
            )
            : base( name, npm )
        {
            m_elementTypeID = elementTypeID;
            m_manager       = manager;
            m_domainelementeventchannel = channel;
            m_undomanager               = undomanager;
            m_project                   = project;
            m_arraylistFieldDefinition  = new ArrayList();
            m_listFieldDefinitionsUDX   = new ArrayList();

            InitializeFieldDefinitions();
            InitializeElementIds();

            // Property grid models are not subscribed, and Dispose uses the same test when it
            // unsubscribes.
            if(!(this is IPropertyGridEditorModel))
                {
                DomainElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(HandleElementsChanged);
                }
        }
        #endregion

        #region Data Members
        protected IModelingElementManager m_manager;
        protected int m_elementTypeID;
        /// <summary>
        /// When true, an added or restored element becomes the current position after the add
        /// notification.
        /// </summary>
        bool      m_updatePositionOnAdd = true;

        protected IUndoableActionManager m_undomanager;

        DomainElementEventChannel m_domainelementeventchannel;
        /// <summary>
        /// These three are used only between BeginBatch and EndBatch; while m_batchmode is true,
        /// the protected channel and undo manager properties return the composites.
        /// </summary>
        CompositeDomainElementEventChannel m_batchEventChannel;
        CompositeUndoableAction m_batchUndomanager;
        bool m_batchmode;

        #endregion Data Members

        #region IEditableObject Members

        /// <summary>
        /// -1 means there is no current element.
        /// </summary>
        private int m_position = -1;
        /// <summary>
        /// The setter also reacts when the index stays the same but EditId no longer matches the
        /// element there. Example: Position is 2 and ElementIds[2] changes from 17 to 40; setting 2
        /// again ends the edit on 17 and begins one on 40. HandleElementsChanged writes m_position
        /// directly when it must not trigger this.
        /// </summary>
        public override int Position
        {
            get { return m_position; }
            set
            {
                int iOld = m_position;

                m_position = value;
                if ( iOld != m_position || EditId != ElementId )
                {
                    EndEdit();
                    BeginEdit();

                    OnPositionChanged(m_position);
                }
            }
        }

        ArrayList m_arraylistFieldDefinition ;
        public override IList FieldDefinitions { get { return m_arraylistFieldDefinition; } }

        #endregion IEditableObject Members

        #region Public ILink properties
        public virtual int Count
        {
            get { return ElementIds.Count; }
        }

        /// <summary>
        /// Id of the element whose edit is open; -1 when no edit is open.
        /// </summary>
        int m_editid = -1;
        public virtual int EditId
        {
            get { return m_editid; }
        }

        public virtual int ElementTypeID
        {
            get { return m_elementTypeID; }
        }

        /// <summary>
        /// Always false here.
        /// </summary>
        public bool IsDirty
        {
            get { return false; }
        }

        public bool ShouldUpdatePositionOnAdd
        {
            get
            {
                return m_updatePositionOnAdd;
            }
            set
            {
                m_updatePositionOnAdd = value;
            }
        }

        #endregion

        #region Public ILink methods

        public IDomainProject ActiveProject()
        {
            return Project;
        }

        /// <summary>
        /// A valid position has its id replaced in place; otherwise the list becomes just this one
        /// id. Either way, listeners get a reset with an empty index list.
        /// </summary>
        public virtual void UpdateElementID(int id)
        {
            if(Position > -1 && Position < Count)
            {
                ElementIds[Position] = id;
            }
            else
            {
                ElementIds.Clear();
                ElementIds.Add(id);
            }
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// The action goes to UndoManager, which is the batch composite in batch mode. The returned
        /// Position is whatever it is once DoAction returns. It moves to the new element only if
        /// the add notification has reached HandleElementsChanged by then with
        /// ShouldUpdatePositionOnAdd set.
        /// </summary>
        public virtual int AddNew()
        {
            UndoableDomainElementAddAction undoableaction = new UndoableDomainElementAddAction(m_elementTypeID, m_manager, DomainElementEventChannel, Project, new InitializeNewElementDelegate(InitializeNewElement));
            undoableaction.DoAction(UndoManager);
            return Position;
        }

        public virtual int Copy(int aintOriginalId)
        {
            UndoableDomainElementCopyAction undoableaction = new UndoableDomainElementCopyAction(m_elementTypeID, m_manager, DomainElementEventChannel, Project, new InitializeCopiedElementDelegate(InitializeCopiedElement), aintOriginalId);
            undoableaction.DoAction(UndoManager);
            return Position;
        }

        /// <summary>
        /// Ends the edit, recording any changes, then opens a new edit on the same element; always
        /// returns 1.
        /// </summary>
        public virtual int Commit()
        {
            EndEdit();
            BeginEdit();
            return 1;
        }
        #endregion

        #region IDisposable Members

        override public void Dispose()
        {
            if(!(this is IPropertyGridEditorModel))
                {
                // Removing a new delegate instance works because delegates with the same target
                // and method are equal.
                DomainElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(HandleElementsChanged);
                }
            if (m_elementids is IDisposable)
            {
                ((IDisposable)m_elementids).Dispose();
            }
            m_elementids = null;
            // Cleared so that FieldCollection reloads the supported fields if it is read again.
            m_fieldSupportedFields = null;
            base.Dispose();
        }

        #endregion IDisposable Members
        #region Public custom operations

        public int ElementId
        {
            get
            {
                return ElementIdAt(Position);
            }
        }

        /// <summary>
        /// Gives -1 for position -1, a null list, or a position past the end.
        /// </summary>
        public virtual int ElementIdAt(int aposition)
            {
            if (aposition != -1 && ElementIds != null && aposition < ElementIds.Count)
                {
                return ElementIds[aposition];
                }
            else
                {
                return -1;
                }
            }

        /// <summary>
        /// Ids come out in descending index order. Example: indices [0,3,1] sort to [0,1,3] and
        /// give the ids at 3, 1 and 0.
        /// </summary>
        protected HmIDCollection ConvertIndicesToIds(IList aindices)
        {
            int[] SortedIntArray = new int [ aindices.Count ];
            aindices.CopyTo(SortedIntArray, 0);
            Array.Sort(SortedIntArray);

            HmIDCollection vids = new HmIDCollection(aindices.Count);
            for(int i = SortedIntArray.Length - 1; i >= 0; i--)
            {
                int aintIndex = SortedIntArray[i];
                vids.Add(ElementIdAt(aintIndex));
            }
            return vids;
        }

        /// <summary>
        /// Does nothing when the list is empty; otherwise the chosen indices are turned into ids
        /// now, before any removal shifts the indices.
        /// </summary>
        public virtual void RemoveIndices(IList aindices)
        {
            if(Count == 0)
            {
                return;
            }
            UndoableDomainElementRemoveAction undoableaction = new UndoableDomainElementRemoveAction(ElementTypeID, m_manager, DomainElementEventChannel, Project, ConvertIndicesToIds(aindices));
            undoableaction.DoAction(UndoManager);
        }

        /// <summary>
        /// Statistics cover only the ids in this model's list.
        /// </summary>
        public virtual double[] GetStatistics(StatisticType[] statTypes, IDomainFieldDefinition domainFieldDefintion)
        {
            FilterContextCollection filterContextCollection = new FilterContextCollection();
            filterContextCollection.IdsToFilter = ElementIds;
            return domainFieldDefintion.GetStatistics(statTypes, ElementTypeID, filterContextCollection);
        }

        #endregion

        #region IDomainElementEditorModelInternal Implementation

        void IDomainElementEditorModelInternal.NotifyValueSet(FieldDefinitionBase fieldDefinitionBase)
        {
            NotifyValueSet(fieldDefinitionBase);
        }

        /// <summary>
        /// Has no effect when an edit is already open on the current element, so repeated calls
        /// change nothing.
        /// </summary>
        public virtual void BeginEdit()
            {
            if (m_editid != ElementId)
                {
                m_editid = ElementId;
                TraceLibrary.WriteLine(DiagnosticSeverity.Debug1, this, "BeginEdit", EditId.ToString());
                foreach (IFieldDefinition fielddefinition in FieldDefinitions)
                    {
                    if (fielddefinition is IEditFieldDefinition)
                        {
                        ((IEditFieldDefinition)fielddefinition).BeginEdit();
                        }
                    }
                }
            }

        /// <summary>
        /// With no open edit it returns after tracing. Modified fields produce a modify action for
        /// the edited element; unmodified fields have their edits cancelled. In both cases EditId
        /// is reset to -1 afterwards.
        /// </summary>
        public virtual void EndEdit()
        {
            TraceLibrary.WriteLine(DiagnosticSeverity.Debug1, this, "EndEdit", EditId.ToString());

            if(EditId == -1)
                {
                return;
                }

            if(IsEditStatusModified())
                {
                if(UndoManager != null)
                    {
                    IUndoableAction undoableaction = NewUndoableModifyAction();
                    undoableaction.DoAction(UndoManager);
                    }
                }
            else
                {
                foreach(IFieldDefinition fielddefinition in FieldDefinitions)
                    {
                    if(fielddefinition is IEditFieldDefinition)
                        {
                        ((IEditFieldDefinition)fielddefinition).CancelEdit();
                        }
                    }
                }
            m_editid = -1;
        }

        /// <summary>
        /// Discards the field edits without recording anything; nothing happens when no edit is
        /// open.
        /// </summary>
        public virtual void CancelEdit()
            {
            if (EditId == -1)
                {
                return;
                }

            foreach (IFieldDefinition fielddefinition in FieldDefinitions)
                {
                if (fielddefinition is IEditFieldDefinition)
                    {
                    ((IEditFieldDefinition)fielddefinition).CancelEdit();
                    }
                }
            m_editid = -1;
            } // end CancelEdit

        /// <summary>
        /// Until EndBatch, AddNew, Copy, RemoveIndices and EndEdit send their actions and events to
        /// these composites instead of the real channel and undo manager.
        /// </summary>
        public virtual void BeginBatch(ItemChangeType itemChangeType, string label)
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "BeginBatch " + itemChangeType.ToString() + ": (" + label + ")");

            m_batchEventChannel = new CompositeDomainElementEventChannel(itemChangeType, DomainElementEventChannel);
            m_batchUndomanager = new CompositeUndoableAction(label, m_batchEventChannel);
            m_batchmode = true;
            } // end BeginBatch

        /// <summary>
        /// Requires a prior BeginBatch. Batch mode is switched off first, so the notifications sent
        /// next, and any handlers they trigger, see the real channel and undo manager. The whole
        /// batch is then added to the undo manager as a single action.
        /// </summary>
        public virtual void EndBatch()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "EndBatch");

            m_batchmode = false;
            m_batchEventChannel.SendBatchNotifications();
            m_undomanager.AddAction(m_batchUndomanager);

            m_batchEventChannel = null;
            m_batchUndomanager = null;
        }

        #endregion

        #region Protected members
        /// <summary>
        /// Actions read the channel through this property, so in batch mode they use the composite.
        /// </summary>
        protected DomainElementEventChannel DomainElementEventChannel
        {
            get
            {
                return m_batchmode ? m_batchEventChannel : m_domainelementeventchannel;
            }
        }

        HmIDCollection m_elementids;
        /// <summary>
        /// The setter disposes the previous collection when it is disposable, so a collection
        /// handed out earlier must not be used after it is replaced.
        /// </summary>
        protected HmIDCollection ElementIds
        {
            get { return m_elementids; }
            set
            {
                if(m_elementids != null && m_elementids is IDisposable)
                {
                    ((IDisposable)m_elementids).Dispose();
                }
                m_elementids = value;
            }
        }

        protected IModelingElementManager Manager
        {
            get { return m_manager; }
        }

        IDomainProject m_project ;

        protected IDomainProject Project
        {
            get { return m_project; }
            set { m_project = value; }
        }



        protected override string LabelKey
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Returns the batch composite while in batch mode, so actions are grouped under the batch
        /// label.
        /// </summary>
        protected IUndoableActionManager UndoManager
            {
            get
            {
                return m_batchmode ? m_batchUndomanager : m_undomanager;
            }
            }

        IList m_listFieldDefinitionsUDX ;

        /// <summary>
        /// Created on first use when null, sized to the number of field definitions.
        /// </summary>
        protected IList FieldDefinitionsUDX
        {
            get
            {
                if (m_listFieldDefinitionsUDX == null)
                {
                    m_listFieldDefinitionsUDX = new ArrayList(FieldDefinitions.Count);
                }
                return m_listFieldDefinitionsUDX;
            }
        }

        private FieldCollection m_fieldSupportedFields;
        /// <summary>
        /// Loaded once from GetSupportedFieldsCollection and cached until Dispose clears it.
        /// </summary>
        protected virtual FieldCollection FieldCollection
        {
            get
            {
                if (m_fieldSupportedFields == null)
                {
                    m_fieldSupportedFields = GetSupportedFieldsCollection();
                }

                return m_fieldSupportedFields;
            }
        }

        /// <summary>
        /// Sets the Label field only when NextElementLabel gives a label; the base method returns
        /// null, so by default new elements get no label here.
        /// </summary>
        protected virtual void InitializeNewElement(int id)
        {
            string elementLabel = NextElementLabel();
            if(elementLabel != null)
            {
                IEditField editfield = (IEditField)Manager.ModelingElementField("Label");
                editfield.SetValue(id, elementLabel);
            }

        }

        /// <summary>
        /// The new label is built from the original through the "CopyOf" text and cut to the
        /// field's text length. Example: a 15-character result with a TextLength() of 10 keeps its
        /// first 10 characters. Elements without a Label field are left as they are.
        /// </summary>
        protected virtual void InitializeCopiedElement(int id)
        {
            IEditField editfield = (IEditField) Manager.ModelingElementField("Label");
            if(editfield == null)
            {
                return;
            }
            string originalLabel = (string)editfield.GetValue(id);
            string newLabel = TextManager.Current["CopyOf", originalLabel];
            if(editfield is IDomainField)
            {
                IDomainField domainField = (IDomainField)editfield;
                int resultLength = domainField.FieldType.TextLength();
                if (newLabel.Length > resultLength)
                {
                    newLabel = newLabel.Substring(0, resultLength);
                }
            }
            editfield.SetValue(id, newLabel);
        }

        protected virtual FieldCollection GetSupportedFieldsCollection()
        {
            return Manager.SupportedFields();
        }

        /// <summary>
        /// Domain element managers supply their ids through DelayedElementIDs, and other managers
        /// through ElementIDs. The position is then brought into range for the new list.
        /// </summary>
        protected virtual void InitializeElementIds()
        {
            if(Manager is IDomainElementManager)
            {
                ElementIds = (HmIDCollection)((IDomainElementManager)Manager).DelayedElementIDs();
            }
            else
            {
                ElementIds = Manager.ElementIDs();
            }
            InitializePosition();
        }

        protected virtual string NextElementLabel()
        {
            return null;
        }

        /// <summary>
        /// Example: from -1 it moves to 0 when there are elements; Position 5 with Count 3 becomes
        /// 2; with Count 0 it becomes -1. Each change goes through the setter, which ends and
        /// begins edits.
        /// </summary>
        protected void InitializePosition()
        {
            if (Position == -1)
                {
                Position = Count > 0 ? 0 : -1;
                }
            else
                {
                if (Position >= Count)
                    {
                    Position = Count - 1;
                    }
                }
        }

        /// <summary>
        /// True when an edit is open and at least one edit field definition reports Modified.
        /// </summary>
        protected override bool IsEditStatusModified()
            {
            if (EditId == -1)
                {
                return false;
                }

            foreach (IFieldDefinition fielddefinition in FieldDefinitions)
                {
                if (fielddefinition is IEditFieldDefinition)
                    {
                    if (((IEditFieldDefinition)fielddefinition).EditStatus == EditStatus.Modified)
                        {
                        return true;
                        }
                    }
                }
            return false;
        } // end IsEditStatusModified

        /// <summary>
        /// Keyed by field name; a later field with the same name replaces an earlier one.
        /// </summary>
        protected Hashtable SupportedAttributeMap()
        {
            Hashtable htblAttributeMap = new Hashtable();

            IListManager listmanager = Manager;
            foreach (IField field in listmanager.SupportedFields())
            {
                htblAttributeMap[field.Name] = field;
            }

            return htblAttributeMap;
        }

        /// <summary>
        /// By default only events for this model's element type are handled; overrides can widen
        /// this.
        /// </summary>
        protected virtual bool ShouldHandleElementsChanged(int elementTypeId)
        {
            return elementTypeId == ElementTypeID;
        }

        /// <summary>
        /// Events for other projects or element types are ignored. If an incoming change touches
        /// the element being edited while it has unsaved changes, those changes are discarded and a
        /// fresh edit is begun on it.
        /// </summary>
        protected virtual void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
            {
            if(e.Project != Project)
                {
                return;
                }

            if(!ShouldHandleElementsChanged(e.ElementTypeID))
                {
                return;
                }

            if(IsEditStatusModified() && e.ElementIds.Contains(EditId))
                {
                CancelEdit();
                BeginEdit();
                }
            if(ElementIds == null)
                {
                return;
                }
            switch (e.ElementChangeType)
                {
                case ElementChangeType.ElementsModified:
                {
                // Only ids still in the list produce indices.
                OnItemsChanged( new ItemsChangedEventArgs(ItemChangeType.ItemsModified, ConvertIdsToIndices(e.ElementIds)) );
                return;
                } // modified notification

                case ElementChangeType.ElementsRestored: // restored = added case
                case ElementChangeType.ElementsAdded:
                {
                // New ids are appended, so their indices run from the old Count to Count - 1.
                ElementIds.AddRange( e.ElementIds );

                IList listItemsAdded = ConvertIdsToIndices(e.ElementIds);

                int intOriginalPos  = m_position;
                int intItemsAddedPos   = Count - 1;

                // The backing field is set directly so that listeners see the last added item as
                // current during the notification, without an edit being ended or begun; it is
                // restored afterwards. Example: 5 ids plus 2 added puts the notification at index
                // 6.
                m_position = intItemsAddedPos;
                OnItemsChanged( new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, listItemsAdded) );
                m_position = intOriginalPos;

                if(ShouldUpdatePositionOnAdd)
                    Position = intItemsAddedPos;

                break;
                } // added / restored notification

                case ElementChangeType.ElementsRemoved:
                {
                // Indices are found before removal, while the ids are still in the list, and are
                // removed from highest to lowest so each RemoveAt leaves the remaining indices
                // valid. Example: removing [1,3] from 5 ids removes index 3 and then 1; in
                // ascending order, the second removal would hit the id that was at 4.
                IList removedElementIndices    = ConvertIdsToIndices(e.ElementIds);
                int[] removedElementIndexArray = new int[ removedElementIndices.Count ];
                removedElementIndices.CopyTo(removedElementIndexArray, 0);
                Array.Sort(removedElementIndexArray);
                for(int i = removedElementIndexArray.Length - 1; i >= 0; i--)
                    {
                    int aintRemovedElementIndex = removedElementIndexArray[i];
                    ElementIds.RemoveAt(aintRemovedElementIndex);
                    }

                int intOriginalPos = m_position;
                // Example: Position 4 with 3 ids left gives 2; with no ids left it gives -1. The
                // setter call below then ends the old edit and begins one at that position.
                int intRemovedElementsPos = Math.Min(Position, Count - 1);

                m_position = intRemovedElementsPos;
                OnItemsChanged( new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, removedElementIndices) );
                m_position = intOriginalPos;

                Position = intRemovedElementsPos;

                break;
                } // removed notification

                case ElementChangeType.ElementsReset:
                {
                // Reloads the ids and clamps the position before listeners get the reset.
                HandleDomainElementsReset();
                OnItemsChanged( new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()) );

                break;
                } // elements reset notification

                case ElementChangeType.Refresh:
                {
                // Refresh only tells listeners to reload; the id list is unchanged.
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                break;
                }
                } // end switch
            } // end HandleElementsChanged()

        protected virtual void HandleDomainElementsReset()
        {
            InitializeElementIds();
        }

        /// <summary>
        /// Fields whose type is not standard become extra field definitions. They are sorted by the
        /// category comparer and then by the field order comparer, and appended to
        /// FieldDefinitions.
        /// </summary>
        protected virtual void InitializeUserDataExtensionFieldDefinitions()
            {
            FieldCollection fieldCollection = FieldCollection;
            ArrayList listUserDataExtensionFields = new ArrayList(fieldCollection.Count);
            for (int i = 0; i < fieldCollection.Count; i++)
                {
                if (!((IDomainField)fieldCollection[i]).FieldType.IsStandardType)
                    {
                    listUserDataExtensionFields.Add((IDomainField)fieldCollection[i]);
                    }
                }

            // Order by category first
            listUserDataExtensionFields.Sort(new FieldCategoryComparer());
            // Order by field order next
            listUserDataExtensionFields.Sort(new FieldFieldOrderComparer());

            FieldDefinitionsUDX.Clear();
            for(int i = 0; i < listUserDataExtensionFields.Count; i++)
                {
                IDomainField domainField = (IDomainField) listUserDataExtensionFields[i];
                FieldDefinitionsUDX.Add(FieldDefinitionFactory.NewUserDataExtensionFieldDefinitions(domainField, this, NumericPresentationManager));
                }
            ((ArrayList) FieldDefinitions).AddRange(FieldDefinitionsUDX);
        }

        /// <summary>
        /// Built from EditId, so the action targets the element whose edit is being ended, not
        /// whichever element Position now points to.
        /// </summary>
        protected virtual IUndoableAction NewUndoableModifyAction()
        {
            return new UndoableDomainElementModifyAction(this, EditId, Manager, DomainElementEventChannel, Project);
        }
        #endregion

        #region Private helper methods

        /// <summary>
        /// Returns indices in ascending list order. The scan stops once it has as many indices as
        /// ids, and ids not in the list are skipped. Duplicate ids in aids make Hashtable.Add throw
        /// ArgumentException.
        /// </summary>
        private IList ConvertIdsToIndices(HmIDCollection aids)
        {
            Hashtable hashtableofID = new Hashtable(aids.Count);
            for(int i = 0; i < aids.Count; i++)
                hashtableofID.Add(aids[i], null);

            IList Result = new ArrayList(aids.Count);
            for (int i = 0; i < Count; i++)
                {
                if (hashtableofID.ContainsKey(ElementIds[i]))
                    {
                    Result.Add(i);
                    }
                if (Result.Count == aids.Count)
                    {
                    break;
                    }
                }
            return Result;
        }
        #endregion
    }
}
