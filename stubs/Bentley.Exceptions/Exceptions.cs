// Stand-in for the maker's exception library: the kinds of failure (a fault in the program, in its
// surroundings, or one to show the user) and the policy through which each exception is thrown.
using System;
using System.Globalization;

namespace Bentley.Exceptions
{
    /// <summary>The policy applied to an exception before it is thrown: here, it is thrown as it is.</summary>
    public static class ThrowingPolicy
    {
        public static T Apply<T>(T exception) where T : Exception
        {
            return exception;
        }
    }

    /// <summary>A fault in the program.</summary>
    [Serializable]
    public class ProgrammerException : ApplicationException
    {
        public ProgrammerException() { }
        public ProgrammerException(string message) : base(message) { }
        public ProgrammerException(string message, Exception innerException) : base(message, innerException) { }
        protected ProgrammerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        public ProgrammerException(string message, params object[] messageArgs)
            : base(messageArgs == null || messageArgs.Length == 0 ? message : string.Format(CultureInfo.CurrentCulture, message, messageArgs)) { }
    }

    /// <summary>A failure of the program's surroundings (files, databases, settings).</summary>
    [Serializable]
    public class EnvironmentalException : ApplicationException
    {
        public EnvironmentalException() { }
        public EnvironmentalException(string message) : base(message) { }
        public EnvironmentalException(string message, Exception innerException) : base(message, innerException) { }

        public EnvironmentalException(string message, params object[] messageArgs)
            : base(messageArgs == null || messageArgs.Length == 0 ? message : string.Format(CultureInfo.CurrentCulture, message, messageArgs)) { }
    }

    /// <summary>A failure whose message is meant for the user.</summary>
    [Serializable]
    public class UserFriendlyException : ApplicationException
    {
        public UserFriendlyException() { }
        public UserFriendlyException(string message) : base(message) { }
        public UserFriendlyException(string message, Exception innerException) : base(message, innerException) { }
    }
}
