/*
 * Declares a concrete time-variant ECE result field with no members of its own; the constructor
 * forwards data set, field type, scenario manager, engine type, result record type and cache to
 * the base class.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	internal class GenericECEResultTimeVariantField : ECEResultTimeVariantFieldBase
	{
        #region Constructors

        public GenericECEResultTimeVariantField(IDomainDataSet domainDataSet, IFieldType attributeType, IScenarioManager scenarioManager, 
                                                INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, 
                                                IECEResultFieldCache eceResultFieldCache)
            : base(domainDataSet, attributeType, scenarioManager, numericalEngineType, resultRecordType, eceResultFieldCache)
		{
		}

		#endregion
	}
}
