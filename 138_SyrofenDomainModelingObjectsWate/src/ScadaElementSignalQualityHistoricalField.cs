/*
 * Serves historical SCADA signal quality as a time-variant result field that is also an enumerated
 * field, reporting active and having results for every scenario.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class ScadaElementSignalQualityHistoricalField : ResultTimeVariantFieldBase, IEnumeratedField
    {
        #region Construction

        public ScadaElementSignalQualityHistoricalField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager,
            INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
        }

        #endregion Construction

        #region IField interface

        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        public override bool HasResults(int scenarioId)
        {
            return true;
        }

        /// <summary>
        /// Builds one member per enumerated type member of the field type, in the same order. Each
        /// member is tied to this field, the numerical engine type ID and the data set's field
        /// manager. An empty type list yields an empty array.
        /// </summary>
        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            IEnumeratedTypeMember[] types = FieldType.GetEnumeratedTypeMembers();
            IEnumeratedMember[] retVal = new IEnumeratedMember[types.Length];
            for (int i = 0; i < types.Length; ++i)
            {
                // ReSharper disable once PossibleNullReferenceException
                retVal[i] = new GenericResultEnumeratedMember(types[i], this, NumericalEngineType.Id, DomainDataSet.FieldManager);
            }
            return retVal;
        }

        #endregion IField interface
    }
}
