/*
 * Opens the license shutdown notification as a modeless window owned by the application's
 * user-interface owner window. It takes the application model from the query state and hands
 * ModelessFormRegistry the form type and a factory that builds a new form model and form. It
 * always returns true.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;


namespace Syrofen.Framework.Windows.Forms.Support.Actions
{
    public class OpenLicenseShutdownNotificationAction : ActionBase<bool, IQueryApplicationState>
    {

        public OpenLicenseShutdownNotificationAction( IQueryApplicationState queryApplicationState ) : base( "OpenLicenseShutdownNotificationAction", queryApplicationState )
        {
        }



        protected override bool  ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

            ModelessFormRegistry.Current.ShowForm( typeof( LicenseShutdownNotificationForm ), () =>
            {
                LicenseShutdownNotificationFormModel formModel = new LicenseShutdownNotificationFormModel();
                return new LicenseShutdownNotificationForm( formModel );
            }, applicationModel.UserInterface.OwnerWindow );

            return true;
        }
    }
}
