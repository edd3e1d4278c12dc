/*
 * Display field that, given an alternative type id, shows which alternative the scenario uses. It
 * shows the text for None when the scenario's alternative id is 0, and otherwise a localized label
 * built from the alternative's id and label.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.EditorModel
{
	public class ComparisonAlternativeField : ComparisonFieldBase
	{
		private AlternativeTypeCollection alternativeTypes;

		public ComparisonAlternativeField(IScenario scenario, AlternativeTypeCollection alternativeTypes)
			: base(scenario)
		{
			this.alternativeTypes = alternativeTypes;
		}

		#region IField Members

		public override object GetValue(int id)
		{
			IAlternativeManager alternativeManager = Scenario.Manager.DomainDataSet.AlternativeManager(id);
			int alternativeElementID = Scenario.AlternativeID(id);

			// An alternative id of 0 means no element lookup is made.
			if (alternativeElementID == 0)
			{
				return TextManager.Current["None"];
			}

			IModelingElement alt = alternativeManager.Element(alternativeElementID);

			return TextManager.Current["hfe.AlternativeRecordTableRowLabelAtElementIDValue",
				new string[] { alt.Id.ToString(), alt.Label }];
		}

		#endregion

		#region protected properties

		protected AlternativeTypeCollection AlternativeTypes
		{
			get { return alternativeTypes; }
		}

		#endregion
	}
}
