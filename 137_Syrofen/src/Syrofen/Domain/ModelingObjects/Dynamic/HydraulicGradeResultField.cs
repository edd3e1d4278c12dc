/*
 * Result field for hydraulic grade over time that differs from its base only in a localized label.
 */
using Syrofen.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class HydraulicGradeResultField : ResultTimeVariantUnitizedFieldBase
	{
		public HydraulicGradeResultField(
			IDomainDataSet domainDataSet, 
			IFieldType fieldType, 
			IScenarioManager scenarioManager, 
			INumericalEngineType numericalEngineType, 
			IResultRecordType resultRecordType, 
			IResultRecordDataBroker resultRecordDataBroker) 
			: base(domainDataSet, 
				   fieldType, 
				   scenarioManager, 
				   numericalEngineType, 
				   resultRecordType, 
				   resultRecordDataBroker)
		{
		}

        public override string Label
        {
            // The getter always reads the text resource under HydraulicGradeLineField, so a value
            // stored through the setter is not what this getter returns.
            get { return Support.Support.TextManager.Current["HydraulicGradeLineField"]; }
            set { base.Label = value; }
        }

	}
}
