/*
 * Undoable action that sets one field of one element and remembers the field's value at
 * construction as the value to restore. Doing and redoing write the new value, and undoing writes
 * the old one, all through the field's SetValue. When it has an event channel, it announces
 * success either as a change to that element and field or, when flagged as a reset, as a refresh
 * of the whole element type.
 */
using System;
using System.Globalization;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Support
{
    public class UndoableDomainFieldModifiedAction : UndoableActionBase
    {
        private int                         m_ElementTypeId;
        private int                         m_ElementId;
        private IEditField                  m_Field;
        private object                      m_NewValue;
        private object                      m_OldValue;
        private DomainElementEventChannel   m_DomainEventChannel;
        private IDomainProject              m_Project;
        private IDomainDataSet              m_DomainDataSet;

        private bool                        m_boolIsReset;

        /// <summary>
        /// With this constructor there is no channel or project, so nothing is announced after
        /// success.
        /// </summary>
        public UndoableDomainFieldModifiedAction(int elementTypeId, int elementId, IEditField field, object newValue, IDomainDataSet domainDataSet)
        {
            m_ElementTypeId         = elementTypeId;
            m_ElementId             = elementId;
            m_Field                 = field;
            m_NewValue              = newValue;
            m_DomainDataSet         = domainDataSet;
            // The old value is read now, so the action must be created before the field is
            // changed, or undo would restore the new value.
            m_OldValue              = field.GetValue(elementId);
        }

        public UndoableDomainFieldModifiedAction(
            int elementTypeId,
            int elementId,
            IEditField field,
            object newValue,
            DomainElementEventChannel domainEventChannel,
            IDomainProject project) : this(elementTypeId, elementId, field, newValue, domainEventChannel, project, false)
        {
        }

        public UndoableDomainFieldModifiedAction(
            int elementTypeId,
            int elementId,
            IEditField field,
            object newValue,
            DomainElementEventChannel domainEventChannel,
            IDomainProject project,
            bool isReset)
        {
            m_ElementTypeId         = elementTypeId;
            m_ElementId             = elementId;
            m_Field                 = field;
            m_NewValue              = newValue;
            m_DomainEventChannel    = domainEventChannel;
            m_Project               = project;
            // The data set is taken from the project, so project must not be null here.
            m_DomainDataSet         = project.DomainDataSet;
            m_boolIsReset           = isReset;
            m_OldValue              = field.GetValue(elementId);
        }

        override public string Label
        {
            get
            {
                IDomainElementManager manager = DomainDataSet.DomainElementManager(ElementTypeID);
                String typeLabel = manager.DomainElementType().Label;
                // Rebuilt on every read from the element type label, the id in the current culture
                // and the element's own label.
                return TextManager.Current["editDomainElement", 
                    typeLabel, ElementId.ToString(CultureInfo.CurrentCulture), manager.Element(ElementId).Label];
            }
        }
        override protected void DoSucceeded()
        {
            HmIDCollection idCollection = new HmIDCollection(m_ElementId);
            // The element and field ids are each wrapped in a one-item collection for the change
            // notice.
            HmIDCollection fieldCollection = new HmIDCollection(m_Field.Id);

            if (m_DomainEventChannel != null)
            {
                // A reset announces a refresh of the whole element type rather than a change to
                // one element and field.
                if (!IsReset)
                {
                    m_DomainEventChannel.NotifyElementsModified(
                        m_ElementTypeId, 
                        idCollection, 
                        fieldCollection, 
                        m_Project);
                }
                else
                {
                    m_DomainEventChannel.NotifyElementsRefresh(m_ElementTypeId, m_Project);
                }
            }
        }
        
        /// <summary>
        /// Doing and redoing both write the new value, so a redo after an undo reproduces the
        /// original edit.
        /// </summary>
        override protected void DoActionBasic()
        {
            ModifyValue(m_NewValue);
        }

        override protected void RedoActionBasic()
        {
            ModifyValue(m_NewValue);
        }

        override protected void UndoActionBasic()
        {
            // Restores the value captured at construction.
            ModifyValue(m_OldValue);
        }

        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return m_DomainDataSet;
            }
        }

        protected int ElementId
        {
            get
            {
                return m_ElementId;
            }
        }

        protected int ElementTypeID
        {
            get
            {
                return m_ElementTypeId;
            }
        }

        protected IEditField Field
        {
            get
            {
                return m_Field;
            }
        }

        protected bool IsReset
        {
            get
            {
                return m_boolIsReset;
            }
        }

        protected DomainElementEventChannel DomainElementEventChannel
        {
            get
            {
                return m_DomainEventChannel;
            }
        }

        protected IDomainProject Project
        {
            get
            {
                return m_Project;
            }
        }


        private void ModifyValue(object value)
        {
            // Single write path for do, redo and undo.
            m_Field.SetValue(m_ElementId, value);
        }
    }
}
