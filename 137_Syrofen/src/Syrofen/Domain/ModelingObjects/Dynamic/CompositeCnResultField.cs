/*
 * Declares a result field for CompositeCn values that takes all its data handling from
 * ResultNonTimeVariantUnitizedFieldBase. It overrides only two checks, so that it reports itself
 * as active and as having results in every scenario.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    #region CompositeCnResultField

    #region Documentation

    /// <summary>
    /// Summary description for CompositeCnResultField.
    /// </summary>
    /// <seealso cref="IResultField" />
    /// <seealso cref="IEngineVariableField" />
    /// <seealso cref="IFieldType" />
    /// <seealso cref="IResultRecordDataBroker" />
    /// <seealso cref="IScenarioManager" />
    /// <seealso cref="IDomainDataSet" />

    #endregion

    public class CompositeCnResultField : ResultNonTimeVariantUnitizedFieldBase
    {
        #region Constructors

        /// <summary>
        /// Passes every argument to the base constructor unchanged and adds no state of its own.
        /// </summary>
        public CompositeCnResultField(IDomainDataSet domainDataSet,
                                      IFieldType fieldType,
                                      IScenarioManager scenarioManager,
                                      INumericalEngineType numericalEngineType,
                                      IResultRecordType resultRecordType,
                                      IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Returns true for any scenarioId, including one the scenario manager does not know,
        /// whatever the base implementation would decide.
        /// </summary>
        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        /// <summary>
        /// Also returns true for every scenario, so a check based on HasResults never leaves this
        /// field out.
        /// </summary>
        public override bool HasResults(int scenarioId)
        {
            return true;
        }

        #endregion
    }

    #endregion
}
