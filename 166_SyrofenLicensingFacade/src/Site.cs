using System;
using System.Runtime.InteropServices;

namespace Syrofen.LicensingFacade
{
    /// <summary>
    /// Represents a site
    /// </summary>
    public class Site
    {
        /// <summary>
        /// Shared by every caller through Current; only Current assigns it, so it is created once
        /// and never reset.
        /// </summary>
        private static Site CurrentSite = null;

        /// <summary>
        /// Gets the current site, creating it on first use
        /// </summary>
        public static Site Current
        {
            get
            {
                // The first read creates the site; every later read returns that same instance.
                if (CurrentSite == null)
                {
                    CurrentSite = new Site();
                }
                return CurrentSite;
            }
        }

        /// <summary>
        /// Constructs a site
        /// </summary>
        private Site()
        {
        }
        
        /// <summary>
        /// Gets whether the site is activated
        /// </summary>
        /// <returns>True if the site has an activation key</returns>
        /// <remarks>
        /// Date created  : 1/11/2007 2:57:48 PM
        /// </remarks>
        public bool IsActivated
        {
            // Marshals the result as one byte for native callers instead of the default four-byte
            // Win32 BOOL.
            [return:MarshalAs(UnmanagedType.U1)]
            get
            {
                return (null != SelectServerName && null != ActivationKey);
            }
        }

        /// <summary>
        /// Gets or sets the activation license key to be used in checking out HIP features.
        /// </summary>
        /// <params name="pUstrActivationKey">The activation licens key to set</params>
        /// <remarks>
        /// The getter reads the key back from the license client. Use IsActivated getter to
        /// determine whether HIP license server name has been set.  
        /// Date created  : 1/11/2007 3:25:20 PM
        /// </remarks>
        public string ActivationKey
        {
            get
            {
                return Module1.LicenseClient_GetActivationKey();
            }
            set
            {
                UnmanagedString pUstrActivationKey = null;
                // A null key is sent to the native client as an empty string, so UnmanagedString
                // never receives null.
                if (value == null)
                {
                    pUstrActivationKey = new UnmanagedString(string.Empty);
                }
                else
                {
                    pUstrActivationKey = new UnmanagedString(value);
                }
                Module1.LicenseClient_SetActivationKey(pUstrActivationKey.ToLPCTSTR());
                // Disposed after the native call so the pointer stays valid until the call
                // returns.
                pUstrActivationKey.Dispose();
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the Select server.
        /// </summary>
        /// <params name="pUstrServerName">The Select server name</params>
        /// <remarks>
        /// The getter reads the name back from the license client. Use IsActivated getter to
        /// determine whether the Select server name has been set.  
        /// Date created  : 1/11/2007 3:25:20 PM
        /// </remarks>
        public string SelectServerName
        {
            get
            {
                return Module1.LicenseClient_GetServerName();
            }
            set
            {
                UnmanagedString pUstrServerName = null;
                // As with ActivationKey, null is sent as an empty string rather than passed to
                // UnmanagedString.
                if (null == value)
                {
                    pUstrServerName = new UnmanagedString(string.Empty);
                }
                else
                {
                    pUstrServerName = new UnmanagedString(value);
                }
                Module1.LicenseClient_SetServerName(pUstrServerName.ToLPCTSTR());
                pUstrServerName.Dispose();
            }
        }

        /// <summary>
        /// Gets the id of the site, as the license client knows it from the activation.
        /// </summary>
        public string ID
        {
            get
            {
                return Module1.LicenseClient_GetSiteID();
            }
        }

        private void Release()
        {
            GC.SuppressFinalize(this);
        }
        
        ~Site()
        {
            
        }
    }
}
