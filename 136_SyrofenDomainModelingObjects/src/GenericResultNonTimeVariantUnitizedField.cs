/*
 * Result field holding a unitized value that does not vary over time. Its constructor forwards the
 * data set, field type, scenario manager, numerical engine type, result record type and record
 * broker to ResultNonTimeVariantUnitizedFieldBase, which supplies all behaviour.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region GenericResultNonTimeVariantUnitizedField

	internal sealed class GenericResultNonTimeVariantUnitizedField : ResultNonTimeVariantUnitizedFieldBase
	{
        #region Constructors

        public GenericResultNonTimeVariantUnitizedField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, 
            INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,  IResultRecordDataBroker resultRecordDataBroker) :
            base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker) { }
		#endregion


    }

    #endregion GenericResultNonTimeVariantUnitizedField

}
