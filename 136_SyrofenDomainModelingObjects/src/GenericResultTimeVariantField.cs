/*
 * Plain time-variant result field. Its constructor forwards all arguments to
 * ResultTimeVariantFieldBase and it adds no members, so all its behaviour comes from that base
 * class.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region GenericResultTimeVariantField

	internal sealed class GenericResultTimeVariantField : ResultTimeVariantFieldBase
	{
		#region Constructors

        public GenericResultTimeVariantField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, 
            IResultRecordDataBroker resultRecordDataBroker) : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker) { }
		#endregion
	}

    #endregion GenericResultTimeVariantField

}
