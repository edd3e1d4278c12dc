using System;
using Bentley.IModelToolkit.Api;

namespace Bentley.IModelToolkit.DgnApi
    {
    /// <summary>
    /// Hides the console while an operation runs, when the policy of the extended data asks for it.
    /// </summary>
    internal static class ConsoleSuppression
        {
        /// <summary>
        /// Setting this variable to 1 is what keeps the console hidden while the operation runs.
        /// </summary>
        private const string NoConsoleVariable = "MS_NO_CONSOLE";
        /// <summary>
        /// Create and execute policies use different bits for the same request, so each type is
        /// tested against its own mask.
        /// </summary>
        private const int CreateNoConsolePolicy = 16;
        private const int ExecuteNoConsolePolicy = 2;

        private static bool IsConsoleSuppressed(IExtendedData extendedData)
            {
            CreateExtendedData createData = extendedData as CreateExtendedData;
            ExecuteExtendedData executeData = extendedData as ExecuteExtendedData;

            // A bit test on the policy enum. Any other kind of extended data, or null, never
            // suppresses the console.
            return (null != createData && ((int)createData.Policy & CreateNoConsolePolicy) == CreateNoConsolePolicy) ||
                   (null != executeData && ((int)executeData.Policy & ExecuteNoConsolePolicy) == ExecuteNoConsolePolicy);
            }

        /// <summary>
        /// Suppresses the console if requested by the policy of the extended data.
        /// </summary>
        /// <param name="extendedData">the data</param>
        /// <returns>The previous value of the console setting, or an empty string</returns>
        internal static string SuppressConsole(IExtendedData extendedData)
            {
            string previousValue = null;

            if (IsConsoleSuppressed(extendedData))
                {
                previousValue = Environment.GetEnvironmentVariable(NoConsoleVariable);
                Environment.SetEnvironmentVariable(NoConsoleVariable, "1");
                }

            // A variable that was unset comes back as an empty string. Passing that back to
            // RestoreConsole removes the variable, which restores the unset state.
            if (null == previousValue)
                previousValue = string.Empty;

            return previousValue;
            }

        /// <summary>
        /// Restores the console setting if it was changed for the extended data.
        /// </summary>
        /// <param name="value">value to restore</param>
        /// <param name="extendedData">the data</param>
        internal static void RestoreConsole(string value, IExtendedData extendedData)
            {
            // The policy is checked again so the variable is touched only when SuppressConsole
            // changed it. Pass the same extended data to both calls.
            if (IsConsoleSuppressed(extendedData))
                {
                Environment.SetEnvironmentVariable(NoConsoleVariable, value);
                }
            }
        }
    }
