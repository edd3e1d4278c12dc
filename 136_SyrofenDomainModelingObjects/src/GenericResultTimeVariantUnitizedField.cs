/*
 * Result field holding a time-variant unitized value. Its constructor passes its six arguments to
 * ResultTimeVariantUnitizedFieldBase and it adds nothing, so all its behaviour belongs to that
 * base class.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region GenericResultTimeVariantUnitizedField

	internal sealed class GenericResultTimeVariantUnitizedField : ResultTimeVariantUnitizedFieldBase
    {
        #region Constructors

        public GenericResultTimeVariantUnitizedField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, 
            INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,  IResultRecordDataBroker resultRecordDataBroker) :
            base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker) { }
        #endregion

    }

    #endregion GenericResultTimeVariantUnitizedField

}
