using System;

namespace Syrofen.LicensingFacade
{
    /// <summary>
    /// Represents a computer in a hostId group
    /// </summary>
    public class Computer
    {
        /// <summary>
        /// Constructs a Computer object
        /// </summary>
        public Computer()
        {
        }

        /// <summary>
        /// Get/set the path to the license log file. The log file will be ignored until this is set. 
        /// </summary>
        /// <remarks>
        /// Getting this property is not supported. Use the setter to set the path of the license
        /// log file.
        /// Date created  : 1/11/2007 3:51:13 PM
        /// </remarks>
        public string LicenseLogPath
        {
            set
            {
                // The path is wrapped in an unmanaged string because the native client takes an
                // LPCTSTR rather than a managed string.
                UnmanagedString pUstrPath = new UnmanagedString(value);
                Module1.LicenseClient_SetLicenseLogFilePath(pUstrPath.ToLPCTSTR());
                // Disposed only after the native call returns, so the pointer stays valid for the
                // whole call.
                pUstrPath.Dispose();
            }
        }

        /// <summary>
        /// Releases the computer object and suppresses its finalization.
        /// </summary>
        public void Release()
        {
            // This only stops the empty finalizer from running; no native state is released here.
            GC.SuppressFinalize(this);
        }
        
        ~Computer()
        {
            
        }
    }
}
