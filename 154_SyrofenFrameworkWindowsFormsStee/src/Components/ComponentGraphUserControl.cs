/*
 * Shows a chart of a component together with a drop-down list of graph types that the component
 * supplies. Initialize or RefreshGraph fill the list from GraphableComponent, so that property
 * must be set first. A change of selection runs RefreshResults. RefreshResults raises
 * GraphModelRequested with the selected entry's value, then gives the chart whatever model the
 * handler put in the event arguments. The selection handler is detached whenever the list or the
 * chart is rebuilt, so binding changes do not start nested refreshes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Library;


namespace Syrofen.Framework.Windows.Forms.Steema.Components
{
   public class ComponentGraphUserControl : UserControl
   {
      /// <summary>
      /// Raised from RefreshResults. Handlers must fill args.GraphModel; with no handler, the chart
      /// gets the arguments' model unchanged.
      /// </summary>
      [Category("Syrofen")]
      public event GraphModelRequestedDelegate GraphModelRequested;


      public ComponentGraphUserControl()
      {
         InitializeComponent();
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComponentGraphUserControl));
         this.comboBoxGraphTypeList = new System.Windows.Forms.ComboBox();
         this.componentChart = new Steema.Components.LineChartControl();
         this.labelLoadingGraph = new System.Windows.Forms.Label();
         this.SuspendLayout();
         // 
         // comboBoxGraphTypeList
         // 
         resources.ApplyResources(this.comboBoxGraphTypeList, "comboBoxGraphTypeList");
         this.comboBoxGraphTypeList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.comboBoxGraphTypeList.Name = "comboBoxGraphTypeList";
         // 
         // componentChart
         // 
         this.componentChart.ClearSeriesOnInitialization = false;
         resources.ApplyResources(this.componentChart, "componentChart");
         this.componentChart.FactorySettingsStream = null;
         this.componentChart.GraphModel = null;
         this.componentChart.IsComponentGraph = true;
         this.componentChart.AllowZoomAndScrollAndDrags = false;
         this.componentChart.IsStepWiseFormat = false;
         this.componentChart.MergeChart = false;
         this.componentChart.Name = "componentChart";
         this.componentChart.OverrideUserSettings = false;
         this.componentChart.SettingsStream = null;
         // 
         // labelLoadingGraph
         // 
         resources.ApplyResources(this.labelLoadingGraph, "labelLoadingGraph");
         this.labelLoadingGraph.Name = "labelLoadingGraph";
         // 
         // ComponentGraphUserControl
         // 
         this.Controls.Add(this.labelLoadingGraph);
         this.Controls.Add(this.componentChart);
         this.Controls.Add(this.comboBoxGraphTypeList);
         this.Name = "ComponentGraphUserControl";
         resources.ApplyResources(this, "$this");
         this.ResumeLayout(false);

      }

      /// <summary>
      /// Binds the list but neither picks a default nor redraws the chart. It does nothing while
      /// GraphableComponent is null.
      /// </summary>
      public void Initialize()
      {
         if (GraphableComponent == null)
            return;

         // Removing the handler before adding it again means repeated calls never attach it twice,
         // and setting DataSource does not trigger a refresh.
         comboBoxGraphTypeList.SelectedIndexChanged -= new System.EventHandler(comboBoxGraphTypeList_SelectedIndexChanged);

         comboBoxGraphTypeList.DisplayMember = "Key";
         comboBoxGraphTypeList.ValueMember = "Value";

         comboBoxGraphTypeList.DataSource = GraphableComponent.GetGraphTypeList();

         comboBoxGraphTypeList.SelectedIndexChanged += new System.EventHandler(comboBoxGraphTypeList_SelectedIndexChanged);
         ComboBoxLibrary.UpdateDropDownWidth(comboBoxGraphTypeList);
      }

      /// <summary>
      /// Same as Initialize, but the list comes from the component's id-specific overload.
      /// </summary>
      public void Initialize(int id)
      {
         if (GraphableComponent == null)
            return;

         comboBoxGraphTypeList.SelectedIndexChanged -= new System.EventHandler(comboBoxGraphTypeList_SelectedIndexChanged);

         comboBoxGraphTypeList.DisplayMember = "Key";
         comboBoxGraphTypeList.ValueMember = "Value";

         comboBoxGraphTypeList.DataSource = GraphableComponent.GetGraphTypeList(id);

         comboBoxGraphTypeList.SelectedIndexChanged += new System.EventHandler(comboBoxGraphTypeList_SelectedIndexChanged);
         ComboBoxLibrary.UpdateDropDownWidth(comboBoxGraphTypeList);
      }

      /// <summary>
      /// Clears and rebinds the list, selects the component's default entry and redraws the chart.
      /// Setting SelectedIndex with the handler attached may already refresh once; the final
      /// RefreshResults call makes sure a redraw also happens when the index stays the same.
      /// </summary>
      public void RefreshGraph()
      {
         comboBoxGraphTypeList.SelectedIndexChanged -= new System.EventHandler(comboBoxGraphTypeList_SelectedIndexChanged);
         comboBoxGraphTypeList.DataSource = null;
         if (GraphableComponent != null)
         {
            comboBoxGraphTypeList.DataSource = GraphableComponent.GetGraphTypeList();
            comboBoxGraphTypeList.SelectedIndexChanged += new System.EventHandler(comboBoxGraphTypeList_SelectedIndexChanged);
            comboBoxGraphTypeList.SelectedIndex = GraphableComponent.DefaultSelection();
            ComboBoxLibrary.UpdateDropDownWidth(comboBoxGraphTypeList);
         }
         else
         {
            // With no component the index is -1, so RefreshResults takes its empty branch and
            // clears all series.
            comboBoxGraphTypeList.SelectedIndex = -1;
         }
         componentChart.Chart.Legend.LegendStyle = global::Steema.TeeChart.LegendStyles.Series;
         RefreshResults();
      }

      /// <summary>
      /// Id-specific version of RefreshGraph, using the id overloads for both the list and the
      /// default selection.
      /// </summary>
      public void RefreshGraph(int id)
      {
         comboBoxGraphTypeList.SelectedIndexChanged -= new System.EventHandler(comboBoxGraphTypeList_SelectedIndexChanged);
         comboBoxGraphTypeList.DataSource = null;
         if (GraphableComponent != null)
         {
            comboBoxGraphTypeList.DataSource = GraphableComponent.GetGraphTypeList(id);
            comboBoxGraphTypeList.SelectedIndexChanged += new System.EventHandler(comboBoxGraphTypeList_SelectedIndexChanged);
            comboBoxGraphTypeList.SelectedIndex = GraphableComponent.DefaultSelection(id);
            ComboBoxLibrary.UpdateDropDownWidth(comboBoxGraphTypeList);
         }
         else
         {
            comboBoxGraphTypeList.SelectedIndex = -1;
         }
         componentChart.Chart.Legend.LegendStyle = global::Steema.TeeChart.LegendStyles.Series;
         RefreshResults();
      }

      public bool OverrideUserSettings
      {
         get { return componentChart.OverrideUserSettings; }
         set { componentChart.OverrideUserSettings = value; }
      }

      /// <summary>
      /// Plain field; setting it does not refresh anything, so call Initialize or RefreshGraph
      /// afterwards.
      /// </summary>
      public IGraphableComponent GraphableComponent
      {
         get { return m_graphableComponent; }
         set { m_graphableComponent = value; }
      }

      public IGraphModel ActiveGraphModel
      {
         get { return componentChart.GraphModel; }
      }

      /// <summary>
      /// Read only by RefreshResults, so a change shows from the next refresh on. It defaults to
      /// true.
      /// </summary>
      public Boolean AutomaticBottomAxis
      {
         get { return m_boolAutomaticBottomAxis; }
         set { m_boolAutomaticBottomAxis = value; }
      }

      /// <summary>
      /// Defaults to false, so legends stay hidden unless this is enabled before a refresh.
      /// </summary>
      public Boolean ShowLegends
      {
         get { return m_boolShowLegend; }
         set { m_boolShowLegend = value; }
      }

      public global::Steema.TeeChart.LegendAlignments LegendAlignment
      {
         get { return ChartControl.LegendAlignment; }
         set { ChartControl.LegendAlignment = value; }
      }

      /// <summary>
      /// Applied in RefreshResults' finally block; it defaults to true.
      /// </summary>
      public Boolean ShowGraphList
      {
         get { return m_boolShowGraphList; }
         set { m_boolShowGraphList = value; }
      }

      public Steema.Components.LineChartControl ChartControl
      {
         get { return componentChart; }
      }


      #region "Private implementation methods"

      /// <summary>
      /// Shows the loading label while the model is requested and applied, then restores the list
      /// handler and its visibility even if a handler throws. List items must be DictionaryEntryEx
      /// entries whose Value is an int.
      /// </summary>
      private void RefreshResults()
      {
         try
         {
            labelLoadingGraph.Visible = true;
            labelLoadingGraph.BringToFront();
            // Detached so that selection changes caused during the refresh do not start
            // RefreshResults again.
            comboBoxGraphTypeList.SelectedIndexChanged -= new System.EventHandler(comboBoxGraphTypeList_SelectedIndexChanged);
            if (comboBoxGraphTypeList.Items.Count > 0 &&
                comboBoxGraphTypeList.SelectedIndex > -1 &&
                comboBoxGraphTypeList.SelectedIndex < comboBoxGraphTypeList.Items.Count)
            {
               DictionaryEntryEx selected = (DictionaryEntryEx)comboBoxGraphTypeList.Items[comboBoxGraphTypeList.SelectedIndex];
               GraphModelRequestedEventArgs args = new GraphModelRequestedEventArgs((int)selected.Value);
               if (GraphModelRequested != null)
                  GraphModelRequested(this, args);
               componentChart.GraphModel = args.GraphModel;
               componentChart.Refresh();
            }
            else
            {
               componentChart.GraphModel = null;
               componentChart.Refresh();
            }

            // The model can still be null after a request if no handler supplied one. In that case
            // the old series are removed instead of being left on screen.
            if (componentChart.GraphModel == null)
            {
               componentChart.Chart.Series.Clear();
            }
            else
            {
               componentChart.Chart.Legend.LegendStyle = global::Steema.TeeChart.LegendStyles.Series;
               componentChart.Chart.Legend.Visible = ShowLegends;
               componentChart.Chart.Axes.Bottom.Automatic = AutomaticBottomAxis;
            }

            // Panel colour, bevels and axis end positions are reset on every refresh, whether or
            // not a model exists.
            componentChart.Chart.Panel.Color = System.Drawing.Color.White;
            componentChart.Chart.Panel.Bevel.Inner = global::Steema.TeeChart.Drawing.BevelStyles.None;
            componentChart.Chart.Panel.Bevel.Outer = global::Steema.TeeChart.Drawing.BevelStyles.None;

            componentChart.Chart.Axes.Left.EndPosition = 100;
            componentChart.Chart.Axes.Bottom.EndPosition = 100;
         }
         finally
         {
            // The label keeps Visible set to true and is only moved behind the chart.
            labelLoadingGraph.SendToBack();
            comboBoxGraphTypeList.SelectedIndexChanged += new System.EventHandler(comboBoxGraphTypeList_SelectedIndexChanged);
            comboBoxGraphTypeList.Visible = ShowGraphList;
         }
      }

      /// <summary>
      /// A user selection goes through the same path as a programmatic refresh.
      /// </summary>
      private void comboBoxGraphTypeList_SelectedIndexChanged(object sender, EventArgs e)
      {
         RefreshResults();
      }

      #endregion

      private System.Windows.Forms.ComboBox comboBoxGraphTypeList;
      private Steema.Components.LineChartControl componentChart;
      private System.Windows.Forms.Label labelLoadingGraph;
      /// <summary>
      /// Never assigned here, so the null check in Dispose skips disposing it.
      /// </summary>
      private System.ComponentModel.Container components = null;

      private Boolean m_boolAutomaticBottomAxis = true;
      private IGraphableComponent m_graphableComponent;
      private Boolean m_boolShowLegend;
      private Boolean m_boolShowGraphList = true;		

   }
}
