/*
 * Supplies a storm sewer notification control model for reports: it builds on the shared
 * notification base and only changes which detail processor and editor model it creates. Detail
 * processing goes to a storm sewer processor built over the domain application model, and no
 * editor model is supplied.
 */
#region Using Directives

using Syrofen.DesignStandards.Forms;
using Syrofen.DesignStandards.Forms.Application;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.Application;

#endregion

namespace Syrofen.StormSewerProduct.Application
{
    public class StormSewerProductReportDesignStandardNotificationUserControlModel :
        StormSewerProductNotificationUserControlModelBase
    {
        #region Constructors

        public StormSewerProductReportDesignStandardNotificationUserControlModel(IDomainApplicationModel aapplicationmodelDomain, ISelectionInteraction aselectionInteraction)
            : base(aapplicationmodelDomain, aselectionInteraction)
        {
        }

        #endregion

        #region Overrides

        public override UserNotificationDetailProcessor NewUserNotificationDetailProcessor()
        {
            // The base ApplicationModel is cast to IDomainApplicationModel, so if it holds any
            // other kind of model the cast throws an InvalidCastException.
            return new StormSewerProductUserNotificationDetailProcessor((IDomainApplicationModel)base.ApplicationModel);
        }

        protected override UserNotificationEditorModel NewUserNotificationEditorModel()
        {
            // Returning null means this report variant supplies no notification editor model.
            return null;
        }

        #endregion
    }
}
