/*
 * Converts an arbitrary value to the string 1 or 0. When Convert.ToBoolean rejects the value, such
 * as a string other than true or false, it logs an error with the caller's context and returns the
 * default in the same form.
 */
using System;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.Support;

namespace Syrofen.Support.OOP.Library
{
    public class TypeLibrary
    {
        public static string GetBooleanString(object supposedBoolean, bool defaultResult, string context, ActionLogger logger)
        {
            try
            {
                return GetBooleanString(Convert.ToBoolean(supposedBoolean));
                
            }
            catch
            {
                if (logger != null)
                {
                    logger.WriteMessage(OutputLevel.Errors, TextManager.Current["hso_LogMessage_UnableToProcessDatabaseBoolean", context]);
                }

                return GetBooleanString(defaultResult);
            }
        }

        /// <summary>
        /// Database bit fields are stored as 1 or 0.
        /// </summary>
        /// <param name="boolean"></param>
        /// <returns></returns>
        private static string GetBooleanString(bool boolean)
        {
            return boolean == true ? "1" : "0";
        }
    }
}
