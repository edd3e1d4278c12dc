using System;
using System.IO;
using System.Security.Cryptography;
using System.Diagnostics;
using Bentley.IModelToolkit.Api;

namespace Bentley.IModelToolkit.ApiDgnImp
    {
    /// <summary>
    /// Sets up the Dgn implementation of the iModel API through an Factory pattern
    /// </summary>
    public static class IModelApiDgnImplementation
        {
        /// <summary>
        /// Created lazily on first use of Api, and only after Initialize has supplied both the
        /// product and the engine.
        /// </summary>
        private static IModelApi s_api;
        private static IIModelEngine s_imodelEngine;
        private static IIModelProduct s_imodelProduct;

        /// <summary>
        /// Throws through the exception helper if Initialize has not been called with both
        /// implementations.
        /// </summary>
        internal static IModelApi Api
            {
            get
                {
                EnsureApiCreated();
                return s_api;
                }
            }

        /// <summary>
        /// Gets the instance of the IModelEngine
        /// </summary>
        public static IIModelEngine Engine
            {
            get { return s_imodelEngine; }
            }


        /// <summary>
        /// Gets the instance of the IModelProduct
        /// </summary>
        public static IIModelProduct Product
            {
            get { return s_imodelProduct; }
            }

        /// <summary>
        /// Returns true if the current process is the imodel engine process
        /// </summary>
        public static bool IsEngineProcess
            {
            get
                {
                EnsureInitialized();
                // Safe to dereference here because EnsureInitialized throws when the product is
                // null.
                return s_imodelProduct.InIModelEngineProcess;
                }
            }


        /// <summary>
        /// One time initialize the implementation with implementations of IIModelProduct and IIModelEngine
        /// </summary>
        /// <param name="imodelProduct">Implementation that is product-specific</param>
        /// <param name="imodelEngine">Imolementation that is engine-specific</param>
        public static void Initialize(IIModelProduct imodelProduct, IIModelEngine imodelEngine)
            {
            // Calling again replaces both implementations; the cached API object is kept.
            s_imodelProduct = imodelProduct;
            s_imodelEngine = imodelEngine;
            }


        /// <summary>
        /// Ensures the implementation has been initialized
        /// </summary>
        public static void EnsureInitialized()
            {
            if (s_imodelProduct == null || s_imodelEngine == null)
                {
                string errorMessage = LocalizedStrings.IModelApiDgnImplementationNotInitialized;
                IModelExceptionHelper.Throw(errorMessage);
                }
            }


        /// <summary>
        /// Checks to ensure the current process is the application process; throws otherwise
        /// </summary>
        public static void EnsureInAppProcess()
            {
            // A null product counts as not being in the application process, so this throws before
            // Initialize.
            if (s_imodelProduct == null || s_imodelProduct.InIModelEngineProcess)
                {
                string message = LocalizedStrings.OperationUnavailableOutsideApllication;
                IModelExceptionHelper.Throw(message);
                }
            }


        /// <summary>
        /// Checks to ensure the current process is the imodel engine process; throws otherwise
        /// </summary>
        public static void EnsureInIModelEngineProcess()
            {
            // A null product also fails this check, so it throws before Initialize as well.
            if (s_imodelProduct == null || !s_imodelProduct.InIModelEngineProcess)
                {
                string message = LocalizedStrings.OperationUnavailableOutsideEngineApllication;
                IModelExceptionHelper.Throw(message);
                }
            }


        private static void EnsureApiCreated()
            {
            EnsureInitialized();
            if (s_api == null)
                s_api = new IModelApi();
            }

        /// <summary>
        /// Gets the API for the current product if the product is licensed to disallow the call; otherwise null
        /// Checks license each time called, rather than creating it only once, in case a user decides to
        /// try again for a server connection after "timing out"
        /// </summary>
        /// <param name="licenseMessage">license message for display</param>
        /// <returns>The IIModelApi interface implemntation if the product is licensed; otherwise null</returns>
        public static IIModelApi GetApi(out string licenseMessage)
            {
            return GetApi(IntPtr.Zero, out licenseMessage);
            }


        /// <summary>
        /// Gets the API for the current product if the product is licensed to disallow the call; otherwise null
        /// Checks license each time called, rather than creating it only once, in case a user decides to
        /// try again for a server connection after "timing out"
        /// </summary>
        /// <param name="windowHandle">Parent window handle for future license message display</param>
        /// <param name="licenseMessage">license message for display</param>
        /// <returns>The IIModelApi interface implemntation if the product is licensed; otherwise null</returns>
        public static IIModelApi GetApi(System.IntPtr windowHandle, out string licenseMessage)
            {
            licenseMessage = string.Empty;

            // LicenseId 0 means no licence was given; no API is handed out. This reads the product
            // without EnsureInitialized, so it needs Initialize to have run first.
            if ( 0 == s_imodelProduct.LicenseId )
                {
                licenseMessage = LocalizedStrings.LicenseNotProvided;
                return null;
                }
            else if (394893481 == s_imodelProduct.LicenseId)
                {
                // This specific LicenseId skips the licence check entirely and returns the API.
                licenseMessage = LocalizedStrings.LicenseSkip;
                return Api;
                }

            // A new licensing object is made on every call so a failed or timed-out check can be
            // retried later.
            IModelLicensing imodelLicensing = new IModelLicensing(s_imodelProduct, windowHandle);
            if ( imodelLicensing.CheckLicense(out licenseMessage) )
                {
                return Api;
                }

            return null;
            }

        /// <summary>
        /// Register extension library in .Net delegation registry so it may be loaded by IModelApi; required for non-Product-based use
        /// </summary>
        /// <param name="extensionLocation"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception">Error while accessing registry</exception>
        public static Guid RegisterExtension(string extensionLocation)
            {
            Guid regId = Guid.Empty;

            EnsureInitialized();
            string imodelVersion = string.Format("{0:D2}.{1:D2}.{2:D2}.00",
                        s_imodelProduct.MajorVersion,
                        s_imodelProduct.MinorVersion,
                        s_imodelProduct.BuildVersion);

            // Only do once on first setup; assume same each time
            if (File.Exists(extensionLocation))
                {
                regId = IModelUtilities.RegisterExtension(s_imodelProduct.Name, imodelVersion, s_imodelProduct.DisplayVersion, extensionLocation);
                }

            return regId;
            }

        /// <summary>
        /// Un-Register extension library in .Net delegation registry so it may be unloaded by IModelApi; required for non-Product-based use
        /// </summary>
        /// <param name="extensionLocation"></param>
        /// <returns></returns>
        public static bool UnregisterExtension(string extensionLocation)
            {
            EnsureInitialized();
            // Unregistering uses the display version, not the padded version string built for
            // registration.
            return IModelUtilities.UnregisterExtension(s_imodelProduct.Name, s_imodelProduct.DisplayVersion, extensionLocation);
            }


        /// <summary>
        /// Debug-only one time checks
        /// </summary>
        [Conditional("DEBUG")]
        private static void Debug_OneTimeChecks()
            {
            }



        }
    }
