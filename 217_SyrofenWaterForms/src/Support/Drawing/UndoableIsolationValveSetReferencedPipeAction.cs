/*
 * An undoable action that points a set of isolation valves at one referenced pipe. The constructor
 * reads each valve's current value right away, so Undo restores the state at construction, not at
 * the first Do. Do and Redo write the new pipe id to every valve. Undo writes back each recorded
 * value by position. After a successful Do, the element event channel is told that those valves
 * changed in this one field.
 */
using System;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
// The element type ids under their other names (122).
using DomainElementTypeConstants = Syrofen.Domain.DomainElementTypeConstants;

namespace Syrofen.Water.Forms.Support.Drawing
{
    public class UndoableIsolationValveSetReferencedPipeAction : UndoableActionBase 
    {

        #region fields
        private HmIDCollection m_isolationValveIds;
        private object m_referencedPipeId;
        private DomainElementEventChannel m_domainElementEventChannel;
        private IDomainProject m_project;

        private IEditField m_referencedPipeField;
        private object[] m_oldReferencedPipeIds;
        #endregion fields

        #region constructors
        public UndoableIsolationValveSetReferencedPipeAction(
            HmIDCollection isolationValveIds,
            object referencedPipeId,
            DomainElementEventChannel domainElementEventChannel,
            IDomainProject project)
        {
            m_isolationValveIds = new HmIDCollection(isolationValveIds);
            m_referencedPipeId = referencedPipeId;
            m_domainElementEventChannel = domainElementEventChannel;
            m_project = project;
            // The snapshot is taken here. Valve edits made between construction and Do are
            // overwritten by Undo with these earlier values.
            InitializeOldReferencedPipeIDs();
        }
        #endregion constructors

        #region properties overridden from UndoableActionBase
        public override string Label
        {
            get
            {
                return TextManager.Current["hid.UndoableIsolationValveSetReferencedPipeLabel"];
            }
        }
        #endregion

        #region methods overridden from UndoableActionBase
        protected override void DoActionBasic()
        {
            DoActionImpl();
        }

        protected override void UndoActionBasic()
        {
            UndoActionImpl();
        }

        protected override void RedoActionBasic()
        {
            // Redo reapplies the same pipe id as Do; the snapshot is not retaken.
            DoActionImpl();
        }

        protected override void DoSucceeded()
        {
            DoSucceededImpl();
        }
        #endregion

        #region local properties
        private HmIDCollection IsolationValveIDs
        {
            get
            {
                return m_isolationValveIds;
            }
        }

        private object ReferencedPipeID
        { 
            get
            {
                return m_referencedPipeId;
            }
        }

        private DomainElementEventChannel DomainElementEventChannel
        {
            get
            {
                return m_domainElementEventChannel;
            }
        }

        private IDomainProject Project
        {
            get
            {
                return m_project;
            }
        }

        private IEditField ReferencedPipeField
        {
            get
            {
                // The field is looked up once, by name, topology alternative and isolation valve
                // type, then cached. The cast throws if the field is not an IEditField.
                if (m_referencedPipeField == null)
                {
                    m_referencedPipeField = (IEditField)
                        Project.DomainDataSet.FieldManager.DomainElementField(
                            "HMITopologyReferenceNodeLinkID",
                            (int) Syrofen.Domain.AlternativeType.HMIDataSetTopologyAlternative,
                            (int) DomainElementTypeConstants.ISOLATIONVALVE);
                }
                return m_referencedPipeField;
            }
        }

        private Object[] OldReferencedPipeIDs
        { 
            get
            {
                return m_oldReferencedPipeIds;
            }
        }
        #endregion

        #region local methods
        private void InitializeOldReferencedPipeIDs()
        {
            // This array runs parallel to IsolationValveIDs: slot i holds valve i's old value.
            // Example: valves [10, 11] with pipes [5, null]. Do sets both to 7, and Undo gives
            // back 5 and null.
            m_oldReferencedPipeIds = new Object[IsolationValveIDs.Count];
            for (int i = 0; i < IsolationValveIDs.Count; i++)
            {
                m_oldReferencedPipeIds[i] = ReferencedPipeField.GetValue(IsolationValveIDs[i]); 
            }
        }

        private void DoActionImpl()
        {
            for (int i = 0; i < IsolationValveIDs.Count; i++)
            {
                // The same pipe id object is written to every valve.
                ReferencedPipeField.SetValue(IsolationValveIDs[i], ReferencedPipeID);
            }
        }

        private void UndoActionImpl()
        {
            for (int i = 0; i < IsolationValveIDs.Count; i++)
            {
                // Position i is used for both arrays, so IsolationValveIDs must keep the order it
                // had when the snapshot was taken.
                ReferencedPipeField.SetValue(IsolationValveIDs[i], OldReferencedPipeIDs[i]);
            }
        }

        private void DoSucceededImpl()
        {
            HmIDCollection ids = new HmIDCollection(1);
            // Only the referenced-pipe field is reported as modified.
            ids.Add(ReferencedPipeField.Id);

            // The notice names the isolation valve element type, every valve in the action, the
            // one field id and the project.
            DomainElementEventChannel.NotifyElementsModified(
                (int) DomainElementTypeConstants.ISOLATIONVALVE,
                IsolationValveIDs,
                ids,
                Project);
        }
        #endregion local methods
    }
}
