/*
 * Builds exceptions for the SQL Server storage layer and looks up localized strings. Every factory
 * creates an exception and passes it through ThrowingPolicy.Apply. It returns what the policy
 * gives back rather than throwing, so callers write the throw themselves, as in throw
 * ExceptionHelper.NotSupportedException ("Arc Segments").
 */
using System;
using System.Data.SqlTypes;
using System.IO;
using System.Text;
using System.Reflection;
using System.Globalization;
using System.Resources;

using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;

namespace Bentley.EngineeringContent.Storage.SqlServer
{
    public class ExceptionHelper
    {
        /// <summary>
        /// A new ResourceManager over the executing assembly's LocalizableStrings resources is
        /// created on every call, and GetString yields null for an unknown key.
        /// </summary>
        public static string GetLocalizedString (string key)
        {
            ResourceManager resourceManager = new ResourceManager ("Bentley.EngineeringContent.Storage.SqlServer.LocalizableStrings", Assembly.GetExecutingAssembly ());
            return resourceManager.GetString (key);
        }

        /// <summary>
        /// Each NotSupportedException overload appends the value to the token with no separator, so
        /// the token must carry its own trailing space or punctuation. The Type overload uses
        /// FullName, and the SqlString overload reads Value, which throws for a null SqlString.
        /// </summary>
        public static Exception NotSupportedException (string token, ECRelationalDataTypes variableValue)
        {
            return CreateException (new NotSupportedException (token + variableValue));
        }

        public static Exception NotSupportedException (string token, Type variableValue)
        {
            return CreateException (new NotSupportedException (token + variableValue.FullName));
        }

        public static Exception NotSupportedException (string token, SqlString variableValue)
        {
            return CreateException (new NotSupportedException (token + variableValue.Value));
        }

        public static Exception NotSupportedException (string token)
        {
            return CreateException (new NotSupportedException (token));
        }

        public static Exception NotSupportedException ()
        {
            return CreateException (new NotSupportedException ());
        }

        public static Exception ProgrammerException (string message)
        {
            ProgrammerException gripe = new ProgrammerException (message);
            return CreateException (gripe);
        }

        public static Exception ProgrammerException (string message, Exception gripe)
        {
            ProgrammerException exception = new ProgrammerException (message, gripe);
            return CreateException (exception);
        }

        public static Exception UserFriendlyException (string message, Exception gripe)
        {
            // The text is the message line, then, when gripe is not null, a blank line and the
            // inner message. For example "Save failed" with an inner "Timeout" gives three lines:
            // Save failed, an empty line, Timeout.
            StringWriter stringBuilder = new StringWriter (CultureInfo.CurrentCulture);
            stringBuilder.WriteLine (message);
            if (null != gripe)
            {
                stringBuilder.WriteLine ();
                stringBuilder.WriteLine (gripe.Message);
            }
            UserFriendlyException userFriendlyException = new UserFriendlyException (stringBuilder.ToString (), gripe);
            return CreateException (userFriendlyException);
        }

        /// <summary>
        /// This is the single route for every factory, so ThrowingPolicy alone decides which
        /// exception object callers receive.
        /// </summary>
        private static Exception CreateException (Exception gripe)
        {
            return ThrowingPolicy.Apply (gripe);
        }
    }
}
