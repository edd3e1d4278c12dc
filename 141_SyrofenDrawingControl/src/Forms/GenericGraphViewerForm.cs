/*
 * Modeless form that shows the graph model held by its form model in a line chart. The constructor
 * binds the chart to that graph model and hooks the chart's Load event. When the base load runs,
 * LoadSettings applies legend visibility, a white panel and, for line and area series, stair
 * stepping taken from IsStepWiseFormat. On chart load, the bottom and left axis ranges and
 * increments come from the first series model's values. The toolbar opens the TeeChart editor, and
 * the model's Quit event closes the form.
 */
#define _DEBUG
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Forms
{
	public partial class GenericGraphViewerForm : SyrofenModelessForm
	{
		public GenericGraphViewerForm(GenericGraphViewerFormModel formmodel)
			: base(formmodel)
		{
			InitializeComponent();
			// This must follow InitializeComponent, which sets the property to false.
			m_chartControl.ClearSeriesOnInitialization = true;
			// InitializeComponent leaves GraphModel null, so the model is assigned only here.
			m_chartControl.GraphModel = GenericCollectionGraphModel;
			m_chartControl.Load += new EventHandler( m_chartControl_Load );  //This needs to be here in addition to InitializeVisually supposedly to prevent rendering issues on load
		}
		/// <summary>
		/// LoadSettings reads this flag, so changing it afterwards has no effect until LoadSettings
		/// runs again.
		/// </summary>
		private bool m_isStepWiseFormat = false;

		#region ISyrofenForm Interface Implementation

		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			base.SyrofenForm_Load(sender, e);
			// Settings are applied after the base load has run.
			LoadSettings();
		}

		protected override void LoadSettings()
		{
			LoadFormSettings();

			m_chartControl.Chart.Legend.Visible = GenericGraphViewerFormModel.ShowLegend;
			m_chartControl.Chart.Panel.Color = Color.White;

			foreach(Series aSeries in m_chartControl.Chart.Series)
			{
				// Only Line and Area series, both TeeChart Custom subclasses, get Stairs; other
				// series types keep their own setting.
				if(aSeries is Line || aSeries is Area)
				{
					(aSeries as Custom).Stairs = IsStepWiseFormat;
				}
			}
		}

		protected override void SaveSettings()
		{
			SaveFormSettings();
		}

		protected override void InitializeEvents()
		{
			// Quit is handled by FormModel_Quit, which closes this form.
			FormModel.Quit += new EventHandler(FormModel_Quit);
		}

		protected override void InitializeBindings()
		{
			base.InitializeHelpEx(this, base.FormModel.HelpId);
		}

		protected override void InitializeText()
		{
			this.Text = FormModel.Label;

			//Globalize tooltips here
			toolBarButtonEdit.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipchartsettings"];


			Steema.TeeChart.TChart pChart = m_chartControl.Chart;

			// The chart header repeats the label that InitializeText also puts in the window
			// title.
			pChart.Header.Text = GenericGraphViewerFormModel.Label;
		}

		protected override void InitializeVisually()
		{
			//Icon
			this.Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["graph"];

			// The guard covers a null container, so the image list below always has an owner.
			if (this.components == null)
				this.components = new System.ComponentModel.Container();

// The new list belongs to components, so it is disposed along with the form, and it replaces the
// designer's list on the toolbar.
System.Windows.Forms.ImageList imageListToolbar = new System.Windows.Forms.ImageList(this.components);
this.toolBarGenericGraphViewer.ImageList = imageListToolbar;

imageListToolbar.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["options"]);
// Index 0 is valid because the options icon is the only image added.
this.toolBarButtonEdit.ImageIndex = 0;

		}
		#endregion


		#region Public Properties

		public bool IsStepWiseFormat
		{
			get { return m_isStepWiseFormat; }
			set { m_isStepWiseFormat = value; }
		}

		#endregion

		#region Protected & Private Properties

		private GraphModelBase GenericCollectionGraphModel
		{
			get
			{
				return GenericGraphViewerFormModel.GraphModel;
			}
		}

		private GenericGraphViewerFormModel GenericGraphViewerFormModel
		{
			get
			{
				// The cast throws if FormModel is of another type.
				return (GenericGraphViewerFormModel)FormModel;
			}
		}

		#endregion

		#region Event Handlers

		private void FormModel_Quit(object sender, EventArgs e)
		{
			Close();
		}


		/// <summary>
		/// The clicked button is not checked, so any toolbar button opens the editor; errors are
		/// traced and not rethrown.
		/// </summary>
		private void toolBarGenericGraphViewer_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			try
			{
				Steema.TeeChart.Editor ed = new Steema.TeeChart.Editor(m_chartControl.Chart);
				ed.Title = Syrofen.Support.Support.TextManager.Current["chartoptions"];
				ed.ShowModal(this);

			}
			catch ( Exception ex )
			{
                        TraceLibrary.WriteLine( HmTraceLevel.Release, this, "toolBarGenericGraphViewer_ButtonClick", ex.ToString() );
			}
		}


		/// <summary>
		/// We have to do it this way since LineChartControl must only contain one axis of
		///	type EaxHorizontalTop (or EaxHorizontalBottom) and one axis of type EaxVerticalLeft (or EaxVerticalRight)
		/// but there's no way to set the axis key in the view profile. It could be done multiple ways, but this was the simplest+quickest.
		/// The GenericGraphViewer doesn't have Generic Charts per-se, but all of its configuration is done in the ModelBuilder.GraphModel.GraphFormModel
		/// Note: Due to threading, we need to set this in an event handler as InitializeVisually() doesn't always work.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void m_chartControl_Load( object sender, EventArgs e )
		{
			// Because the Y start values have min above max, the check below can tell whether any
			// right-axis values were read.
			double dblMinX = 9999.0;
			double dblMaxX = -9999.0;
			double dblMinY = 9999.0;
			double dblMaxY = -9999.0;
			bool displayRangeSet = false;

			TChart hmChart = m_chartControl.Chart;
			// Values are always read from GraphSeriesModels[0], whatever the field definition.
			for ( int i = 0; i < GenericCollectionGraphModel.FieldDefinitions.Length; i++ )
			{
				IGraphFieldDefinition graphFieldDefinition = GenericCollectionGraphModel.FieldDefinitions[i];
				double dblIncrement = 0.0;

				switch ( graphFieldDefinition.AxisType )
				{
					case AxisType.BottomAxis:
						double[] dblXValues = (double[])graphFieldDefinition.GetValues( GenericCollectionGraphModel.GraphSeriesModels[0] );
						if ( dblXValues.Length > 0 )
						{
							// Example: X running from 0 to 200 gives an increment of 2, while
							// equal first and last values fall back to 0.01.
							dblIncrement = Math.Abs( dblXValues[dblXValues.Length - 1] - dblXValues[0] ) * 0.01;
							if ( dblIncrement > 0 )
								hmChart.Axes.Bottom.Increment = dblIncrement;
							else
								hmChart.Axes.Bottom.Increment = 0.01;
							// The range is taken from the first and last elements; the array is
							// not scanned.
							dblMinX = dblXValues[0];
							dblMaxX = dblXValues[dblXValues.Length - 1];
							hmChart.Axes.Bottom.Inverted = ((GraphFieldDefinitionBase)graphFieldDefinition).Inverted;
							displayRangeSet = true;
						}
						break;
					case AxisType.RightAxis:
						// This is skipped when the chart already has a custom axis increment and
						// range.
						if ( !m_chartControl.CustomAxisIncrementAndRangeExists )
						{
							double[] dblYValues = (double[])graphFieldDefinition.GetValues( GenericCollectionGraphModel.GraphSeriesModels[0] );
							if ( dblYValues.Length > 0 )
							{
								double dblMinYValue = MathLibrary.Min( dblYValues );
								double dblMaxYValue = MathLibrary.Max( dblYValues );
								// Example: Y from 5 to 25 gives 0.2, while constant values fall
								// back to 0.5.
								dblIncrement = ( dblMaxYValue - dblMinYValue ) * 0.01;
								if ( dblIncrement > 0 )
									hmChart.Axes.Left.Increment = dblIncrement;
								else
									hmChart.Axes.Left.Increment = 0.5;
								dblMinY = dblMinYValue;
								dblMaxY = dblMaxYValue;
								hmChart.Axes.Left.Inverted = ((GraphFieldDefinitionBase)graphFieldDefinition).Inverted;
								displayRangeSet = true;
							}
						}
						break;
				}
			}

			if ( displayRangeSet )
			{
				// If only a right-axis definition supplied values, these are still 9999 and -9999.
				hmChart.Axes.Bottom.Minimum = dblMinX;
				hmChart.Axes.Bottom.Maximum = dblMaxX;

				// dblMinY <= dblMaxY holds only when right-axis values were read.
				if ( !m_chartControl.CustomAxisIncrementAndRangeExists && dblMinY <= dblMaxY )
				{
					hmChart.Axes.Left.Minimum = dblMinY;
					hmChart.Axes.Left.Maximum = dblMaxY;
				}
			}
		}



	#endregion

}
}
