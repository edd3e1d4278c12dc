/*
 * Builds the report and summary data for one numerical engine type's calculation options within a
 * scenario comparison. UpdateState supplies the comparison and engine type name that every other
 * member reads, so it must run before HasResults, GetReportGenerator or the editor model property
 * is used. The editor model is created lazily from those two values and discarded on each
 * UpdateState. GetReportGenerator first adds one or two sections of summary fields taken from that
 * editor model. When the comparison has results for the engine type, it also adds a table section
 * whose rows come from the property comparison model passed in by the caller.
 */
namespace Syrofen.ScenarioComparison.Application
{


	public class CalculationOptionsSummaryUserControlModel : Syrofen.Framework.Application.SyrofenUserControlModel
	{

		/// <summary>
		/// Engine type name for the current state; it stays null until UpdateState is called.
		/// </summary>
		string engineTypeName;

		Syrofen.Framework.Application.IDomainProject project;

		Syrofen.ScenarioComparison.Domain.IScenarioComparison comparison;

		/// <summary>
		/// Cached editor model that is built on first read; UpdateState sets it back to null so the
		/// next read rebuilds it against the new comparison and engine type.
		/// </summary>
		Syrofen.ScenarioComparison.EditorModel.CalculationOptionsSummaryEditorModel calculationOptionsSummaryEditorModel;

		#region Constructors

		public CalculationOptionsSummaryUserControlModel(Syrofen.Framework.Application.IApplicationModel applicationModel, Syrofen.Framework.Application.IDomainProject project):
			base("CalculationOptionsSummaryUserControlModel", applicationModel)
		{
			this.project = project;
		}

		#endregion

		#region Operational Methods

		/// <summary>
		/// Returns a generator whose sections appear in this order: the current options section,
		/// then the result options section if results exist, then the comparison table if results
		/// exist. With no results for the engine type, the generator holds a single section.
		/// </summary>
		public Syrofen.Framework.Support.IReportGenerator GetReportGenerator(CalculationOptionsPropertyComparisonUserControlModel userControlModel)
		{
			// The title template is filled with the engine type's display Label, which is looked
			// up by name in the project's domain data set type, and not with the raw name.
			string reportSectionTitle = Syrofen.Support.Support.TextManager.Current["hsc.info.ReportEngineTypeTableSectionTitle", new string[]{ this.Project.DomainDataSet.DomainDataSetType().NumericalEngineType(this.NumericalEngineTypeName).Label }];
			Syrofen.Framework.Support.IReportGenerator generator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(this.Name, reportSectionTitle, 0, 0);

			// The summary sections go in before the table so they come first in the report.
			generator.ReportSections.AddRange(this.GetComparisonStatsReportSections(generator));

			if (this.Comparison.ComparisonResultConnection.HasResultsForCalculationOptions(this.NumericalEngineTypeName))
			{
				// This assigns the comparison into the caller's model, which changes its state, so
				// that the table editor model fetched next describes this comparison.
				userControlModel.ScenarioComparison = this.Comparison;

				Syrofen.Framework.Adapting.ITableEditorModel tableEditorModel = userControlModel.GetTableEditorModel();

				Syrofen.Framework.Support.ITableReportSection tableSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(this.Name, string.Empty, generator, tableEditorModel );

				// These flags fix the table layout: no page break before the table, a bordered and
				// wrapped table, column widths measured in characters, a row header and a
				// displayed group header, and a bookmark for the section.
				tableSection.AddPageBreak = false;

				tableSection.IsFlexTable = false;

				tableSection.UseBorders = true;

				tableSection.UseColumnWidthInCharacters = true;

				tableSection.IncludeRowHeader = true;

				tableSection.UseGroupHeader = true;

				tableSection.WrapTable = true;

				tableSection.DisplayGroupHeader = true;

				tableSection.UseBookmark = true;

				generator.ReportSections.Add(tableSection);
            }

            return generator;
        }

		/// <summary>
		/// Uses the same results check that decides whether GetReportGenerator adds the table
		/// section.
		/// </summary>
		public bool HasResults()
		{
			return this.Comparison.ComparisonResultConnection.HasResultsForCalculationOptions(this.NumericalEngineTypeName);
		}

		public void UpdateState(Syrofen.ScenarioComparison.Domain.IScenarioComparison comparison, string engineTypeName)
		{
			this.comparison = comparison;

			this.engineTypeName = engineTypeName;

			// Dropping the cache here keeps the editor model from showing the previous comparison
			// or engine type.
			this.calculationOptionsSummaryEditorModel = null;
		}

		#endregion

		#region Properties

		public Syrofen.ScenarioComparison.EditorModel.CalculationOptionsSummaryEditorModel CalculationOptionsSummaryEditorModel
		{
			get
			{
				// The summary is built from the comparison, the project's data set and the engine
				// type name as they stand at the first read after UpdateState.
				if (this.calculationOptionsSummaryEditorModel == null)
				{
					this.calculationOptionsSummaryEditorModel = new Syrofen.ScenarioComparison.EditorModel.CalculationOptionsSummaryEditorModel(new Syrofen.ScenarioComparison.Application.CalculationOptionsSummary(this.Comparison, this.Project.DomainDataSet, this.NumericalEngineTypeName), this.Project.NumericPresentationManager);
				}

				return this.calculationOptionsSummaryEditorModel;
			}
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Sizes the array from the results check: 1 when there are no results, giving only the
		/// current options section, and 2 when there are, adding the result options section at
		/// index 1.
		/// </summary>
		private Syrofen.Framework.Support.IReportSection[] GetComparisonStatsReportSections(Syrofen.Framework.Support.IReportGenerator generator)
		{
			bool includeResultSection = this.Comparison.ComparisonResultConnection.HasResultsForCalculationOptions(this.NumericalEngineTypeName);

			Syrofen.Framework.Support.IReportSection[] sections = new Syrofen.Framework.Support.IReportSection[includeResultSection ? 2 : 1];

			Syrofen.Framework.Support.IReportSection currentCalculationOptionsSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportScenarioSection("Stats", Syrofen.Support.Support.TextManager.Current["hsc.info.ReportCurrentCalcOptionSectionTitle", new string[]{ }], generator);

			// Each field definition is looked up by name in the summary editor model; the current
			// options section gets 2 fields and the result section gets 4.
			currentCalculationOptionsSection.FieldDefinitions.Add(this.CalculationOptionsSummaryEditorModel.FieldDefinitionNamed("CurrentCalculationOptions1"));
			currentCalculationOptionsSection.FieldDefinitions.Add(this.CalculationOptionsSummaryEditorModel.FieldDefinitionNamed("CurrentCalculationOptions2"));

			sections[0] = currentCalculationOptionsSection;

			if (includeResultSection)
			{
				Syrofen.Framework.Support.IReportSection resultCalculationOptionsSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportScenarioSection("Stats", Syrofen.Support.Support.TextManager.Current["hsc.info.ReportComparisonCalcOptionsSectionTitle", new string[]{ }], generator);

				resultCalculationOptionsSection.FieldDefinitions.Add(this.CalculationOptionsSummaryEditorModel.FieldDefinitionNamed("ResultCalculationOptions1"));
				resultCalculationOptionsSection.FieldDefinitions.Add(this.CalculationOptionsSummaryEditorModel.FieldDefinitionNamed("ResultCalculationOptions2"));
				resultCalculationOptionsSection.FieldDefinitions.Add(this.CalculationOptionsSummaryEditorModel.FieldDefinitionNamed("ResultFieldCount"));
				resultCalculationOptionsSection.FieldDefinitions.Add(this.CalculationOptionsSummaryEditorModel.FieldDefinitionNamed("TimeStamp"));

				sections[1] = resultCalculationOptionsSection;
			}

			return sections;
		}


		#endregion

		#region Private Properties

		Syrofen.Framework.Application.IDomainProject Project
		{
			get
			{
                return this.project;
			}
		}


		string NumericalEngineTypeName
		{
			get
			{
                return this.engineTypeName;
			}
		}

		Syrofen.ScenarioComparison.Domain.IScenarioComparison Comparison
		{
			get
			{
                return this.comparison;
			}
		}

		#endregion
	}
}
