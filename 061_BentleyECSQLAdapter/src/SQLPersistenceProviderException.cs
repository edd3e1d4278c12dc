using System;
using Bentley.Exceptions;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Bentley.EC.SQLAdapter
    {
    /// <summary>
    /// This exception is thrown when we have failed to persist an instance of an EC.NET Class (ECInstance object).
    /// There should not be any user interaction required in resolving this exception.
    /// </summary>
    [Serializable]
    public class SQLPersistenceProviderException : ProgrammerException
        {
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="message">Please see Message property</param>
        public SQLPersistenceProviderException(string message)
            : base(message)
            {
            }

        /// <summary>
        /// Standard constructor
        /// </summary>
        public SQLPersistenceProviderException()
            {
            }

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="message">Please see Message property</param>
        /// <param name="innerException">Please see InnerException</param>
        public SQLPersistenceProviderException(string message, Exception innerException)
            : base(message, innerException)
            {
            }

        /// <summary>
        /// Standard constructor.
        /// <remarks>Required in order to satisfy serialization guidelines</remarks>
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected SQLPersistenceProviderException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
        }

    /// <summary>
    /// This exception denotes a violation of an assumption on the part of this engine regarding a
    /// number of rows to be affected as the result of a SQL INSERT/UPDATE/DELETE operation
    /// </summary>
    [Serializable]
    public class UnexpectedNumberOfRowsAffectedException : SQLPersistenceProviderException
        {
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="message">Please see Message property</param>
        /// <param name="numberOfRowsAffected">Please see <see cref="NumberOfRowsAffected"/></param>
        public UnexpectedNumberOfRowsAffectedException(string message, int numberOfRowsAffected)
            : base(message)
            {
            // Only this constructor sets the count. The other constructors leave it at 0.
            this.NumberOfRowsAffected = numberOfRowsAffected;
            }
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="message">Please see Message property</param>
        public UnexpectedNumberOfRowsAffectedException(string message)
            : base(message)
            {
            }
        /// <summary>
        /// Standard constructor
        /// </summary>
        public UnexpectedNumberOfRowsAffectedException()
            {
            }
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="message">Please see Message property</param>
        /// <param name="innerException">Please see InnerException</param>
        public UnexpectedNumberOfRowsAffectedException(string message, Exception innerException)
            : base(message, innerException)
            {
            }

        /// <summary>
        /// Standard constructor.
        /// <remarks>Required in order to satisfy serialization guidelines</remarks>
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected UnexpectedNumberOfRowsAffectedException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
            // Reads the value written by GetObjectData. The key names here and there must stay the
            // same.
            this.NumberOfRowsAffected = serializationInfo.GetInt32 ( "numberOfRowsAffected");
        }

        /// <summary>
        /// Standard implementation of <see cref="ISerializable"/> contracts.
        /// <remarks>Required in order to satisfy serialization guidelines.
        /// Calls <see cref="Exception.GetObjectData"/></remarks>
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> instance passed in by the runtime</param>
        /// <param name="context">The <see cref="StreamingContext"/> instance pased in by the runtime</param>
        [SecurityPermissionAttribute( SecurityAction.LinkDemand,  Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
            // The count is added before the base data so it survives serialization. It uses the
            // same key that the deserializing constructor reads.
            info.AddValue("numberOfRowsAffected", NumberOfRowsAffected);
            base.GetObjectData(info, context);
            }

        /// <summary>
        /// Gets or sets the number of rows affected by a SQL operation that was deemed valid by this engine.
        /// <para>NOTE: This value will be 0 for instances where the SQL operation completed succesfully but failed
        /// to satisfy a semantic requirement on the part of this engine.</para>
        /// </summary>
        public int NumberOfRowsAffected { get; set; }
        }
    }
