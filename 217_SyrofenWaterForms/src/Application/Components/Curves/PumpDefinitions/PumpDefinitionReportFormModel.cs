/*
 * Builds and shows a printable report for the current pump definition, with an optional graph
 * section. OpenReport creates a report generator from the pump definition editor model, adds a
 * fixed-size line-graph section when a graph model was given, and runs it through a generic report
 * model. The graph section raises GraphRefreshed with its chart control, and the handler passes
 * that chart to PostProcessGraph, which restyles it and fills the header, footer and sub-footer
 * from the editor model and the pump definition editor form model. When the run ends, whether it
 * succeeded or not, the handler is detached and all managed forms are closed.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpDefinitions
{
   public class PumpDefinitionReportFormModel : SyrofenFormModel
   {
      #region Fields (6) 

      private IReportEditorModelEx m_reportEditorModel;
      private IGraphModel m_graphModel;
      private TChart m_graph;
      string m_stringReportTitle;
      PumpDefinitionEditorFormModel m_pumpDefinitionEditorFormModel;
      MeasureStringDelegate m_measureStringDelegate;

      #endregion Fields 

      #region Constructors (1) 

      /// <summary>
      /// Only stores its arguments; no report or graph work happens until OpenReport is called.
      /// </summary>
      public PumpDefinitionReportFormModel(IApplicationModel aapplicationModel, IReportEditorModelEx reportEditorModel, PumpDefinitionEditorFormModel pumpDefinitionEditorFormModel, string reportTitle,
                               TChart graph, IGraphModel graphModel, MeasureStringDelegate measureStringDelegate)
         : base("PumpDefinitionReportFormModel", aapplicationModel)
      {
         m_measureStringDelegate = measureStringDelegate;
         m_pumpDefinitionEditorFormModel = pumpDefinitionEditorFormModel;
         m_reportEditorModel = reportEditorModel;
         ReportTitle = reportTitle;
         m_graph = graph;
         m_graphModel = graphModel;
      }

      #endregion Constructors 
   
      #region Methods (2) 

      // Public Methods (1) 

      public void OpenReport()
      {
         // Sections added to this generator go to the end, so the graph section added below is the
         // last one, which the finally block relies on when it detaches the handler by index.
         IReportGenerator reportGenerator = m_reportEditorModel.NewReportGenerator(PumpDefinitionEditorModel.ElementId);

         //Create the graph section
         if (null != GraphModel)
         {
            // Without a graph model no graph section is added and PostProcessGraph never runs.
            IGraphReportSection reportSection = 
               new XtraReportGraphSection("Graph", TextManager.Current["Graph"], reportGenerator, ChartType.XYLine, GraphModel, false);
            // Scale off with CustomSize on asks for the fixed 640 by 480 size set below.
            reportSection.Scale = false;
            reportSection.CustomSize = true;
            reportSection.GraphWidth = 640;
            reportSection.GraphHeight = 480;
            // Each refresh hands the chart control to PostProcessGraph, so titles, footers and
            // axes are set on the chart that goes into the report.
            reportSection.GraphRefreshed += new GraphRefreshedEventHandler(PumpGraph_GraphRefreshed);
            
            reportGenerator.ReportSections.Add(reportSection);
         }
         
         //Create the report generator collection
         ReportGeneratorCollection reportGeneratorList = new ReportGeneratorCollection();
         reportGeneratorList.Add(reportGenerator);
         
         // The using block disposes the report model after the run, and the try/finally inside it
         // still detaches the handler and closes forms if RunReport or OpenReport throws.
         using (XtraGenericReportModel reportEditorModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorList))
         {
            try
            {
               reportEditorModel.MeasureStringDelegate = this.MeasureStringDelegate;
               EyeCandyProgressForm eyeCandyForm = new EyeCandyProgressForm(reportEditorModel, ApplicationModel.UserInterface.OwnerWindow);
               // The report is opened only when RunReport returns true; otherwise it is just
               // disposed.
               if (reportEditorModel.RunReport())
               {
                  reportEditorModel.OpenReport();
               }
            }
            finally
            {
               //Lets not forget to clean up ourselves
               if (null != GraphModel)
               {
				   ((IGraphReportSection)reportGenerator.ReportSections[reportGenerator.ReportSections.Count-1]).GraphRefreshed -= new GraphRefreshedEventHandler(PumpGraph_GraphRefreshed);
               }
               
               // Runs after both a successful and a failed run.
               FormManager.Current.CloseAll();
            }
         }
      }

      // Private Methods (1) 

      private void PostProcessGraph(LineChartControl lineChartControlPumpCurve)
      {
         // Gives the report chart a flat white panel without shadow or bevel.
         lineChartControlPumpCurve.MergeChart = true;
         lineChartControlPumpCurve.Chart.Panel.Color = System.Drawing.Color.White;
         lineChartControlPumpCurve.Chart.Panel.Shadow.Visible = false;
         lineChartControlPumpCurve.Chart.Panel.Bevel.Inner = BevelStyles.None;
         lineChartControlPumpCurve.Chart.Panel.Bevel.Outer = BevelStyles.None;                  

         // When Position is -1 or below, the header and both footers keep whatever text they
         // already had.
         if (PumpDefinitionEditorModel.Position > -1)
         {
            lineChartControlPumpCurve.Chart.Header.Text = PumpDefinitionEditorModel.GetRowLabelAt(PumpDefinitionEditorModel.Position);
                        
            // Coefficient footers need a PumpDefinitionGraphModel; any other graph model clears
            // both footers and shows the list view's error message instead, if one is set.
            if (GraphModel is Water.Forms.EditorModel.Components.Curves.PumpDefinitions.PumpDefinitionGraphModel)
            {
               Water.Forms.EditorModel.Components.Curves.PumpDefinitions.PumpDefinitionGraphModel _model = (Water.Forms.EditorModel.Components.Curves.PumpDefinitions.PumpDefinitionGraphModel)GraphModel;
               int elementId = PumpDefinitionEditorModel.ElementId;

               if (_model != null)
               {
                  // When the user has not set a best-efficiency maximum flow, the computed maximum
                  // BEP flow is written into the editor model's field, so each refresh changes the
                  // editor model and not only the chart. The cast needs a non-null bool value.
                  IBindingFieldDefinition state = PumpDefinitionEditorModel.BindingFieldDefinitionNamed("IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow");

                  if ((bool)state.Value == false)
                  {
                     PumpDefinitionEditorModel.FieldNamed("IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow").SetValue(elementId, _model.ComputeMaximumBEPFlow(elementId));
                  }

                  // Without coefficients the footer and sub-footer are left untouched.
                  if (_model.HasCoefficients(elementId))
                  {
                     // The resource string receives five values in order: coefficient a formatted
                     // as an elevation, the elevation unit, b converted with c and formatted as a
                     // small coefficient, the unit of b, and converted c. With elevation label m
                     // and flow label L/s, the unit of b reads m/(L/s)^c.
                     string footerText = TextManager.Current["CoefficientsFooter",
                                                             this.PumpDefinitionEditorFormModel.FormatElevation(_model.CoefficientA(elementId)),
                                                             this.PumpDefinitionEditorFormModel.ElevationDisplayUnitLabel(),
                                                             this.PumpDefinitionEditorFormModel.FormatSmallCoefficient(
                                                                 this.PumpDefinitionEditorFormModel.ConvertBCoefficient(_model.CoefficientB(elementId), _model.CoefficientC(elementId))),
                                                             this.PumpDefinitionEditorFormModel.ElevationDisplayUnitLabel() + "/(" + this.PumpDefinitionEditorFormModel.FlowDisplayUnitLabel() + ")^c",
                                                             this.PumpDefinitionEditorFormModel.FormatCoefficient(this.PumpDefinitionEditorFormModel.ConvertCCoefficient(_model.CoefficientC(elementId)))
                                                          ];

                     lineChartControlPumpCurve.Chart.Footer.Text = footerText;
                     lineChartControlPumpCurve.Chart.Footer.Font.Color = System.Drawing.Color.Black;

                     IBindingFieldDefinition pumpDefinitionTypeProperty =
                        PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("PumpDefinitionType");

                     // The equation and its flow limit are shown only for the extended
                     // types, as in the editor; other types get an empty sub-footer.
                     if (((PumpDefinitionTypeEnum)pumpDefinitionTypeProperty.Value) == PumpDefinitionTypeEnum.StandardExtendedType ||
                         ((PumpDefinitionTypeEnum)pumpDefinitionTypeProperty.Value) == PumpDefinitionTypeEnum.CustomExtendedType)
                     {
                        // Example: a maximum flow formatted as 50 gives the sub-footer H = a -
                        // bQ^c, Q <= 50.
                        lineChartControlPumpCurve.Chart.SubFooter.Text = "H = a - bQ^c, Q <= " + PumpDefinitionEditorFormModel.FormatFlow(_model.MaximumFlow(elementId));
                     }
                     else
                     {
                        lineChartControlPumpCurve.Chart.SubFooter.Text = string.Empty;
                     }

                     lineChartControlPumpCurve.Chart.SubFooter.Font.Color = System.Drawing.Color.Black;
                  }
               }
            }
            else
            {
               // Clearing first keeps an earlier pump's coefficient text from remaining when no
               // error message is set.
               lineChartControlPumpCurve.Chart.Footer.Text = string.Empty;
               lineChartControlPumpCurve.Chart.SubFooter.Text = string.Empty;

               if (this.PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.ErrorMessage != null)
               {
                  lineChartControlPumpCurve.Chart.Footer.Text = this.PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.ErrorMessage;
               }
            }
         }   

         // Only a chart with exactly two series gets this axis layout: the right axis starts at 0,
         // and both vertical axes span the whole chart height, 0 to 100 percent.
         if (lineChartControlPumpCurve.Chart.Series.Count == 2)
         {
            // Repainting is off while the axes change and is turned back on at the end, so the
            // chart is not redrawn after each property.
            lineChartControlPumpCurve.Chart.AutoRepaint = false;
            lineChartControlPumpCurve.Chart.Axes.Right.AutomaticMinimum = false;
            lineChartControlPumpCurve.Chart.Axes.Right.Minimum = 0;
            lineChartControlPumpCurve.Chart.Axes.Right.StartPosition = 0;
            lineChartControlPumpCurve.Chart.Axes.Right.EndPosition = 100;
            lineChartControlPumpCurve.Chart.Axes.Right.Grid.Visible = false;

            lineChartControlPumpCurve.Chart.Axes.Left.StartPosition = 0;
            lineChartControlPumpCurve.Chart.Axes.Left.EndPosition = 100;

            lineChartControlPumpCurve.Chart.AutoRepaint = true;
         }
      }      

      #endregion Methods 

      #region Properties (6) 

      private IGraphModel GraphModel
      {
         get { return m_graphModel; }
      }

      string ReportTitle
      {
         get { return m_stringReportTitle; }
         set { m_stringReportTitle = value; }
      }

      Water.Forms.EditorModel.Components.Curves.PumpDefinitions.PumpDefinitionEditorModel PumpDefinitionEditorModel
      {
         // The report editor model given to the constructor must be a PumpDefinitionEditorModel;
         // any other type makes this cast throw InvalidCastException when OpenReport or
         // PostProcessGraph reads it.
         get { return (Water.Forms.EditorModel.Components.Curves.PumpDefinitions.PumpDefinitionEditorModel)m_reportEditorModel; }
      }

      PumpDefinitionEditorFormModel PumpDefinitionEditorFormModel
      {
         get { return m_pumpDefinitionEditorFormModel; }
      }

      TChart Graph
      {
         get { return m_graph; }
      }

      MeasureStringDelegate MeasureStringDelegate
      {
         get { return m_measureStringDelegate; }
      }

      #endregion Properties 

      /// <summary>
      /// Attached in OpenReport; the object it receives must be a LineChartControl or the cast
      /// throws.
      /// </summary>
      private void PumpGraph_GraphRefreshed(object chartControl)
      {
         PostProcessGraph((LineChartControl)chartControl);
      }
   }
}
