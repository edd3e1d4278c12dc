/*
 * An undoable action that sets the referenced link field of a group of nodes to one value. The
 * constructor copies the node ids and reads each node's current field value into an array with
 * matching index, for undo. Do and redo write the new value to every node, and undo writes back
 * each saved value. A successful do notifies the domain event channel that this field changed on
 * those nodes.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public class UndoableSetReferencedLinkAction : UndoableActionBase
    {
        private HmIDCollection m_nodeIds;
        private object m_referencedLinkId;
        DomainElementEventChannel m_domainElementEventChannel;
        IDomainProject m_project;

        private IEditField m_referencedLinkField;
        /// <summary>
        /// Entry i holds the value node m_nodeIds[i] had when the action was built.
        /// </summary>
        private object[] m_oldReferencedLinkIds;

        public UndoableSetReferencedLinkAction(HmIDCollection nodeIds, object referencedLinkId, DomainElementEventChannel domainElementEventChannel, IDomainProject project)
        {
            // The action builds its own collection from nodeIds, so the constructor's index order
            // is what the saved values line up with.
            m_nodeIds = new HmIDCollection(nodeIds);
            m_referencedLinkId = referencedLinkId;
            m_domainElementEventChannel = domainElementEventChannel;
            m_project = project;

            // The old values are captured in the constructor, so the action must be built before
            // the field values change.
            InitializeOldReferencedLinkIDs();
        }

        #region UndoableActionBase implementation

        public override string Label
        {
            get
            {
                return TextManager.Current["undoableSetReferencedLinkLabel"];
            }
        }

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
            DoActionImpl();
        }

        /// <summary>
        /// This override does not call base.DoSucceeded. Its only effect is the change
        /// notification.
        /// </summary>
        protected override void DoSucceeded()
        {
            DoSucceededImpl();
        }

        #endregion //UndoableActionBase implementation


        #region Member functions

        /// <summary>
        /// The field is looked up once through the project's field manager on first use and then
        /// cached for later calls.
        /// </summary>
        private IEditField ReferencedLinkField
        {
            get
            {
                if (m_referencedLinkField == null)
                {
                    m_referencedLinkField = (IEditField)m_project.DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", 2, 26);
                }
                return m_referencedLinkField;
            }
        }

        private void InitializeOldReferencedLinkIDs()
        {
            m_oldReferencedLinkIds = new object[m_nodeIds.Count];

            for (int i = 0; i < m_nodeIds.Count; i++)
            {
                m_oldReferencedLinkIds[i] = ReferencedLinkField.GetValue(m_nodeIds[i]);
            }
        }

        private void DoActionImpl()
        {
            for (int i = 0; i < m_nodeIds.Count; i++)
            {
                ReferencedLinkField.SetValue(m_nodeIds[i], m_referencedLinkId);
            }
        }


        /// <summary>
        /// Undo writes each node's own saved value back, index for index with m_nodeIds.
        /// </summary>
        private void UndoActionImpl()
        {
            for (int i = 0; i < m_nodeIds.Count; i++)
            {
                ReferencedLinkField.SetValue(m_nodeIds[i], m_oldReferencedLinkIds[i]);
            }
        }

        /// <summary>
        /// A one-entry collection holds the changed field's id, which goes to the event channel
        /// together with the node ids and the project.
        /// </summary>
        private void DoSucceededImpl()
        {
            HmIDCollection modifiedFieldIds = new HmIDCollection(1);
            modifiedFieldIds.Add(ReferencedLinkField.Id);
            m_domainElementEventChannel.NotifyElementsModified(26, m_nodeIds, modifiedFieldIds, m_project);
        }

        #endregion //Member functions
    }
}
