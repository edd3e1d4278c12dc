/*
 * Gives numerical engines a validation entry point: it registers the scenarios, closes their
 * result files, runs the subclass check and unregisters the scenarios even if a step throws.
 */
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class ValidatingNumericalEngineBase 
        : NumericalEngineBase, IValidatingNumericalEngine
    {
        #region Abstract Methods

        /// <summary>
        /// Subclasses put their checks here; Validate calls it only while the scenarios are
        /// registered and after their result files are closed.
        /// </summary>
        protected abstract void ValidateImpl
            (ModelingElementCollection scenarios);

        #endregion

        #region State

        #endregion

        #region Public Methods

        public void Validate(ModelingElementCollection scenarios)
        {
            RegisterScenarios(scenarios);
            try
            {
                CloseResultFiles(scenarios);
                ValidateImpl(scenarios);
            }
            finally
            {
                // Sitting in finally means a throwing close or check still unregisters the
                // scenarios.
                UnRegisterScenarios(scenarios);
            }
        }

        #endregion

        #region Event Handlers
        #endregion

        #region Private/Protected Methods
        #endregion

        #region Constructors

        public ValidatingNumericalEngineBase
            (IDomainDataSet domainDataSet, string numericalEngineTypeName)
            : base(domainDataSet, numericalEngineTypeName) { }
        #endregion
    }
}
