using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Provides a means to perform label modifications on Domain Elements and Alternatives
    /// and to support relabel label actions from the TableModels.
    /// </summary>
    public class DomainElementLabelActionHelper
    {
        /// <summary>
        /// Constructs a DomainElementLabelActionHelper with the specified IDomainElementManager, DomainElementEventChannel, and IDomainProject.
        /// </summary>
        /// <param name="manager"> IDomainElementManager used to validate existence of Domain Elements and to perform label modifications.</param>
        /// <param name="eventchannel"> DomainElementEventChannel used to fire DomainElementLabelChangedEvent as part of label modification actions.</param>
        /// <param name="project"> IDomainProject used undo label modifications.</param>
        public DomainElementLabelActionHelper(Syrofen.Domain.IDomainElementManager manager, DomainElementEventChannel eventchannel, IDomainProject project)
        {
            m_manager = manager;
            m_eventchannel = eventchannel;
            m_project = project;
        }

        /// <summary>
        /// Constructs a DomainElementLabelActionHelper with the specified ISupportElementManager, SupportElementEventChannel, and IDomainProject.
        /// </summary>
        /// <param name="manager"> ISupportElementManager used to validate existence of Support Elements and to perform label modifications.</param>
        /// <param name="eventchannel"> SupportElementEventChannel used to fire SupportElementLabelChangedEvent as part of label modification actions.</param>
        /// <param name="project"> IDomainProject used undo label modifications.</param>
        public DomainElementLabelActionHelper(Syrofen.Domain.ISupportElementManager manager, SupportElementEventChannel eventchannel, IDomainProject project)
        {
            // The support and alternative channels are stored in a DomainElementEventChannel
            // field, so those channel types must be assignable to it.
            m_manager = manager;
            m_eventchannel = eventchannel;
            m_project = project;
        }

        /// <summary>
        /// Constructs a DomainElementLabelActionHelper with the specified IAlternativeManager, ModelingElementEventChannel, and IDomainProject.
        /// </summary>
        /// <param name="manager"> IAlternativeManager used to validate existence of Alternatives and to perform label modifications.</param>
        /// <param name="eventChannel"> ModelingElementEventChannel used to fire ModelingElementLabelChangedEvents as part of label modification actions.</param>
        /// <param name="project"> IDomainProject used undo label modifications.</param>
        public DomainElementLabelActionHelper(Syrofen.Domain.IAlternativeManager manager, ModelingElementEventChannel eventChannel, IDomainProject project)
        {
            m_manager = manager;
            m_eventchannel = eventChannel;
            m_project = project;
        }

        /// <summary>
        /// Relabel an element with the specified new label.
        /// </summary>
        /// <param name="elementid">Id of element to modify.</param>
        /// <param name="newlabel">New label for element.</param>      
        public void RelabelElement(int elementid, string newlabel)
        {
            // The action carries its own type id, manager, channel and project, so undo does not
            // depend on this helper.
            var relabelAction = NewUndoableDomainElementModifyLabelAction(elementid, newlabel);
            relabelAction.DoAction(m_project.UndoManager);
        }

        /// <summary>
        /// Get the label of the element with the specified Id.
        /// </summary>
        /// <param name="elementid">Id of element to to retrieve label</param>
        /// <returns>The current label for the element</returns>
        public string GetElementLabel(int elementid)
        {
            // The cast throws InvalidCastException for elements that do not implement
            // IEditLabeled.
            var element = (Syrofen.Support.Support.IEditLabeled)m_manager.Element(elementid);
            return element.Label;
        }

        private UndoableDomainElementModifyLabelAction NewUndoableDomainElementModifyLabelAction(int elementid, string newlabel)
        {
            return new UndoableDomainElementModifyLabelAction(ElementTypeID, m_manager, elementid, newlabel, m_eventchannel, m_project);
        }

        /// <summary>
		/// Gets the type id of the elements handled by the manager.
		/// </summary>
		/// <value></value>
        int ElementTypeID
        {
            get
            {
                // Order matters only if one manager implements several of these interfaces, in
                // which case the first match decides the type id.
                if (m_manager is Syrofen.Domain.IDomainElementManager)
                {
                    return ((Syrofen.Domain.IDomainElementManager)m_manager).DomainElementType().Id;
                }
                else if (m_manager is Syrofen.Domain.ISupportElementManager)
                {
                    return ((Syrofen.Domain.ISupportElementManager)m_manager).SupportElementTypeID;
                }
                else if (m_manager is Syrofen.Domain.IAlternativeManager)
                {
                    return ((Syrofen.Domain.IAlternativeManager)m_manager).AlternativeType().Id;

                }
                else
                {
                    // Reached only when the manager implements none of the three manager
                    // interfaces.
                    throw new InvalidOperationException();
                }
            }
        }

        private Syrofen.Domain.IModelingElementManager m_manager = null;
        private DomainElementEventChannel m_eventchannel = null;
        private IDomainProject m_project = null;
    }
}
