/*
 * Builds and opens a report for the computed curve of one element. The constructor captures the
 * element editor model, the on-screen chart, the graph model, the graph data table and the
 * time-range indices of the last compute. OpenReport turns those indices into a time-range
 * collection and assembles four sections: element details, a time range table, a graph data table
 * and the graph. It then runs the report and opens it. When the graph section refreshes, the
 * on-screen chart's template is copied without its data onto the report chart, so the report
 * matches the displayed style while it plots the graph model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Steema.TeeChart;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using System.Windows.Forms;
using System.IO;

namespace Syrofen.Water.Forms.Application.Components.Curves
{
	public class GeneralCurveSingleElementReportFormModel : SyrofenFormModel
	{
		#region Private Members
		/// <summary>
		/// OpenReport casts this to GeneralCurveSingleElementEditorModelBase to add the time range
		/// collection, and also uses it for the report fields and the element label.
		/// </summary>
		private IReportEditorModel m_reportEditorModel= null;
		private ITableEditorModel m_graphData;
		/// <summary>
		/// These are indices into the time range list, not times; TimeRangeListViewModel converts
		/// them.
		/// </summary>
		private int[] m_intSelectedTimeIndices;
		private TimeRangeElementManager m_timeRangeManager = null;
		private MultipleSelectTimeRangeListViewEditorModel m_timeRangeListViewModel;
		private string m_stringTitle;
		private MeasureStringDelegate m_measureStringDelegate;
		private TChart m_graph;
		private IGraphModel m_graphModel;
		/// <summary>
		/// Holds the chart template written in GraphSection_GraphRefreshed; it is disposed and
		/// cleared in OpenReport's finally block.
		/// </summary>
		private MemoryStream m_memoryStream = null;
		#endregion
		
		#region Constructor
		public GeneralCurveSingleElementReportFormModel(IApplicationModel aapplicationModel, string title, MeasureStringDelegate measureStringDelegate, IReportEditorModel reportEditorModel, TChart graph, IGraphModel graphModel, ITableEditorModel graphData, int[] selectedTimes, MultipleSelectTimeRangeListViewEditorModel timeRangeListViewModel) : base("GeneralCurveSingleElementReportFormModel",aapplicationModel)
		{
			m_reportEditorModel = reportEditorModel;
			m_stringTitle = title;
			m_measureStringDelegate = measureStringDelegate;
			m_graph = graph;
			m_graphModel = graphModel;
			m_graphData = graphData;
			m_intSelectedTimeIndices = selectedTimes;
			m_timeRangeListViewModel = timeRangeListViewModel;
		}
		#endregion
		#region Event Handlers
		public void OpenReport()
		{
			//Generate the time range collection and add to the report.
			TimeRangeManager.Clear();
			// The manager is cleared first, and then each selected index becomes a one-value row
			// holding its time as a double; for example, indices {0, 2} with times 0 and 3600 give
			// rows 0.0 and 3600.0.
			for (int i=0; i < SelectedTimeIndices.Length; i++)
			{
				int time = TimeRangeListViewModel.GetTimeAt(SelectedTimeIndices[i]);
				TimeRangeManager.Add(new object[]{Convert.ToDouble(time)});
			}
			// The returned field definition's Value holds the table model for that collection; its
			// first column is then given the same width as the list view's first column.
			CollectionDomainFieldDefinition tableSection = (CollectionDomainFieldDefinition)((GeneralCurveSingleElementEditorModelBase)m_reportEditorModel).AddTimeRangeCollection(TimeRangeManager);
			ITableEditorModel fgcTable = (ITableEditorModel)tableSection.Value;

			//We want the column width set appropriately for the properties we want
			((ColumnDefinition)fgcTable.ColumnDefinitions[0]).Width = ((ColumnDefinition)TimeRangeListViewModel.ColumnDefinitions[0]).Width;
			// The generator is named after this form model and titled with the element label.
			IReportGenerator reportGenerator = new XtraReportGenerator(Name, m_reportEditorModel.ElementLabel, 0, 0);

			// The element section takes every report field from the editor model except the last
			// one, which is removed right after they are added.
			IReportSection elementSection = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection", new string[]{}], reportGenerator);
			((ArrayList)elementSection.FieldDefinitions).AddRange(m_reportEditorModel.ReportFieldDefinitions());
			((ArrayList)elementSection.FieldDefinitions).RemoveAt(elementSection.FieldDefinitions.Count-1);
			reportGenerator.ReportSections.Add(elementSection);

			// The time range table has borders and wraps, with no page break and no group header.
			ITableReportSection resultSection = new XtraReportCollectionSection(TimeRangeListViewModel.Name, TimeRangeListViewModel.Label,reportGenerator, fgcTable);
			resultSection.AddPageBreak = false;
			resultSection.DisplayGroupHeader = false;
			resultSection.UseBorders = true;
			resultSection.UseColumnWidthInCharacters = true;
			resultSection.UseGroupHeader = false;
			resultSection.WrapTable = true;
			reportGenerator.ReportSections.Add(resultSection);
			
			// The graph data table uses the same layout settings, and also turns position off.
			ITableReportSection graphDataSection = new XtraReportCollectionSection("GraphData", GraphData.Label,reportGenerator, GraphData);
			graphDataSection.AddPageBreak = false;
			graphDataSection.DisplayGroupHeader = false;
			graphDataSection.UseBorders = true;
			graphDataSection.UseColumnWidthInCharacters = true;
			graphDataSection.UseGroupHeader = false;
			graphDataSection.WrapTable = true;
			graphDataSection.UsePosition = false;
			reportGenerator.ReportSections.Add(graphDataSection);

			//GraphSection
			IGraphReportSection graphSection = new XtraReportGraphSection("Graph", GraphData.Label, reportGenerator, ChartType.Line, GraphModel, false);
			// A line graph 475 wide and scaled; the GraphRefreshed handler applies the on-screen
			// chart's styling to it.
			graphSection.AddPageBreak = false;
			graphSection.Scale = true;
			graphSection.GraphWidth = 475;
			graphSection.UseGroupHeader = false;
			graphSection.GraphRefreshed += new GraphRefreshedEventHandler(GraphSection_GraphRefreshed);
			reportGenerator.ReportSections.Add(graphSection);

			ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
			reportGenerators.Add(reportGenerator);

			// The using block disposes the report model once the report has been opened or has
			// failed.
			using(XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators))
			{
				reportModel.MeasureStringDelegate = MeasureStringDelegate;

				try
				{
					EyeCandyProgressForm progressIndicator = new EyeCandyProgressForm(reportModel,ApplicationModel.UserInterface.OwnerWindow);
					// The report is opened only when RunReport reports success.
					if (reportModel.RunReport())
					{
						reportModel.OpenReport();
					}
				}
				finally
				{
					// On every path, the template stream is released and FormManager closes all of
					// its forms.
					if(m_memoryStream != null)
						m_memoryStream.Dispose();
					m_memoryStream = null;
					FormManager.Current.CloseAll();
				}
			}//using
		}
		#endregion
		#region Properties

		public string HelpKeyword
		{
			get{return "35078";}
		}

		private ITableEditorModel GraphData
		{
			get{return m_graphData;}
		}

		private int[] SelectedTimeIndices
		{
			get {return m_intSelectedTimeIndices;}
		}

		private TimeRangeElementManager TimeRangeManager
		{
			get
			{
				// Created from the domain dataset on first use and reused afterwards, which is why
				// OpenReport clears it first.
				if(m_timeRangeManager == null)
					m_timeRangeManager = new TimeRangeElementManager(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet);
				
				return m_timeRangeManager;
			}
		}

		private MultipleSelectTimeRangeListViewEditorModel TimeRangeListViewModel
		{
			get{return m_timeRangeListViewModel;}
		}

		private MeasureStringDelegate MeasureStringDelegate
		{
			get {return m_measureStringDelegate;}
		}

		private TChart Graph
		{
			get{return m_graph;}
		}

		private IGraphModel GraphModel
		{
			get{return m_graphModel;}
		}
		#endregion Properties

		#region Private member methods

		/// <summary>
		/// Saves the on-screen chart's template without data to a new memory stream, loads that
		/// template into the report's chart control, attaches the graph model, turns on MergeChart
		/// and refreshes, so the report chart takes its style from the screen and its data from the
		/// model.
		/// </summary>
		private void GraphSection_GraphRefreshed(object chartControl)
		{
			// Create a stream holding the chart template.
			m_memoryStream = new MemoryStream();
			Graph.Export.Template.IncludeData = false;
			Graph.Export.Template.Save(m_memoryStream);
			// Save leaves the stream at its end, so it is rewound to 0 before Load reads it.
			m_memoryStream.Position = 0;
			((ChartControl)chartControl).Chart.Import.Template.Load(m_memoryStream);
			((ChartControl)chartControl).GraphModel = GraphModel;
			((ChartControl)chartControl).MergeChart = true;
			((ChartControl)chartControl).Refresh();
		}
		#endregion
	}
}
