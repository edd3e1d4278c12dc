using System;

namespace Bentley.IModelToolkit.ApiDgnImp
    {
    /// <summary>
    /// A convenient place to put basic error handling throws : e.g., IModelExceptionHelper.ThrowNullArgument("bogus");
    /// </summary>
    public static class IModelExceptionHelper
        {
        static IModelExceptionHelper()
            {
            }


        /// <summary>
        /// Throws an approximation of an exception with a specific message; 
        /// if the host has a specific exception handler defined by the application to handle errors, the error will be passed there.
        /// </summary>
        /// <param name="exception">Exception to handle</param>
        public static void Throw(Exception exception)
            {
            // The throwing policy may replace or wrap the exception; whatever it returns is what
            // gets thrown.
            throw Exceptions.ThrowingPolicy.Apply(exception); 
            }

        /// <summary>
        /// Throws an approximation of an exception with a specific message; 
        /// if the host has a specific exception handler defined by the application to handle errors, the error will be passed there.
        /// </summary>
        /// <param name="errorMessage">Error message to be displayed by the exception handler</param>
        public static void Throw(string errorMessage)
            {
            // Every Throw overload ends in Throw(Exception), so the host's policy always sees the
            // exception.
            Throw(new Exception(errorMessage));
            }


        /// <summary>
        /// Throws an approximation of an exception with a specific message and inner exception; 
        /// if the host has a specific exception handler defined by the application to handle errors, the error will be passed there.
        /// </summary>
        /// <param name="errorMessage">Error message to be displayed by the exception handler</param>
        /// <param name="innerException">An inner exception of the context</param>
        public static void Throw(string errorMessage, Exception innerException)
            {
            Throw(new Exception(errorMessage, innerException));
            }

        /// <summary>
        /// Throws an ArgumentNullException with a well-expressed argumentName
        /// </summary>
        /// <param name="argumentName">Argument name that was "invalid"</param>
        public static void ThrowNullArgument(string argumentName)
            {
            Throw(new ArgumentNullException(argumentName));
            }

        /// <summary>
        /// Checks an argument for null, and throws an exception if it is
        /// </summary>
        /// <param name="argument">Object that should not be null</param>
        /// <param name="argumentName">Name of variable that is expected not to be null for nice ex</param>
        public static void CheckForNullArgument(object argument, string argumentName)
            {
            // Only null is checked; an empty string or other empty value passes through.
            if ( null == argument )
                {
                ThrowNullArgument(argumentName);
                }
            }



        /// <summary>
        /// Throws an InvalidArgumentException
        /// </summary>
        /// <param name="argumentName">Argument name that was "invalid"</param>
        /// <param name="problem">string describing how it was invalid, if possible</param>
        public static void ThrowArgumentInvalid(string argumentName, string problem)
            {
            // The message is built by plain concatenation, so the localized parts must carry their
            // own spacing.
            string errorMessage = LocalizedStrings.TheArgument + argumentName + LocalizedStrings.NotValid + problem;
            Throw(new ArgumentException(errorMessage) );
            }


        /// <summary>
        /// Throws an unimplmmented exception
        /// </summary>
        public static void ThrowUnimplemented()
            {
            Throw(new Exception(LocalizedStrings.OperationNotImplemented));
            }

        /// <summary>
        /// Throws an internal error exception
        /// </summary>
        public static void ThrowInternalError(string problem)
            {
            // The problem text is added straight after the localized prefix with no separator.
            string errorMessage = LocalizedStrings.InternalErrorOccured + problem;
            Throw(new Exception(errorMessage));
            }


        /// <summary>
        /// Throws an invalid operation exception
        /// </summary>
        public static void ThrowInvalidOperation(string problem)
            {
            string errorMessage = LocalizedStrings.InvalidOperationAttempted + problem;
            Throw(new InvalidOperationException(errorMessage));
            }

        }
    }
