using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Base for undoable domain-element actions; holds the event channel and project used for
    /// change notifications.
    /// </summary>
    public abstract class UndoableDomainElementActionBase : UndoableActionBase
    {
        #region Constructors

        /// <summary>
        /// Default constructor for <see cref="UndoableDomainElementActionBase"/>
        /// </summary>
        /// <param name="eventchannel">The event channel for the domain elements.</param>
        /// <param name="project">The domain project in use.</param>
        public UndoableDomainElementActionBase(DomainElementEventChannel eventchannel, IDomainProject project)
        {
            m_domainelementeventchannel = eventchannel;
            m_project = project;
        }

        /// <summary>
        /// Empty constructor for <see cref="UndoableDomainElementActionBase"/>
        /// </summary>
        public UndoableDomainElementActionBase()
        {
        }

        #endregion


        #region Detailed Members
        #region Instance Variables

        /// <summary>
        /// The domain element event channel for the action.
        /// </summary>
        protected DomainElementEventChannel DomainElementEventChannel
        {
            get
            {
                return m_domainelementeventchannel;
            }
        }

        /// <summary>
        /// The domain project for the action.
        /// </summary>
        protected IDomainProject Project
        {
            get
            {
                return m_project;
            }
        }
        #endregion
        #endregion

        #region Private Members
        #region Instance Variables
        private DomainElementEventChannel m_domainelementeventchannel;
        private IDomainProject m_project;
        #endregion
        #endregion
    }
}
