/*
 * Plain result field whose value does not vary over time. It adds nothing to
 * ResultNonTimeVariantFieldBase and only passes its constructor arguments through, so all its
 * behaviour is that of the base class.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region GenericResultNonTimeVariantField

	internal sealed class GenericResultNonTimeVariantField : ResultNonTimeVariantFieldBase
	{
		#region Constructors

        public GenericResultNonTimeVariantField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager,  
            INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker) :
            base (domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker) { }
		#endregion
	}

    #endregion GenericResultNonTimeVariantField

}
