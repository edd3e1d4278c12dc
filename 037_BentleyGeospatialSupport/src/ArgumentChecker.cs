using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

using Bentley.Exceptions;

namespace Bentley.Geospatial.Support
{
    /// <summary>
    /// Provides a utility to perform and react to various argument-related checks.
    /// </summary>
    public static class ArgumentChecker
    {
        /// <summary>
        /// Throws an <see cref="ArgumentException"/> exception, with a default argument name, should the specified condition be true.
        /// </summary>
        /// <param name="condition">
        /// The condition to check.
        /// </param>
        /// <param name="exceptionMessage">
        /// The exception message to construct the exception with (in case of a <c>true</c> <paramref name="condition"/>).
        /// </param>
        /// <exception cref="ArgumentException">
        /// The supplied condition has evaluated to <c>true</c> and the resulting exception is thrown.
        /// </exception>
        public static void ThrowIfTrue(bool condition, string exceptionMessage)
        {
            // A null argument name makes the exception omit the parameter name.
            ThrowIfTrue(condition, null, exceptionMessage);
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> exception should the specified condition be true.
        /// </summary>
        /// <param name="condition">
        /// The condition to check.
        /// </param>
        /// <param name="argumentName">
        /// The name of the outermost argument; that is, the name of the argument that either directly or indirectly resulted
        /// in the current exception.
        /// </param>
        /// <param name="exceptionMessage">
        /// The exception message to construct the exception with (in case of a <c>true</c> <paramref name="condition"/>).
        /// </param>
        /// <exception cref="ArgumentException">
        /// The supplied condition has evaluated to <c>true</c> and the resulting exception is thrown.
        /// </exception>
        public static void ThrowIfTrue(bool condition, string argumentName, string exceptionMessage)
        {
            // Null culture and parameters mean the message is formatted with the current thread
            // culture and no arguments.
            ThrowIfTrue(condition, argumentName, null, exceptionMessage, null);
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> exception should the specified condition be true.
        /// </summary>
        /// <param name="condition">
        /// The condition to check.
        /// </param>
        /// <param name="argumentName">
        /// The name of the outermost argument; that is, the name of the argument that either directly or indirectly resulted
        /// in the current exception.
        /// </param>
        /// <param name="cultureInfo">
        /// Provides culture-specific formatting information (used when combining the exception message format
        /// and the exception message parameters).
        /// </param>
        /// <param name="exceptionMessage">
        /// The exception message to construct the exception with (in case of a <c>true</c> <paramref name="condition"/>).
        /// </param>
        /// <param name="exceptionMessageParameters">
        /// All objects in this array are optional parameters for the <paramref name="exceptionMessage"/> format string.
        /// </param>
        /// <exception cref="ArgumentException">
        /// The supplied condition has evaluated to <c>true</c> and the resulting exception is thrown.
        /// </exception>
        public static void ThrowIfTrue(bool condition, string argumentName, CultureInfo cultureInfo,
            string exceptionMessage, params object[] exceptionMessageParameters)
        {
            // The message is formatted only when the condition holds, so a passing check does no
            // string work.
            if (condition)
            {
                ThrowArgumentException(argumentName, cultureInfo, exceptionMessage, exceptionMessageParameters);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> exception, with a default argument name, should the specified condition be false.
        /// </summary>
        /// <param name="condition">
        /// The condition to check.
        /// </param>
        /// <param name="exceptionMessage">
        /// The exception message to construct the exception with (in case of a <c>false</c> <paramref name="condition"/>).
        /// </param>
        /// <exception cref="ArgumentException">
        /// The supplied condition has evaluated to <c>false</c> and the resulting exception is thrown.
        /// </exception>
        public static void ThrowIfFalse(bool condition, string exceptionMessage)
        {
            // The False overloads negate the condition and reuse the True path, so both throw the
            // same exception type.
            ThrowIfTrue(!condition, exceptionMessage);
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> exception should the specified condition be false.
        /// </summary>
        /// <param name="condition">
        /// The condition to check.
        /// </param>
        /// <param name="argumentName">
        /// The name of the outermost argument; that is, the name of the argument that either directly or indirectly resulted
        /// in the current exception.
        /// </param>
        /// <param name="exceptionMessage">
        /// The exception message to construct the exception with (in case of a <c>false</c> <paramref name="condition"/>).
        /// </param>
        /// <exception cref="ArgumentException">
        /// The supplied condition has evaluated to <c>false</c> and the resulting exception is thrown.
        /// </exception>
        public static void ThrowIfFalse(bool condition, string argumentName, string exceptionMessage)
        {
            ThrowIfTrue(!condition, argumentName, exceptionMessage);
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> exception, should the specified condition be false.
        /// </summary>
        /// <param name="condition">
        /// The condition to check.
        /// </param>
        /// <param name="argumentName">
        /// The name of the outermost argument; that is, the name of the argument that either directly or indirectly resulted
        /// in the current exception.
        /// </param>
        /// <param name="cultureInfo">
        /// Provides culture-specific formatting information (used when combining the exception message format
        /// and the exception message parameters).
        /// </param>
        /// <param name="exceptionMessage">
        /// The exception message to construct the exception with (in case of a <c>false</c> <paramref name="condition"/>).
        /// </param>
        /// <param name="exceptionMessageParameters">
        /// All objects in this array are optional parameters for the <paramref name="exceptionMessage"/> format string.
        /// </param>
        /// <exception cref="ArgumentException">
        /// The supplied condition has evaluated to <c>false</c> and the resulting exception is thrown.
        /// </exception>
        public static void ThrowIfFalse(bool condition, string argumentName, CultureInfo cultureInfo,
            string exceptionMessage, params object[] exceptionMessageParameters)
        {
            ThrowIfTrue(!condition, argumentName, cultureInfo, exceptionMessage, exceptionMessageParameters);
        }

        /// <summary>
        /// Checks that the specified string is neither null nor empty, else throws an <see cref="ArgumentNullException"/> exception.
        /// </summary>
        /// <param name="argument">
        /// The string to check.
        /// </param>
        /// <param name="argumentName">
        /// The name of the argument. Into this name can also be embedded nested argument names if
        /// the string originates from a "drill-down" structure (such as referencing an Id inside an object);
        /// in that case the composition string should be composed in reverse of nesting order, for example:
        /// <c>"id.countryAssigned.country"</c>.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The supplied string is either null or empty and the resulting exception is thrown.
        /// </exception>
        public static void ThrowIfNullOrEmpty(string argument, string argumentName)
        {
            // Both null and empty strings produce ArgumentNullException, not ArgumentException.
            if (string.IsNullOrEmpty(argument))
            {
                ThrowArgumentNullException(argumentName);
            }
        }

        /// <summary>
        /// Checks that the specified collection is neither null nor empty, otherwise throws an <see cref="ArgumentNullException"/> exception.
        /// </summary>
        /// <typeparam name="T">
        /// The item type of the supplied collection.
        /// </typeparam>
        /// <param name="argument">
        /// The collection to check.
        /// </param>
        /// <param name="argumentName">
        /// The name of the argument. Into this name can also be embedded nested argument names if
        /// the collection originates from a "drill-down" structure (such as referencing a collection of Ids inside an object);
        /// in that case the composition string should be composed in reverse of nesting order, for example:
        /// <c>"Ids.theGeostarObject"</c>.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The supplied collection is either null or empty and the resulting exception is thrown.
        /// </exception>
        public static void ThrowIfNullOrEmpty<T>(ICollection<T> argument, string argumentName)
        {
            // An empty collection is reported as ArgumentNullException too, so callers cannot tell
            // the two cases apart by exception type.
            if (argument == null || argument.Count == 0)
            {
                ThrowArgumentNullException(argumentName);
            }
        }

        /// <summary>
        /// Checks that the specified object is non-null, otherwise throws an <see cref="ArgumentNullException"/> exception.
        /// </summary>
        /// <param name="argument">
        /// The object to check.
        /// </param>
        /// <param name="argumentName">
        /// The name of the argument. Into this name can also be embedded nested argument names if the object
        /// originates from a "drill-down" structure (such as referencing a property of an object);
        /// in that case the composition string should be composed in reverse of nesting order, for example:
        /// <c>"tools.mask.figure"</c>.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The supplied object is null and the resulting exception is thrown.
        /// </exception>
        public static void ThrowIfNull(object argument, string argumentName)
        {
            if (argument == null)
            {
                ThrowArgumentNullException(argumentName);
            }
        }

        /// <summary>
        /// Every throw goes through ThrowingPolicy.Apply, which returns the exception to be thrown.
        /// </summary>
        private static void ThrowArgumentException(string argumentName, CultureInfo cultureInfo,
            string exceptionMessage, params object[] exceptionMessageParameters)
        {
            string fullMessage = FormatString(cultureInfo, exceptionMessage, exceptionMessageParameters);

            Exception exceptionToThrow = null;

            // An empty name is treated like null so the exception does not carry a blank parameter
            // name.
            if (string.IsNullOrEmpty(argumentName))
            {
                exceptionToThrow = new ArgumentException(fullMessage);
            }
            else
            {
                exceptionToThrow = new ArgumentException(fullMessage, argumentName);
            }

            throw ThrowingPolicy.Apply(exceptionToThrow);
        }

        private static void ThrowArgumentNullException(string argumentName)
        {
            // Null is swapped for an empty string so the exception is always built with a non-null
            // name.
            if (argumentName == null)
            {
                argumentName = string.Empty;
            }

            throw ThrowingPolicy.Apply(new ArgumentNullException(argumentName));
        }

        private static string FormatString(CultureInfo cultureInfo, string format, params object[] args)
        {
            // A null or empty format yields an empty message instead of reaching string.Format,
            // which would throw on null.
            if (string.IsNullOrEmpty(format))
            {
                return string.Empty;
            }

            // Falls back to the current thread culture, so a message like "{0:N2}" with 1234.5 may
            // read "1,234.50" or "1.234,50".
            if (cultureInfo == null)
            {
                cultureInfo = Thread.CurrentThread.CurrentCulture;
            }

            // A null parameter array is formatted with no arguments; placeholders in the format
            // then make string.Format throw FormatException.
            if (args == null)
            {
                return string.Format(cultureInfo, format);
            }

            return string.Format(cultureInfo, format, args);
        }
    }
}
