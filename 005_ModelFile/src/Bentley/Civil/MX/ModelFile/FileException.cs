using System;
using System.Security.Permissions;
using System.Runtime.Serialization;


namespace Bentley.Civil.MX.ModelFile
{
    ///<summary>File specific exceptions</summary>
    /// <remarks>
    /// Exceptions which are thrown by native code are converted to this class with the actual error
    /// code alien to message
    /// </remarks>
    [Serializable()]
    public sealed partial class FileException : Exception, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Only the error-status and deserialization constructors set this; the message-only and
        /// default constructors leave it at the enum's default value.
        /// </summary>
        private ErrorStatus _errorStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileException"/>
        /// class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public FileException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///Initializes a new instance of the <see cref="FileException"/>
        /// class with a specified error message and a reference to the inner
        /// exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="exception">The exception that is the cause of the current
        /// exception. If the innerException parameter is not a
        /// null reference, the current exception is raised in a catch
        /// block that handles the inner exception.</param>
        public FileException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Rebuilds the status from the "errorStatus" entry written by GetObjectData, so the key
        /// and the int cast must match on both sides.
        /// </summary>
        private FileException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _errorStatus = (ErrorStatus)info.GetInt32("errorStatus");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileException"/> class with a specific error status.
        /// </summary>
        /// <param name="errorStatus">Error Status corresponding to an exception</param>
        public unsafe FileException(ErrorStatus errorStatus)
            : base(new string(GetErrorMessage(errorStatus)))
        {
            _errorStatus = errorStatus;
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public FileException()
            : this(default(ErrorStatus))
        {
        }

        /// <summary>
        ///When overridden in a derived class, sets the  <see cref="T:System.Runtime.Serialization.SerializationInfo "></see> with information about the exception.
        /// </summary>
        /// <param name="info">Serialization object to hold exception info</param>
        /// <param name="context">Streaming context to hold stream info</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public sealed override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stored as an int so the deserialization constructor can read it back with GetInt32.
            info.AddValue("errorStatus", (int)_errorStatus);
        }
    } // class FileException
}
