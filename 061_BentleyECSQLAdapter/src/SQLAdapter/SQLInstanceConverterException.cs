/*
 * Defines an exception type for the SQL instance converter that derives from ProgrammerException,
 * and each constructor hands its arguments unchanged to the matching base constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Bentley.Exceptions;

namespace SQLAdapter
    {
    [global::System.Serializable]
    public class SQLInstanceConverterException : ProgrammerException
        {
        public SQLInstanceConverterException (string message)
            : base (message)
            {
            }

        public SQLInstanceConverterException ()
            {
            }

        public SQLInstanceConverterException (string message, Exception innerException)
            : base (message, innerException)
            {
            }

        /// <summary>
        /// Deserialization constructor that runtime serialization calls, because of the
        /// Serializable attribute, to rebuild the exception from stored data.
        /// </summary>
        protected SQLInstanceConverterException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            {
            }
        }
    }
