/*
 * Holds the state shared by the time-history section elements: a pipe id, a node id, the pair
 * built from them, a graph type and a list of extra scenario ids. The list is turned into a
 * comma-separated string for saving and parsed back on load. Before the list is written or counted
 * for its label, the parent section's scenario is removed from it, which casts Parent to
 * ScenarioSectionElement, so these sections must sit under a scenario section.
 */
namespace Syrofen.Reporting.Presentation.Forms.Manager
{
	using System;
	using System.Text;

	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Support.Library;

	public abstract class TRVTimeHistorySectionElementBase : ReportDefinitionSectionElementBase
	{
		#region Constructors

		public TRVTimeHistorySectionElementBase(IReportElement parent, IDomainProject domainProject)
			:base(parent, domainProject)
		{
			AdditionalScenarios = new HmIDCollection();
			TimeHistoryGraphType = 1;
			TRVTimeHistoryPath = new Pair(0, 0);
		}
		#endregion

		#region Public Properties

		public Pair TRVTimeHistoryPath { get; set; }

		public int TRVTimeHistoryPipeID { get; set; }

		public int TRVTimeHistoryNodeID { get; set; }

		public int TimeHistoryGraphType { get; set; }

		public HmIDCollection AdditionalScenarios { get; set; }

		/// <summary>
		/// The setter does nothing. The getter removes the parent's scenario first, so the count in
		/// the label leaves it out.
		/// </summary>
		public string AdditionalScenariosLabel
		{
			get
			{
				FixScenarioList();
				return TextManager.Current["additionalScenariosText", new string[] { AdditionalScenarios.Count.ToString() }];
			}
			set
			{
			}
		}

		#endregion

		#region Protected Methods

		protected string GetScenarioList()
		{
			FixScenarioList();
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < AdditionalScenarios.Count; i++)
			{
				// A comma follows every id but the last, so [3, 7] gives "3,7" and an empty list
				// gives an empty string.
				if (i < AdditionalScenarios.Count - 1)
				{
					builder.Append(AdditionalScenarios[i].ToString() + ",");
				}
				else
				{
					builder.Append(AdditionalScenarios[i]);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Reverses GetScenarioList(): a token that is not an integer makes int.Parse throw.
		/// </summary>
		protected int[] GetScenarioList(string scenarios)
		{
			string[] tokens = StringLibrary.TokenizeCsv(scenarios);
			int[] result = new int[tokens.Length];
			for (int i = 0; i < tokens.Length; i++)
			{
				result[i] = int.Parse(tokens[i]);
			}
			return result;
		}
		#endregion

		#region Private Methods

		private void FixScenarioList() 
		{
			// The Scenario Selector can include the currently selected OperationalScenario in its list of additional scenarios.
			int parentScenario = ((ScenarioSectionElement)Parent).ScenarioID;
			// A parent ScenarioID of 0 or below is never removed.
			if (parentScenario > 0 && AdditionalScenarios.Contains(parentScenario))
			{
				AdditionalScenarios.Remove(parentScenario);
			}
		}

		#endregion
	}
}
