using System;
using Bentley.SelectServer.Client;
using System.Globalization;
using Bentley.IModelToolkit.Api;

namespace Bentley.IModelToolkit.ApiDgnImp
    {
/// <summary>
/// Provides a simple layer of licensing information for the IModelApi product
/// </summary>
/// <remarks>
/// Classes that implentment the IIModelProduct interface should use this class to implement CheckLicense-like methods.
/// </remarks>

    public class IModelLicensing
        {
        /// <summary>
        /// This constant needs to match what RULELicSystemInternal::GetExtendedPlatformKeyName returns in the IModel Microstation process.
        /// </summary>
        private const string PRE_EXTENDED_PLATFORM = "IMEP_";


        private IModelProduct _imodelProduct;
        private IntPtr _windowHandle;


        /// <summary>
        /// Construtor for a IIModelLicense class instance
        /// </summary>
        /// <param name="imodelProduct">product for which the license shalll check</param>
        public IModelLicensing(IIModelProduct imodelProduct)
            {
            // The "as" cast gives null for other IIModelProduct types, and CheckLicense would then
            // fail with a null reference.
            _imodelProduct = imodelProduct as IModelProduct;

            // When no window handle is provided, we just do not pop up message boxes.
            _windowHandle = IntPtr.Zero;
            }

        /// <summary>
        /// Construtor for a IIModelLicense class instance
        /// </summary>
        /// <param name="imodelProduct">product for which the license shalll check</param>
        /// <param name="windowHandle">main window handle, used if any messages need to be displayed</param>
        public IModelLicensing(IIModelProduct imodelProduct, IntPtr windowHandle)
            {
            _imodelProduct = imodelProduct as IModelProduct;
            _windowHandle = windowHandle;
            }




        /// <summary>
        /// Checks if the product license is available
        /// </summary>
        /// <param name="licenseMessage">message returned about the license</param>
        /// <returns>True if the product allows availability; false otherwise</returns>
        public bool CheckLicense(out string licenseMessage)
            {
            bool allowProductUse = false;
            licenseMessage = string.Empty;

            // Choose a useful language for offline message prompts
            MessageLanguage messageLanguage = LicenseClient.GetMessageLanguage(CultureInfo.CurrentCulture);

            // The following logic is copied from the DesktopClient.Dll: StartDesktopLicense2.
            // Set of code to call into the License Server
            //

            IntPtr clientAttributes = IntPtr.Zero;

            // A negative LicenseId together with a positive override product id selects the
            // development override path.
            if ((_imodelProduct.LicenseId < 0) && (_imodelProduct.OverrideProductId > 0))
                {
                // This is the development mode license case, with the developer overriding to use imodel extended platform
                // licensing in the non-IMODEL process.

                if (string.IsNullOrEmpty(_imodelProduct.ExtendedPlatform))
                    {
                    // Note this one localized message that does not relate to our SelectServerLicense.dll
                    licenseMessage = LocalizedStrings.ExtendedPlatformMustSet;
                    // Fails before any licence client state is set, so nothing needs freeing.
                    return false; // There are no parameters which can set the correct key and value to overcome this particuar license error.
                    }

                // Imodel Extended platorm registered value should always have pre-pended text.
                string extendedPlatform = PRE_EXTENDED_PLATFORM + _imodelProduct.ExtendedPlatform;


                // Dev overridden licnse case, we need to do all the work here that is done in the microstation imodel process
                // in RULELicoseApi::LicSystemStartLimLicense.


                LicenseClient.SetOverrideServerInformation(_imodelProduct.OverrideProductId, _imodelProduct.OverrideServerName, _imodelProduct.OverrideServerPassword, false);
                

                LicenseClient.InitClientAttributesStruct(ref clientAttributes);
                LicenseClient.AddClientAttribute(clientAttributes, ClientAttrKey.ExtendedPlatform, extendedPlatform, null);

                // The status returned here is ignored; this path always allows use.
                LicenseClient.StartDesktopLicense3(_imodelProduct.OverrideProductId, _imodelProduct.DisplayVersion, LicenseClient.LICCLIENT_DURATION_Desktop, null, clientAttributes);

                if (IntPtr.Zero != clientAttributes)
                    {
                    LicenseClient.FreeClientAttributesStruct(ref clientAttributes);
                    }
                // We have no way of determining success or failure of the lower levels code, so we need to let it go which is how
                // the microstation imodel process does things.
                
                // Return a non-error, non-timeout message but be sure all code paths let an external API caller know they are
                // in a bad-license case.
                licenseMessage = LocalizedStrings.LicenseLoggingOnly;
                // Returns true while the message tells callers the licence is only being logged.
                return true;
                }



            //
            // Normal, shipping license case paths
            //

            if (!string.IsNullOrEmpty(_imodelProduct.ExtendedPlatform))
                {
                // The attributes structure is only allocated when an extended platform is set;
                // otherwise the pointer stays zero.
                LicenseClient.InitClientAttributesStruct(ref clientAttributes);
                LicenseClient.AddClientAttribute(clientAttributes, ClientAttrKey.ExtendedPlatform, _imodelProduct.ExtendedPlatform, null);
                }

            LicenseStatus licenseStatus
                = LicenseClient.StartDesktopLicense3(_imodelProduct.LicenseId,
                            _imodelProduct.DisplayVersion, LicenseClient.LICCLIENT_DURATION_Desktop, null, clientAttributes);
            switch (licenseStatus)
                {
                case LicenseStatus.LicenseOk:
                    licenseMessage = LocalizedStrings.LicenseOK;
                    allowProductUse = true;
                    break;

                case LicenseStatus.LicenseExpiring:
                    // Three licensing levels will result from calling this API
                    // - offline with valid locally stored license; # of days the license has until becoming invalid is returned
                    // - online successfully; full network connectivity; # of days until license becomes invalid 
                    // - offline; license stored locally, but beyond max days to be offline, or license changed after last connect, etc.

                    if (_windowHandle != IntPtr.Zero)
                        {
                        LicenseClient.DisplayExpirationMessage(_windowHandle,
                                _imodelProduct.LicenseId, _imodelProduct.DisplayName, messageLanguage);
                        }

                    // Zero days blocks use; any other count lets the product run while the message
                    // shows the days left.
                    int daysLicenseWillLast = LicenseClient.GetDaysUntilDisabled(_imodelProduct.LicenseId);

                    licenseMessage = string.Format(LocalizedStrings.LicenseExpiresDays, daysLicenseWillLast);

                    // If zero, we want to disallow product use; otherwise allow it to run apparently correctly.
                    allowProductUse = (0 != daysLicenseWillLast);
                    break;


                case LicenseStatus.LicenseCrippled:
                    licenseMessage = LocalizedStrings.LicenseCrippled;
                    allowProductUse = false;
                    break;

                case LicenseStatus.LicenseOffline:
                    licenseMessage = LocalizedStrings.LicenseOffline;
                    allowProductUse = false;
                    break;

                // Trial licences are allowed to run, just like LicenseOk.
                case LicenseStatus.LicenseTrial:
                    licenseMessage = LocalizedStrings.LicenseTrial;
                    allowProductUse = true;
                    break;

                case LicenseStatus.LicenseError:
                    licenseMessage = LocalizedStrings.LicenseError;
                    allowProductUse = false;
                    break;

                default:
                    licenseMessage = LocalizedStrings.LicenseUnknown;
                    allowProductUse = false;
                    break;
                }

            // A status message is only shown when a window handle was given; without one, callers
            // depend only on licenseMessage.
            if (!allowProductUse && _windowHandle != IntPtr.Zero)
                {
                LicenseClient.DisplayStatusMessage(_windowHandle,
                        _imodelProduct.LicenseId, null, _imodelProduct.DisplayName,
                            licenseMessage, messageLanguage);
                }


            // The attributes are freed after both the start call and any message display.
            if (IntPtr.Zero != clientAttributes)
                {
                LicenseClient.FreeClientAttributesStruct(ref clientAttributes);
                }

            return allowProductUse;
            }
        }


    }
