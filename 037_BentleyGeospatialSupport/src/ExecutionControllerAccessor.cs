using System;
using Bentley.Collections;

namespace Bentley.Geospatial.Support
{
    /// <summary>
    /// This class is used to add, set, and get the <see cref="ExecutionController"/> object to/from a generic object. This object must implement <see cref="IAddAndSetNamedValues{T}"/> or <see cref="IReadAndRemoveNamedValues{T}"/>.
    /// </summary>
    public static class ExecutionControllerAccessor
    {
        #region Public Methods

        /// <summary>
        /// Creates an instance of <see cref="IExtendedParameters"/> containing <paramref name="executionController"/>
        /// </summary>
        /// <param name="executionController">The <see cref="ExecutionController"/> object to be added. This object cannot be null.</param>
        /// <exception cref="ArgumentNullException">The executionController argument must not be null.</exception>
        /// <returns>A new <see cref="IExtendedParameters"/> containing the <paramref name="executionController"/></returns>
        public static IExtendedParameters CreateExtendedParametersContaining(ExecutionController executionController)
        {
            // Null is rejected here so a missing controller fails at the point of storing.
            ArgumentChecker.ThrowIfNull(executionController, "executionController");

            return NamedValueAccessor<ExecutionControllerNamedValueAccessor, ExecutionController>.CreateExtendedParametersContaining(executionController);
        }

        /// <summary>
        /// Set <paramref name="executionController"/> into this ExtendedParameters using the <see cref="ExecutionControllerNamedValueAccessor"/> KeyName
        /// </summary>
        /// <param name="extendedParameters">The object to add and set values. This object cannot be null.</param>
        /// <param name="executionController"><see cref="ExecutionController"/> to set.</param>
        /// <exception cref="ArgumentNullException">The executionController argument must not be null.</exception>
        /// <exception cref="ArgumentNullException">The extendedParameters object argument must not be null.</exception>
        public static void SetIn(IExtendedParameters extendedParameters, ExecutionController executionController)
        {
            ArgumentChecker.ThrowIfNull(extendedParameters, "extendedParameters");
            ArgumentChecker.ThrowIfNull(executionController, "executionController");
            
            // The controller is stored under the key given by the KeyName attribute on
            // ExecutionControllerNamedValueAccessor.
            NamedValueAccessor<ExecutionControllerNamedValueAccessor, ExecutionController>.SetIn(extendedParameters, executionController);
        }

        /// <summary>
        /// Try to get <paramref name="executionController"/> from this ExtendedParameters using the <see cref="ExecutionControllerNamedValueAccessor"/> KeyName.
        /// </summary>
        /// <param name="extendedParameters">The object to get the executionController from. This object cannot be null.</param>
        /// <param name="executionController">The retrieved executionController.</param>
        /// <exception cref="ArgumentNullException">The extendedParameters object argument must not be null.</exception>
        /// <returns>True if the executionController exists in the object, false otherwise.</returns>
        public static bool TryGetFrom(IExtendedParameters extendedParameters, out ExecutionController executionController)
        {
            ArgumentChecker.ThrowIfNull(extendedParameters, "extendedParameters");
            // Returns false when no controller was stored under the key; the out value should then
            // not be used.
            return NamedValueAccessor<ExecutionControllerNamedValueAccessor, ExecutionController>.TryGetFrom(extendedParameters, out executionController);
        }
        #endregion
    }

    /// <summary>
    /// Implementation of the NVA pattern for the ExecutionController.
    /// </summary>
    [KeyName(EXECUTIONCONTROLLER_KEYNAME)]
    internal sealed class ExecutionControllerNamedValueAccessor : NamedValueAccessor<ExecutionControllerNamedValueAccessor, ExecutionController>
    {
        #region Constants

        /// <summary>
        /// The string that identifies this key in <see cref="IExtendedParameters"/>.
        /// </summary>
        internal const string EXECUTIONCONTROLLER_KEYNAME = "Bentley.Geospatial.Support.ExecutionController";

        #endregion

        #region Constructors

        /// <summary>
        /// The private constructor stops instances being made; all access goes through the static
        /// members of the base.
        /// </summary>
        private ExecutionControllerNamedValueAccessor() : base() { }

        #endregion
    }
}
