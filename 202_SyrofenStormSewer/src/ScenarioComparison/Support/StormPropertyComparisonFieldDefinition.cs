// RainfallRunoffSystemRecordEditorModel makes this class for a scenario's column of the
// rainfall-runoff system fields.
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.ScenarioComparison.Support
{
	/// <summary>
	/// A scenario's column of the rainfall-runoff alternative's system fields: the global storm
	/// event (a storm event id) is shown by the event's label, the other fields as the base shows them.
	/// </summary>
	public class StormPropertyComparisonFieldDefinition : PropertyComparisonFieldDefinition
	{
		private readonly IDomainDataSet m_domainDataSet;

		public StormPropertyComparisonFieldDefinition(IElementEditorModel editorModel, IScenario scenario, int idForGetValue, FieldCollection wrappedFields, NumericPresentationManager numericPresentationManager, IDomainDataSet domainDataSet)
			: base(editorModel, scenario, idForGetValue, wrappedFields, numericPresentationManager)
		{
			m_domainDataSet = domainDataSet;
		}

		protected override object GetAttributeValue(int index)
		{
			IField field = WrappedFields[index];
			if (field.Name == "RainfallRunoff_SystemStormEventID")
			{
				return StormScenarioComparisonDomainFieldDefinition.StormEventLabel(m_domainDataSet, field.GetValue(IdForGetValue));
			}
			return base.GetAttributeValue(index);
		}
	}
}
