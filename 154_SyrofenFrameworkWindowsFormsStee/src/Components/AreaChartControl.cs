/*
 * Supplies a chart control that behaves like the line chart it derives from but builds each series
 * as an area series stacked on the others. Only the series factory is changed, so all other chart
 * behaviour comes from the base control.
 */
using System.Drawing;
using Syrofen.Framework.Adapting;
using Steema.TeeChart.Styles;


namespace Syrofen.Framework.Windows.Forms.Steema.Components
{
   /// <summary>
   /// A custom TeeChart control that draws its graph series as stacked area charts.
   /// </summary>
   public class AreaChartControl : Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl
   {
      #region "Constructor(s)"

      public AreaChartControl() : base()
      {}

      public AreaChartControl(ChartControlModel chartControlModel) : base(chartControlModel)
      {}

      #endregion

      #region "TeeChart Control Region"

      /// <summary>
      /// Replaces the base series factory. The graphSeriesModel argument is not read, so every
      /// series gets the same styling: area outlines hidden, and callout marks drawn as flat
      /// rectangles with no arrow head.
      /// </summary>
      protected override Series NewChartSeries(IGraphSeriesModel graphSeriesModel)
      {
         Area series = new Area();
         series.AreaLines.Visible = false;
         series.Marks.Callout.ArrowHead = global::Steema.TeeChart.Styles.ArrowHeadStyles.None;
         series.Marks.Callout.ArrowHeadSize = 8;
         series.Marks.Callout.Brush.Color = Color.Black;
         series.Marks.Callout.Distance = 0;
         series.Marks.Callout.Draw3D = false;
         series.Marks.Callout.Length = 10;
         series.Marks.Callout.Style = global::Steema.TeeChart.Styles.PointerStyles.Rectangle;
         // MultiArea stacking and CustomStack.Stack are both set so that each area is drawn on top
         // of the ones before it.
         series.MultiArea = MultiAreas.Stacked;
         series.Pointer.Style = global::Steema.TeeChart.Styles.PointerStyles.Rectangle;
         series.Stacked = global::Steema.TeeChart.Styles.CustomStack.Stack;
         return series;
      }

      #endregion
	
      /// <summary>
      /// Only sets the control name inside a layout suspend/resume pair.
      /// </summary>
      private void InitializeComponent()
      {
         this.SuspendLayout();
         // 
         // AreaChartControl
         // 
         this.Name = "AreaChartControl";
         this.ResumeLayout(false);

      }
   }
}
