/*
 * Rainfall-runoff system record comparison that only changes the property field definition
 * factory. Each scenario's column is built as a StormPropertyComparisonFieldDefinition with this
 * model's numeric presentation manager and domain data set.
 */
using Syrofen.Domain;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.ScenarioComparison.Support;
using Syrofen.ScenarioComparison.EditorModel;

namespace Syrofen.StormSewer.ScenarioComparison.EditorModel
{
	public class RainfallRunoffSystemRecordEditorModel : SystemRecordPropertyComparisonTableEditorModel 
	{
		public RainfallRunoffSystemRecordEditorModel(IScenario scenario1, IScenario scenario2, IScenarioComparison comparison, NumericPresentationManager numericPresentationManager, IApplicationModel applicationModel, IAlternativeType alternativeType)
			: base(scenario1, scenario2, comparison, numericPresentationManager, applicationModel, alternativeType)
		{
		}
		/// <summary>
		/// Invoked by the base with a scenario, its alternative ID and the system alternative's
		/// fields.
		/// </summary>
		protected override PropertyComparisonFieldDefinition NewPropertyComparisonFieldDefinition(IScenario scenario, int alternativeId, FieldCollection sysAltFields)
		{
			return new StormPropertyComparisonFieldDefinition(this, scenario, alternativeId, sysAltFields, NumericPresentationManager, DomainDataSet);
		}   
	}
}
