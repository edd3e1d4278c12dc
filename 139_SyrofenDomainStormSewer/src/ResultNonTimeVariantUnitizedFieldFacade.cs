/*
 * Unitized non-time-variant result field whose label is the TextManager text for the key given at
 * construction, looked up again on each read; values and units come from
 * ResultNonTimeVariantUnitizedFieldBase.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
    public class ResultNonTimeVariantUnitizedFieldFacade : ResultNonTimeVariantUnitizedFieldBase
    {
        private string _labelKey;

        public ResultNonTimeVariantUnitizedFieldFacade(
            IDomainDataSet domainDataSet,
            IFieldType fieldType,
            IScenarioManager scenarioManager,
            INumericalEngineType numericalEngineType,
            IResultRecordType resultRecordType,
            IResultRecordDataBroker resultRecordDataBroker,
            string labelKey)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
            _labelKey = labelKey;
        }

        public override string Label
        {
            get
            {
                return TextManager.Current[_labelKey];
            }
            // Assignments are ignored, so the label always reflects the stored key and the current
            // TextManager.
            set
            {
            }
        }
    }
}
