/*
 * Declares a concrete time-variant unitized ECE result field, so its unit handling comes from the
 * base class; the constructor passes data set, field type, scenario manager, engine type, result
 * record type and field cache unchanged.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	internal class GenericECEResultTimeVariantUnitizedField : ECEResultTimeVariantUnitizedFieldBase
	{
        #region Constructors		

        public GenericECEResultTimeVariantUnitizedField(IDomainDataSet domainDataSet, IFieldType attributeType, IScenarioManager scenarioManager, 
                                                        INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, 
                                                        IECEResultFieldCache eceResultFieldCache)
            : base(domainDataSet, attributeType, scenarioManager, numericalEngineType, resultRecordType, eceResultFieldCache)
		{
		}

		#endregion
	}
}
