/*
 * Combines two child models, one for user notifications and one for design standard messages,
 * under a single notification control model. Each child is created lazily on the first read of its
 * property, from the DomainApplicationModel and SelectionInteraction held by the base class.
 * Dispose releases both children and then the base. The report hooks do nothing here: ShowReport
 * is empty and NewReportFormModel returns null.
 */
#region Using Directives

using Syrofen.DesignStandards.Forms.Application;
using Syrofen.Framework.Application;

#endregion

namespace Syrofen.StormSewerProduct.Application
{    
    public class StormSewerProductUserAndDesignStandardNotificationUserControlModel : UserNotificationUserControlModelBase
    {
        #region Fields

        /// <summary>
        /// Stays null until UserNotificationUserControlModel is first read, and is set back to null
        /// by Dispose.
        /// </summary>
        private StormSewerProductNotificationUserControlModelBase m_controlModelUserNotifications = null;
        /// <summary>
        /// Stays null until DesignStandardNotificationsUserControlModel is first read, and is set
        /// back to null by Dispose.
        /// </summary>
        private DesignStandardMessagesUserControlModel m_controlModelDesignStandards = null;

        #endregion

        #region Constructors

        public StormSewerProductUserAndDesignStandardNotificationUserControlModel(IDomainApplicationModel aapplicationmodelDomain, ISelectionInteraction aselectionInteraction)
            : base(aapplicationmodelDomain, aselectionInteraction)
        {
        }

        public StormSewerProductUserAndDesignStandardNotificationUserControlModel(IProjectApplicationModel aprojectApplicationmodel, ISelectionInteraction aselectionInteraction)
            : base(aprojectApplicationmodel, aselectionInteraction)
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Left empty, so asking this combined model to show a report has no effect.
        /// </summary>
        public override void ShowReport()
        {
        }

        /// <summary>
        /// Children that were never read are still null and are skipped, so disposal never forces
        /// their creation.
        /// </summary>
        public override void Dispose()
        {
            if (m_controlModelDesignStandards != null)
            {
                m_controlModelDesignStandards.Dispose();
            }

            // Clearing the field means a read of the property after Dispose builds a new child
            // instead of returning the disposed one.
            m_controlModelDesignStandards = null;

            if (m_controlModelUserNotifications != null)
            {
                m_controlModelUserNotifications.Dispose();
            }

            m_controlModelUserNotifications = null;

            // The base is disposed last, after both children have been released.
            base.Dispose();
        }

        #endregion

        #region Properties

        public StormSewerProductNotificationUserControlModelBase UserNotificationUserControlModel
        {
            get
            {
                // Lazy creation on first read: later reads return the same instance until Dispose
                // clears it.
                if (m_controlModelUserNotifications == null)
                {
                    m_controlModelUserNotifications = NewUserNotificationsUserControlModel();
                }

                return m_controlModelUserNotifications;
            }
        }

        public DesignStandardMessagesUserControlModel DesignStandardNotificationsUserControlModel
        {
            get
            {
                if (m_controlModelDesignStandards == null)
                {
                    m_controlModelDesignStandards = NewDesignStandardNotificationsUserControlModel();
                }

                return m_controlModelDesignStandards;
            }
        }

        #endregion
        
        #region Protected Methods

        /// <summary>
        /// No report form model is provided for the combined view.
        /// </summary>
        public override SyrofenFormModel NewReportFormModel()
        {
            return null;
        }

        #endregion

        #region Helpers

        private StormSewerProductNotificationUserControlModelBase NewUserNotificationsUserControlModel()
        {
            // The child receives the same domain application model and selection interaction that
            // this model's base holds.
            return new StormSewerProductNotificationUserControlModelBase(base.DomainApplicationModel, base.SelectionInteraction);
        }

        private DesignStandardMessagesUserControlModel NewDesignStandardNotificationsUserControlModel()
        {
            // Only the domain application model is passed, with no selection interaction.
            return new DesignStandardMessagesUserControlModel(base.DomainApplicationModel);
        }

        #endregion
    }
}
