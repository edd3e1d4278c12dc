/*
 * Wraps host calls made through Module1 so managed callers can use them. The two key-in methods
 * copy the string into unmanaged ANSI memory and pass its pointer to a Module1 send function.
 * ShowWarningMessage copies two messages as UTF-16 and posts them at the warning priority, and the
 * remaining methods forward single queries. Each buffer is allocated inside try and freed in
 * finally, so it is released even when the native call throws; the methods share no state and need
 * no call order.
 */
using System;
using System.Runtime.InteropServices;
using log4net;
using Bentley.Map.Mobile.NativeApiWrapper;

namespace Bentley.Map.Mobile.NativeApiWrapper
{
    public static class MdlHelper
    {
        private const int WarningMessagePriority = 11;

        public static unsafe void SendKeyIn(string keyIn)
        {
            // Marshal.StringToHGlobalAnsi returns IntPtr.Zero for null, so without this check a
            // null pointer would reach the native send.
            if (keyIn == null)
            {
                throw new ArgumentNullException("keyIn");
            }

            // Starting at Zero lets finally tell whether the allocation happened, so a failed
            // allocation frees nothing.
            var keyInString = IntPtr.Zero;
            try
            {
                // Converts to the system ANSI code page with a terminating null, matching the
                // sbyte* parameter.
                keyInString = Marshal.StringToHGlobalAnsi(keyIn);

                Module1.mdlInput_sendKeyin((sbyte*)keyInString.ToPointer(), 1, -1, 0);
            }
            finally
            {
                if (keyInString != System.IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(keyInString);
                }
            }
        }

        /// <summary>
        /// Same buffer handling as SendKeyIn; only the Module1 send function differs.
        /// </summary>
        public static unsafe void SendSynchronizedKeyIn(string keyIn)
        {
            if (keyIn == null)
            {
                throw new ArgumentNullException("keyIn");
            }

            var keyInString = IntPtr.Zero;
            try
            {
                keyInString = Marshal.StringToHGlobalAnsi(keyIn);

                Module1.mdlInput_sendSynchronizedKeyin((sbyte*)keyInString.ToPointer(), 1, -1, 0);
            }
            finally
            {
                if (keyInString != System.IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(keyInString);
                }
            }
        }

        /// <summary>
        /// Messages are not null-checked: StringToHGlobalUni returns IntPtr.Zero for null, so a
        /// null pointer is passed and nothing is freed for it.
        /// </summary>
        public static unsafe void ShowWarningMessage(string briefMessage, string detailedMessage)
        {
            var briefMessageString = System.IntPtr.Zero;
            var detailedMessageString = System.IntPtr.Zero;
            try
            {
                // UTF-16 buffers match the char* parameters of the wide-character call.
                briefMessageString = Marshal.StringToHGlobalUni(briefMessage);
                detailedMessageString = Marshal.StringToHGlobalUni(detailedMessage);

                Module1.mdlOutput_messageCenterW(WarningMessagePriority, (char*)briefMessageString.ToPointer(), (char*)detailedMessageString.ToPointer(), 0 /* false */);
            }
            finally
            {
                // Each buffer is checked separately, so if the second allocation fails the first
                // is still freed.
                if (detailedMessageString != System.IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(detailedMessageString);
                }

                if (briefMessageString != System.IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(briefMessageString);
                }
            }
        }

        /// <summary>
        /// Asks the host whether the product of this version is licensed; a refusal is logged and
        /// thrown, so nothing is published without a licence.
        /// </summary>
        public static void CheckLicense(string productVersion, ILog logger)
        {
            if (!Module1.mdlLicense_isProductLicensed(productVersion))
            {
                string message = "Bentley Map Mobile Publisher " + productVersion + " is not licensed.";
                logger.Error(message);
                throw new UnauthorizedAccessException(message);
            }
        }

        /// <summary>The full name of the open design file (written for 047, which calls it).</summary>
        public static string GetProjectFileName()
        {
            return Module1.mdlSystem_getCurrMasterFileName();
        }

        /// <summary>Whether the views display patterns (written for 047, which calls it).</summary>
        public static bool GetDisplayPatterns()
        {
            return Module1.mdlView_getDisplayPatterns();
        }

        public static bool ActiveModelIs3D()
        {
            // Any nonzero result, not just 1, counts as 3D.
            return Module1.mdlActiveModel_is3d() == 0 /* false */ ? false : true;
        }
    }
}
