/*
 * Backs a form that moves logical controls between an available list, built from a disconnected
 * element manager, and the set list held in the set's collection field. Add takes rows from the
 * available list, writes each control id into a new committed set row and removes the source row.
 * Remove reverses this by creating an available row with that id. AddAll and RemoveAll repeat the
 * single move on the first row. Both lists and the manager are created lazily and cached, and
 * Dispose writes the set list back into the collection field.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
    public class LogicalControlSetElementManagerFormModel : SyrofenFormModel
	{
        private CollectionDomainFieldDefinition m_collectionLogicalControlSet = null;
        private IBindingFieldDefinition m_fieldDefinitionLabel = null;
        private LogicalControlSetElementListViewEditorModel m_editorModelLogicalControlSetElement = null;
        private LogicalControlSetElementManager m_managerLogicalControlSet = null;
        private IListViewEditorModel m_listViewLogicalControlSet = null;
        private bool m_boolIsBatchAddorRemove = false;
        private IDomainProject m_assignedProject = null;

        public LogicalControlSetElementManagerFormModel(IApplicationModel aapplicationModel, CollectionDomainFieldDefinition alogicalControlSetCollection,
                IBindingFieldDefinition alabelFieldDefinition, IDomainProject assignedProject)
            : base("LogicalControlSetElementManagerFormModel", aapplicationModel)
        {
            m_collectionLogicalControlSet = alogicalControlSetCollection;
            m_fieldDefinitionLabel = alabelFieldDefinition;
            m_assignedProject = assignedProject;
        }
        #region Form Methods
        public override void Dispose()
        {
            // The set list is assigned back to the field before the element list is disposed, so
            // the collection keeps the edited rows.
            LogicalControlSetCollection.Value = LogicalControlSetListViewEditorModel;
            if (m_editorModelLogicalControlSetElement != null)
            {
                LogicalControlSetElementListViewEditorModel.Dispose();
            }
            m_editorModelLogicalControlSetElement = null;
            m_managerLogicalControlSet = null;

            base.Dispose();
        }
        #endregion
        #region Public Event Handlers
        public void Add()
        {
            // Moves only the row at the available list's current Position.
            Add(new int[] { LogicalControlSetElementListViewEditorModel.Position });
        }
        public void Add(int[] indices)
        {
            // Array.Sort reorders the caller's array in place, and walking it from the end handles
            // the highest index first, so earlier indices stay valid. For example, {5, 2} sorts to
            // {2, 5}: row 5 is moved, then row 2, which has not shifted.
            Array.Sort(indices);
            for (int i = indices.Length - 1; i > -1; i--)
            {
                int index = indices[i];
                int lcID = LogicalControlSetElementListViewEditorModel.LogicalControlIdAt(index);
                // A row whose id is -1 is skipped and stays in the available list.
                if (lcID != -1)
                {
                    // AddNew returns the new row's position; that row gets the id through the
                    // "LogicalControlCollection_IdahoLogicalControlID" field before Commit.
                    int position = LogicalControlSetListViewEditorModel.AddNew();
                    IPositioningFieldDefinition ipfd = (IPositioningFieldDefinition)((LogicalControlCollectionListViewEditorModel)LogicalControlSetListViewEditorModel).FieldDefinitionNamed("LogicalControlCollection_IdahoLogicalControlID");
                    ipfd.SetValueAt(position, lcID);
                    LogicalControlSetListViewEditorModel.Commit();
                    // RemoveIndices takes an IList, so the single index is wrapped in a
                    // one-element list.
                    System.Collections.IList tempList = new System.Collections.ArrayList(1);
                    tempList.Add(index);
                    LogicalControlSetElementListViewEditorModel.RemoveIndices(tempList);
                }
            }
            // After the batch, each non-empty list is moved back to its first row.
            if (LogicalControlSetElementListViewEditorModel.Count > 0)
            {
                LogicalControlSetElementListViewEditorModel.Position = 0;
            }
            if (LogicalControlSetListViewEditorModel.Count > 0)
            {
                LogicalControlSetListViewEditorModel.Position = 0;
            }
        }
        public void AddAll()
        {
           if (LogicalControlSetElementListViewEditorModel.Count > 0)
            {
                // The batch flag is raised for the whole loop and lowered once the available list
                // has no rows.
                IsBatchAddorRemove = true;
                while (LogicalControlSetElementListViewEditorModel.Count != 0)
                {
                    // Each pass selects the first remaining row and moves it through Add.
                    LogicalControlSetElementListViewEditorModel.Position = 0;
                    Add();
                }
                IsBatchAddorRemove = false;
            }
        }
        public void Remove()
        {
            Remove(new int[] { LogicalControlSetListViewEditorModel.Position });
        }
        public void Remove(int[] indices)
        {
            // Uses the same descending walk as Add(int[]), so removing set rows does not shift
            // indices still to be handled.
            Array.Sort(indices);
            for (int i = indices.Length - 1; i > -1; i--)
            {
                int index = indices[i];
                // An index of -1 is skipped.
                if (index != -1)
                {
                    IPositioningFieldDefinition ipfd = (IPositioningFieldDefinition)((LogicalControlCollectionListViewEditorModel)LogicalControlSetListViewEditorModel).FieldDefinitionNamed("LogicalControlCollection_IdahoLogicalControlID");
                    int lcID = (int)ipfd.GetValueAt(index);
                    // NewElementId is set before AddNew so the new available row is created for
                    // this control id; unlike Add, no Commit follows.
                    LogicalControlSetElementListViewEditorModel.NewElementId = lcID;
                    LogicalControlSetElementListViewEditorModel.AddNew();
                    System.Collections.IList tempList = new System.Collections.ArrayList(1);
                    tempList.Add(index);
                    LogicalControlSetListViewEditorModel.RemoveIndices(tempList);
                }
            }
            // Each non-empty list returns to its first row, the set list first.
            if (LogicalControlSetListViewEditorModel.Count > 0)
            {
                LogicalControlSetListViewEditorModel.Position = 0;
            }
            if (LogicalControlSetElementListViewEditorModel.Count > 0)
            {
                LogicalControlSetElementListViewEditorModel.Position = 0;
            }
        }
        public void RemoveAll()
        {
            if (LogicalControlSetListViewEditorModel.Count > 0)
            {
                IsBatchAddorRemove = true;
                while (LogicalControlSetListViewEditorModel.Count != 0)
                {
                    // Each pass selects the first set row and moves it back through Remove.
                    LogicalControlSetListViewEditorModel.Position = 0;
                    Remove();
                }
                IsBatchAddorRemove = false;
            }
        }
        public void Refresh()
        {
            ((LogicalControlCollectionListViewEditorModel)LogicalControlSetListViewEditorModel).Refresh();
            LogicalControlSetCollection.Value = LogicalControlSetListViewEditorModel;
        }
        public void Exclude()
        {
            // Collects the id of every set row and passes the ids to the manager's Exclude, which
            // tells the manager which controls the set already holds.
            Syrofen.Support.Support.HmIDCollection spHmID = new Syrofen.Support.Support.HmIDCollection(LogicalControlSetListViewEditorModel.Count);
            IPositioningFieldDefinition ipfd = (IPositioningFieldDefinition)((LogicalControlCollectionListViewEditorModel)LogicalControlSetListViewEditorModel).FieldDefinitionNamed("LogicalControlCollection_IdahoLogicalControlID");
            for (int index = 0; index < LogicalControlSetListViewEditorModel.Count; index++)
            {
                int id = (int)ipfd.GetValueAt(index);
                spHmID.Add(id);
            }
            DisconnectedLogicalControlSetManager.Exclude(spHmID);
        }
        #endregion
        #region Public Properties
        public LogicalControlSetElementListViewEditorModel LogicalControlSetElementListViewEditorModel
        {
            get
            {
                if (m_editorModelLogicalControlSetElement == null)
                {
                    // Created once from the disconnected manager and the assigned project, then
                    // cached.
                    m_editorModelLogicalControlSetElement = ((WaterEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).
                             NewLogicalControlSetElementListViewEditorModel(DisconnectedLogicalControlSetManager, AssignedProject);
                }
                return m_editorModelLogicalControlSetElement;
            }
        }
		public IListViewEditorModel LogicalControlSetListViewEditorModel
        {
            get
            {
                if (m_listViewLogicalControlSet == null)
                {
                    // Cached from the field's value on first access; a later change to the field's
                    // value is not picked up here.
                    m_listViewLogicalControlSet = (IListViewEditorModel)LogicalControlSetCollection.Value;
                }
                return m_listViewLogicalControlSet;
            }
        }
        public string LogicalControlSetLabel
        {
            get
            {
                // The cast throws InvalidCastException if the label field holds a value that is
                // not a string; null gives null.
                return (string)LabelFieldDefinition.Value;
            }
        }
        #endregion
        #region Private Properties
        private bool IsBatchAddorRemove
        {
            get { return m_boolIsBatchAddorRemove; }
            set { m_boolIsBatchAddorRemove = value; }
        }
        /// <summary>
        /// Uses the assigned project; created and loaded once, then
        /// reused.
        /// </summary>
        private LogicalControlSetElementManager DisconnectedLogicalControlSetManager
        {
            get
            {
                if (m_managerLogicalControlSet == null)
                {
                    // Wraps the project's support element manager of type
                    // IdahoControlElementManager.
                    m_managerLogicalControlSet = new LogicalControlSetElementManager(
                        AssignedProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.IdahoControlElementManager));
                    m_managerLogicalControlSet.Load();
                }
                return m_managerLogicalControlSet;
            }
        }
        private CollectionDomainFieldDefinition LogicalControlSetCollection
        {
            get
            {
                return m_collectionLogicalControlSet;
            }
        }
        private IBindingFieldDefinition LabelFieldDefinition
        {
            get
            {
                return m_fieldDefinitionLabel;
            }
        }
        private IDomainProject AssignedProject
        {
            get
            {
                return this.m_assignedProject;
            }
        }
        #endregion
	}
}
