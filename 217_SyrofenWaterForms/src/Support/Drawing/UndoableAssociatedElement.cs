/*
 * Records one edit to element fields as an undoable action, in two variants: one sets a customer
 * meter's associated element, the other points a set of taps at a referenced pipe. In both, do and
 * redo write the new value through an IEditField, and undo writes back the old value. The
 * DoSucceeded hook announces the change on the DomainElementEventChannel, giving the element ids
 * and the single field id that changed. The meter action takes its old value from the caller,
 * while the tap action reads the old values itself when it is built, so it must be built before
 * the taps are changed.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Support.Drawing
{
    /// <summary>
    /// Undoable write of one value into one customer meter's associated element field. The caller
    /// supplies both the old and the new value, so undo restores exactly what the caller passed as
    /// old, not what the field held beforehand.
    /// </summary>
    public class UndoableCustomerMeterSetAssociatedElementAction : UndoableActionBase
    {
        private DomainElementEventChannel m_domainElementEventChannel;
        private IDomainProject m_project;

        private IEditField m_associatedElementField;
        private int m_customerMeterId;
        private object m_oldAssociatedElementId;
        private object m_newAssociatedElementId;

        /// <summary>
        /// Only stores its arguments; nothing is read from or written to the field until the action
        /// is performed.
        /// </summary>
        public UndoableCustomerMeterSetAssociatedElementAction(
            int customerMeterId,
            object oldAssociatedElementId,
            object newAssociatedElementId,
            IEditField associatedElementField,
            DomainElementEventChannel domainElementEventChannel,
            IDomainProject project)
        {
            m_domainElementEventChannel = domainElementEventChannel;
            m_project = project;

            m_customerMeterId = customerMeterId;
            m_oldAssociatedElementId = oldAssociatedElementId;
            m_newAssociatedElementId = newAssociatedElementId;
            m_associatedElementField = associatedElementField;
        }

        /// <summary>
        /// Display text comes from the TextManager resource key, so the label follows the current
        /// text resources.
        /// </summary>
        public override string Label
        {
            get
            {
                return TextManager.Current["hwfCustomerMeterSetAssociatedElement"];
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

        /// <summary>
        /// Redo repeats the do step, writing the new value again rather than replaying a saved
        /// state.
        /// </summary>
        protected override void RedoActionBasic()
        {
            DoActionImpl();
        }

        protected override void DoSucceeded()
        {
            DoSucceededImpl();
        }

        private int CustomerMeterID
        {
            get
            {
                return m_customerMeterId;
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

        private IEditField AssociatedElementField
        {
            get
            {
                return m_associatedElementField;
            }
        }

        private object OldAssociatedElement
        {
            get
            {
                return m_oldAssociatedElementId;
            }
        }

        private object NewAssociatedElement
        {
            get
            {
                return m_newAssociatedElementId;
            }
        }

        private void DoActionImpl()
        {
            AssociatedElementField.SetValue(CustomerMeterID, NewAssociatedElement);
        }

        private void UndoActionImpl()
        {
            AssociatedElementField.SetValue(CustomerMeterID, OldAssociatedElement);
        }

        /// <summary>
        /// Builds one-element id collections so the event channel reports exactly one meter and one
        /// field as modified, under the customer node element manager type.
        /// </summary>
        private void DoSucceededImpl()
        {
            HmIDCollection fieldIds = new HmIDCollection(1);
            fieldIds.Add(AssociatedElementField.Id);

            HmIDCollection customerMeterIds = new HmIDCollection(1);
            customerMeterIds.Add(CustomerMeterID);

            DomainElementEventChannel.NotifyElementsModified((int)DomainElementType.CustomerNodeElementManager, customerMeterIds, fieldIds, Project);
        }

    }

    /// <summary>
    /// Undoable action that sets the referenced pipe field of every given tap to one pipe id, and
    /// on undo restores each tap's own previous value.
    /// </summary>
    public class UndoableTapSetReferencedPipeAction : UndoableActionBase
    {
        private HmIDCollection m_tapIds;
        private object m_referencedPipeId;
        private DomainElementEventChannel m_domainElementEventChannel;
        private IDomainProject m_project;

        private IEditField m_referencedPipeField;
        /// <summary>
        /// Holds each tap's value from before the change, indexed in step with TapIDs, so position
        /// i belongs to the tap at position i.
        /// </summary>
        private object[] m_oldReferencedPipeIds;

        public UndoableTapSetReferencedPipeAction(
            HmIDCollection tapIds,
            object referencedPipeId,
            DomainElementEventChannel domainElementEventChannel,
            IDomainProject project)
        {
            // The ids are placed in a new HmIDCollection held by this action; the captured old
            // values, do, undo and the notification all use this collection.
            m_tapIds = new HmIDCollection(tapIds);
            m_referencedPipeId = referencedPipeId;
            m_domainElementEventChannel = domainElementEventChannel;
            m_project = project;

            // Must follow the assignment of m_project, because reading the old values resolves
            // ReferencedPipeField through Project. The old values are therefore those present at
            // construction, and undo writes them back even if the taps changed after that.
            InitializeOldReferencedPipeIDs();
        }

        public override string Label
        {
            get
            {
                return TextManager.Current["hid.UndoableTapSetReferencedPipeLabel"];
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

        protected override void DoSucceeded()
        {
            DoSucceededImpl();
        }

        private HmIDCollection TapIDs
        {
            get
            {
                return m_tapIds;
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

        /// <summary>
        /// Resolved on first use from the project's field manager as the
        /// HMITopologyReferenceNodeLinkID field of the topology alternative for tap elements, then
        /// cached for every later read or write.
        /// </summary>
        private IEditField ReferencedPipeField
        {
            get
            {
                if (m_referencedPipeField == null)
                {
                    m_referencedPipeField =
                        (IEditField)Project.DomainDataSet.FieldManager.DomainElementField(
                            "HMITopologyReferenceNodeLinkID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.TapNodeElementManager);
                }

                return m_referencedPipeField;
            }
        }

        private object[] OldReferencedPipeIDs
        {
            get
            {
                return m_oldReferencedPipeIds;
            }
        }

        /// <summary>
        /// Reads each tap's current field value into an array sized to the tap count. With no taps
        /// the array is empty and do and undo change nothing; a duplicated id gets the same old
        /// value at both positions.
        /// </summary>
        private void InitializeOldReferencedPipeIDs()
        {
            m_oldReferencedPipeIds = new object[TapIDs.Count];
            for (int i = 0; i < TapIDs.Count; i++)
            {
                m_oldReferencedPipeIds[i] = ReferencedPipeField.GetValue(TapIDs[i]);
            }
        }

        /// <summary>
        /// Writes the same pipe id to every tap in collection order.
        /// </summary>
        private void DoActionImpl()
        {
            for (int i = 0; i < TapIDs.Count; i++)
            {
                ReferencedPipeField.SetValue(TapIDs[i], ReferencedPipeID);
            }
        }

        /// <summary>
        /// Restores per tap from the parallel array: if taps 7 and 9 held pipes 3 and 5 before the
        /// change, undo writes 3 back to tap 7 and 5 to tap 9.
        /// </summary>
        private void UndoActionImpl()
        {
            for (int i = 0; i < TapIDs.Count; i++)
            {
                ReferencedPipeField.SetValue(TapIDs[i], OldReferencedPipeIDs[i]);
            }
        }

        /// <summary>
        /// Reports all taps of the action, together with the single referenced pipe field, as
        /// modified under the tap element manager type; the call is made even when the tap
        /// collection is empty.
        /// </summary>
        private void DoSucceededImpl()
        {
            HmIDCollection fieldIds = new HmIDCollection(1);
            fieldIds.Add(ReferencedPipeField.Id);
            

            DomainElementEventChannel.NotifyElementsModified((int)DomainElementType.TapNodeElementManager, TapIDs, fieldIds, Project);
        }
    }
}
