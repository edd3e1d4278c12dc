/*
 * Binds one chart axis to a unitized field definition. Design subscribes to the chart's axis-click
 * event and the formatter model's FormatChanged event, builds the right-click menu and shows the
 * axis. Bind then writes the axis title from the field label and unit, and picks a date-time or
 * numeric label format. The binder works over either a ChartControl or a bare TChart. A static
 * flag is raised only while a format change refreshes the chart, and any SetAxisFormat call made
 * in that window also resets label size and multiline. Dispose removes the handlers Design added.
 */
using System;
using System.Windows.Forms;
using Steema.TeeChart;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Steema.Components
{
	public sealed class UnitizedAxisDesignerBinder : IDisposable
	{
		private IUnitizedFieldDefinition fieldDefinition;
		private ChartControl chartControl;
		/// <summary>
		/// Set only by the TChart constructor; while it is null the chart is read from the
		/// ChartControl.
		/// </summary>
		private global::Steema.TeeChart.TChart _tChart;
		private Axis axis;
		private bool m_allowOptions = true;
		private ContextMenu contextMenu;
		private Syrofen.Framework.Adapting.NumericFormatterEditorModel numericFormatterModel;
		/// <summary>
		/// Static, so every binder instance shares it; while one binder's refresh has it raised,
		/// SetAxisFormat on any binder applies the label-size settings.
		/// </summary>
		private static bool shouldApplyDefaultDateTimeGraphSettings;

		public UnitizedAxisDesignerBinder(ChartControl chartControl, Axis axis, IUnitizedFieldDefinition fieldDefinition)
		{
			this.fieldDefinition = fieldDefinition;
			this.chartControl = chartControl;
			this.axis = axis;
			// Captured once, so HookUpEvents and DisconnectEvents subscribe and remove the handler
			// on the same model instance.
			this.numericFormatterModel = this.FieldDefinition.NumericFormatterEditorModel();
		}

		public UnitizedAxisDesignerBinder(global::Steema.TeeChart.TChart chart, Axis axis, IUnitizedFieldDefinition fieldDefinition)
			: this((ChartControl)null, axis, fieldDefinition)
		{
			this._tChart = chart;
		}

		/// <summary>
		/// Gets or sets whether the right-click menu offers the chart options item.
		/// </summary>
		public bool AllowOptions
		{
			get { return m_allowOptions; }
			set { m_allowOptions = value; }
		}

		private IUnitizedFieldDefinition FieldDefinition { get { return fieldDefinition; } }
		/// <summary>
		/// Prefers the chart given to the second constructor; otherwise it reads
		/// ChartControl.Chart, which needs a non-null ChartControl.
		/// </summary>
		private global::Steema.TeeChart.TChart TChart { get { return (_tChart == null) ? ChartControl.Chart : _tChart; } }
		private ChartControl ChartControl { get { return chartControl; } }
		private Axis Axis { get { return axis; } }
		private ContextMenu ContextMenu { get { return contextMenu; } set { contextMenu = value; } }

		private Syrofen.Framework.Adapting.NumericFormatterEditorModel NumericFormatterModel { get { return numericFormatterModel; } }


		public void Design()
		{
			// Dispose removes the handlers added here, so Design should run once before Dispose.
			this.BasicLayout();
		}


		public void Bind()
		{
			// Sets the title first, then the label format.
			this.SetAxisTitle();
			this.SetAxisFormat();
		}

		public bool ShouldShowDateTimeFormat()
		{
			return this.ShouldShowDateTimeFormat(this.NumericFormatterModel.NumericFormatter);

		}

		public string GetValueFormatForAxis()
		{
			// Hands the library the formatter together with the ShouldShowDateTimeFormat method
			// group, so the library can run the same date-time test.
			return Syrofen.Framework.Windows.Forms.Steema.Library.TChartLibrary.GetValueFormatForAxis(this.NumericFormatterModel.NumericFormatter, ShouldShowDateTimeFormat);
		}

		private static bool ShouldApplyDefaultDateTimeGraphSettings
		{
			get { return shouldApplyDefaultDateTimeGraphSettings; }
			set { shouldApplyDefaultDateTimeGraphSettings = value; }
		}

		#region Event Handling
		private void OnAxisClicked(object sender, MouseEventArgs e)
		{
			// Only right clicks open the menu; other buttons are ignored.
			if (e.Button == MouseButtons.Right)
			{
				//need to calcualte the location of the mouse using the coordinates of the parent that contains this chart
				System.Drawing.Point MousePosition = new System.Drawing.Point(
					e.X + TChart.Location.X,
					e.Y + TChart.Location.Y);

				// The point is offset by the chart's location, so the menu is shown relative to
				// the chart's parent rather than the chart.
				ContextMenu.Show(TChart.Parent, MousePosition);

			}
		}


		#endregion



		#region Misc

		private void BasicLayout()
		{
			// Handlers and menu are set up before the axis is made visible.
			HookUpEvents();
			HookUpContextMenu();
			this.Axis.Visible = true;
			this.Axis.Labels.Style = AxisLabelStyle.Value;
		}


		private void HookUpEvents()
		{
			this.TChart.ClickAxis += this.InternalAxisClicked;
			this.NumericFormatterModel.FormatChanged += this.HandleFormatChanged;
		}


		private void DisconnectEvents()
		{
			// Removes the handlers in the reverse order of HookUpEvents, using the same delegate
			// targets so they actually detach.
			this.NumericFormatterModel.FormatChanged -= this.HandleFormatChanged;
			this.TChart.ClickAxis -= this.InternalAxisClicked;
		}


		private void HandleFormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs e)
		{
			// Only a change that names this field's formatter triggers a refresh; other format
			// changes are ignored.
			if (IsDependency(e))
			{
				ShouldApplyDefaultDateTimeGraphSettings = true;
				try
				{
					// ChartControl is null when the binder was built from a TChart alone, so the
					// chart itself is refreshed in that case.
					if (ChartControl != null)
						ChartControl.Refresh();
					else
						TChart.Refresh();
				}
				finally
				{
					// The finally clears the shared flag even if Refresh throws, so later
					// SetAxisFormat calls keep the current label size.
					ShouldApplyDefaultDateTimeGraphSettings = false;
				}
			}
		}

		private bool IsDependency(Syrofen.Framework.Support.FormatChangeEventArgs e)
		{
			// Matching is by formatter name only.
			return e.ContainsNumericFormatterNamed(this.FieldDefinition.NumericFormatterEditorModel().NumericFormatter.Name);
		}


		private bool ShouldDisplayUnitText()
		{
			Syrofen.Support.Units.NumericFormatter numericFormatter = NumericFormatterModel.NumericFormatter;
			// Unit text is suppressed only for date-time formatters that report no unit to
			// display; every other formatter shows it.
			if (numericFormatter is Syrofen.Support.Units.DateTimeFormatter &&
				((Syrofen.Support.Units.DateTimeFormatter)numericFormatter).HasUnitToDisplay == false)
				return false;
			return true;
		}


		private bool ShouldShowDateTimeFormat(Syrofen.Support.Units.NumericFormatter nf)
		{
			// Requires format code "d" and a format other than ShortDate; a "d" formatter set to
			// LongDate returns true, while one set to ShortDate returns false and gets a
			// ValueFormat instead.
			return (nf.FormatCode == "d" && ((Syrofen.Support.Units.DateTimeFormatter)nf).DateTimeFormat != Syrofen.Support.Units.DateTimeFormats.ShortDate);
		}

		private void SetAxisTitle()
		{
			if (this.FieldDefinition != null)
			{
				TChart.AutoRepaint = false;  //required for some bizarre steema behavior when changing in loops

				try
				{
					this.Axis.Title.Caption = this.FieldDefinition.Label;
					// The localized suffix is appended only when the unit's short label is
					// non-empty and ShouldDisplayUnitText allows it.
					if (this.FieldDefinition.DisplayUnit.ShortLabel != string.Empty && ShouldDisplayUnitText())
						this.Axis.Title.Caption += TextManager.Current["hfwfsc.UnitizedAxisDesignerAxisTitleCaption", this.FieldDefinition.DisplayUnit.ShortLabel];
				}
				catch (Exception ex)
				{
					// Errors are traced and not rethrown, so the AutoRepaint reset below still
					// runs.
					Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, this, "SetAxisTitle", ex.ToString());
				}
				TChart.AutoRepaint = true;
			}
		}


		private void SetAxisFormat()
		{
			if (this.ShouldShowDateTimeFormat())
			{
				this.Axis.Labels.DateTimeFormat = Syrofen.Framework.Windows.Forms.Steema.Library.TChartLibrary.GetValueFormatForAxis(this.NumericFormatterModel.NumericFormatter, ShouldShowDateTimeFormat);
				if (ShouldApplyDefaultDateTimeGraphSettings)
				{
					// For example, LongDate yields 90, giving CustomSize 90 and MultiLine true;
					// formats with no case yield 0 and turn MultiLine off.
					int size = this.DetermineTimeAxisSize();
					this.Axis.Labels.CustomSize = this.DetermineTimeAxisSize(); //When you set the datetimeformat, the MultiLine property is turned off.
					this.Axis.Labels.MultiLine = (size > 0);
				}
			}
			else
			{
				this.Axis.Labels.ValueFormat = Syrofen.Framework.Windows.Forms.Steema.Library.TChartLibrary.GetValueFormatForAxis(this.NumericFormatterModel.NumericFormatter, ShouldShowDateTimeFormat);
				if (ShouldApplyDefaultDateTimeGraphSettings)
				{
					// Clears any custom label size left from an earlier date-time format.
					this.Axis.Labels.CustomSize = 0;
				}
			}
		}

		private void InternalAxisClicked(object sender, MouseEventArgs e)
		{
			// ClickAxis fires for every axis of the chart, so the handler compares the sender
			// against the bound axis by reference.
			if (((Axis)sender) == this.Axis)
			{
				this.OnAxisClicked(sender, e);
			}
		}

		#endregion



		#region Context Menu

		private void HookUpContextMenu()
		{
			if (FieldDefinition != null)
			{
				// The menu is built once, in Design, so changing AllowOptions afterwards does not
				// alter it.
				ContextMenu = new ContextMenu(this.MenuItems());
			}
			else
			{
				ContextMenu = null;
			}
		}


		#region HandleClicks

		private void HandleUnitClick(object sender, EventArgs e)
		{
			IUnitizedFieldDefinition fd = FieldDefinition;
			Syrofen.Framework.Adapting.NumericFormatterEditorModel formatter = fd.NumericFormatterEditorModel();

			// The form model is created through the nearest Syrofen container found from the
			// chart, and the field's formatter model is passed as its argument.
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowNumericFormatterEditorForm(
				 (Syrofen.Framework.Application.NumericFormatterFormModel)NewSyrofenFormModel("NumericFormatter", this.TChart,
					 typeof(Syrofen.Framework.Application.NumericFormatterFormModel), new object[] {formatter}), null);
		}


		#endregion



		#region MenuItem

		private MenuItem[] MenuItems()
		{
			MenuItem properties_menu_item = new MenuItem(TextManager.Current["hfwfsc.menu.FieldDefinitionLabelWithPropertiesEllipsis", 
				                                                             FieldDefinition.Label, TextManager.Current["properties"], 
				                                                             TextManager.Current["ellipsis"]], HandleUnitClick);

			// The chart-options item is added only when AllowOptions is true; the properties item
			// is always present.
			if (AllowOptions)
			{
				MenuItem chart_options_menu_item = new MenuItem(TextManager.Current["hfwfsc.menu.ChartOptionsWithEllipsis", TextManager.Current["ellipsis"]], HandleGraphProperties);
				return new MenuItem[] { properties_menu_item, chart_options_menu_item };
			}
			else
			{
				return new MenuItem[] { properties_menu_item };
			}
		}


		private void HandleGraphProperties(object sender, EventArgs e)
		{
			global::Steema.TeeChart.Editor ed = new global::Steema.TeeChart.Editor(TChart);
			ed.Title = TextManager.Current["hfwfsc.menu.ChartOptions"];
			// Opens the chart editor modally over this chart.
			ed.ShowModal(this.TChart);
		}

		#endregion


		//This function is really meant for static references
		private Syrofen.Framework.Application.SyrofenFormModel NewSyrofenFormModel(string astringName, Control acontrol, Type atypeFormModel, object[] aarrayArgs)
		{
			// Walks up to the nearest SyrofenUserControl or SyrofenForm, which creates the form
			// model; the user control is preferred when it is found first.
			while (acontrol != null &&
				!(acontrol is Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl) &&
				!(acontrol is Syrofen.Framework.Windows.Forms.Forms.SyrofenForm))
			{
				acontrol = acontrol.Parent;
			}
			// The loop stops at the first matching ancestor, so a user control that is closer than
			// the form creates the model.
			if (acontrol is Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl)
			{
				return ((Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl)acontrol).NewFormModel(astringName, atypeFormModel, aarrayArgs);
			}
			return ((Syrofen.Framework.Windows.Forms.Forms.SyrofenForm)acontrol).NewFormModel(astringName, atypeFormModel, aarrayArgs);
		}


		private int DetermineTimeAxisSize()
		{
			Syrofen.Support.Units.DateTimeFormatter tim = (Syrofen.Support.Units.DateTimeFormatter)this.NumericFormatterModel.NumericFormatter;

			// Label sizes by format: the sortable formats give 45, the long-date formats give 90,
			// ShortTime gives 35 and all others give 0.
			switch (tim.DateTimeFormat)
			{
				//note: adding/remvoing a date is a good test cause the custom size will be messed up
				case Syrofen.Support.Units.DateTimeFormats.SortableDateTime:
				case Syrofen.Support.Units.DateTimeFormats.UniversalSortableDateTime:
					return 45;
				case Syrofen.Support.Units.DateTimeFormats.LongDate:
				case Syrofen.Support.Units.DateTimeFormats.LongDateAndShortTime:
				case Syrofen.Support.Units.DateTimeFormats.LongDateAndLongTime:
					return 90;
				case Syrofen.Support.Units.DateTimeFormats.ShortTime:
					return 35;
				default:
					return 0;
			}

		}


		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// Handlers are removed before the axis is cleared, so a later click cannot reach
			// InternalAxisClicked with a null axis.
			this.DisconnectEvents();
			this.Axis.Visible = false;
			this.axis = null;  //should be last bit of cleanup
			this.chartControl = null;
		}

		#endregion
	}
}
