/*
 * Backs the license shutdown notice. It supplies the localized shutdown message, exposes the
 * application's user interface and stops the application on request. It also resolves a "more
 * information" link, falling back to a built-in default when the lookup fails or returns nothing.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    public class LicenseShutdownNotificationFormModel : PreInitializedSyrofenFormModel
    {
        public LicenseShutdownNotificationFormModel() : base("LicenseShutdownNotificationFormModel") {}

        public void StopLicensedApplication()
        {
            ApplicationModel.Stop();
        }

        public string GetMoreMessageLink()
        {
            var buddi = new BUDDIAccessor();
            string retVal;

            // Any exception from the lookup is caught here so the notice can still show a link.
            // The check below also covers a lookup that returns null or an empty string.
            try
            {
                retVal = buddi.GetURLFromBUDDI("HandH_LicensedProductShutdown Link");
            }
            catch
            {
                retVal = DefaultMoreMessageLink;
            }

            if (string.IsNullOrEmpty(retVal))
            {
                retVal = DefaultMoreMessageLink;
            }

            return retVal;
        }

        public string ShutdownMessage
        {
            get
            {
                return TextManager.Current["ProductShutdownRequired"];
            }
        }

        public IUserInterface LicensedUserInterface
        {
            get
            {
                return ApplicationModel.UserInterface;
            }
        }

        private string DefaultMoreMessageLink
        {
            get
            {
                return "https://support.example/wiki/offline-use-license-shutdown";
            }
        }
    }
}
