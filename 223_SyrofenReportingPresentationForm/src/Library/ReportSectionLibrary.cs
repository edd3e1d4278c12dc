/*
 * Turns a SectionType value into a new report section object, and picks the tree node model that
 * wraps a section for display. NewSectionElement is a switch factory: each case builds one
 * concrete section class with the given parent and domain project, and an unlisted value throws
 * NotSupportedException. NewTreeNodeModel takes such a section and chooses its model by the
 * section's SectionType, passing the numeric value of that type as the model's first constructor
 * argument.
 */
namespace Syrofen.Reporting.Presentation.Forms.Library
{
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Reporting;
	using Syrofen.Reporting.Presentation.Forms.EditorModel;
	using Syrofen.Reporting.Presentation.Forms.Manager;

	public static class ReportSectionLibrary
	{
		#region Public Methods

		/// <summary>
		/// Graph and ElementGraph build the same class, as do DataTable and ElementDataTable; the
		/// only difference in the call is the second argument, 0 for the plain kind and 1 for the
		/// element kind. A SectionType value with no case here makes this method throw.
		/// </summary>
		public static IReportDefinitionSectionElement NewSectionElement(SectionType section, IReportElement parent, IDomainProject domainProject)
		{
			switch (section)
			{
				case SectionType.FlexTable:
					return new FlexTableSectionElement(parent, domainProject);
				case SectionType.Graph:
					return new GraphSectionElement(parent, 0, domainProject);
				case SectionType.DataTable:
					return new DataTableSectionElement(parent, 0, domainProject);
				case SectionType.ElementGraph:
					return new GraphSectionElement(parent, 1, domainProject);
				case SectionType.ElementDataTable:
					return new DataTableSectionElement(parent, 1, domainProject);
				case SectionType.HydraulicSummary:
					return new HydraulicSummarySectionElement(parent, domainProject);
				case SectionType.MapView:
					return new MapViewSectionElement(parent, domainProject); 
				case SectionType.NetworkInventory:
					return new NetworkInventorySectionElement(parent, domainProject);
				case SectionType.PageBreak:
					return new PageBreakSectionElement(parent, domainProject);
				case SectionType.BlankLine:
					return new BlankLineSectionElement(parent, domainProject);
				case SectionType.PressurePipeInventory:
					return new PressurePipeInventorySectionElement(parent, domainProject);
				case SectionType.ConduitInventory:
					return new ConduitInventorySectionElement(parent, domainProject);
				case SectionType.LateralInventory:
					return new LateralInventorySectionElement(parent, domainProject);
				case SectionType.ProjectProperties:
					return new ProjectPropertiesSectionElement(parent, domainProject);
				case SectionType.Scenario:
					return new ScenarioSectionElement(parent, domainProject);
				case SectionType.ScenarioSummary:
					return new ScenarioSummarySectionElement(parent, domainProject);
				case SectionType.SectionTitle:
					return new SectionTitleSectionElement(parent, domainProject);
				case SectionType.TransientNetworkInventory:
					return new TransientNetworkInventorySectionElement(parent, domainProject);
				case SectionType.WaterQualitySummary:
					return new WaterQualitySummarySectionElement(parent, domainProject);
				case SectionType.TRVTimeHistoryGraph:
					return new TRVTimeHistoryGraphSectionElement(parent, domainProject);
				case SectionType.TRVTimeHistoryTable:
					return new TRVTimeHistoryTableSectionElement(parent, domainProject);
				case SectionType.TRVExtendedNodeDataTable:
					return new TRVExtendedNodeTableSectionElement(parent, domainProject);
				case SectionType.TRVExtendedNodeDataGraph:
					return new TRVExtendedNodeGraphSectionElement(parent, domainProject);
				case SectionType.TRVProfile:
					return new TRVProfileSectionElement(parent, domainProject);
				case SectionType.TRVProfileTable:
					return new TRVProfileTableSectionElement(parent, domainProject);
				default:
					// The message is the enum name, or the bare number when the value has no name.
					throw new System.NotSupportedException(section.ToString());
			}
		}

		public static TreeNodeModelBaseEx NewTreeNodeModel(IReportDefinitionSectionElement section, TreeNodeModelBaseEx parent,
					NumericPresentationManager npm, IDomainProject domainProject)
		{
			// Only Scenario sections get their own model type; every other section type, including
			// any the factory above does not list, gets the generic SectionTreeNodeModel.
			if (section.SectionType == SectionType.Scenario)
			{
				return new ScenarioSectionTreeNodeModel((int)section.SectionType, section, parent, npm, domainProject);
			}
			else
			{
				return new SectionTreeNodeModel((int)section.SectionType, section, parent, npm, domainProject);
			}
		}

		#endregion
	}
}
