// Stand-in for Steema TeeChart (outside chart library): date-time steps for axis increments, and
// the chart editor dialog.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart
{
	public enum DateTimeSteps
	{
		OneSecond,
		FiveSeconds,
		TenSeconds,
		OneMinute,
		OneHour,
		OneDay
	}

	public static class Utils
	{
		/// <summary>The step as a date-time increment, in days.</summary>
		public static double GetDateTimeStep(DateTimeSteps step)
		{
			switch (step)
			{
				case DateTimeSteps.OneSecond: return 1.0 / 86400;
				case DateTimeSteps.FiveSeconds: return 5.0 / 86400;
				case DateTimeSteps.TenSeconds: return 10.0 / 86400;
				case DateTimeSteps.OneMinute: return 1.0 / 1440;
				case DateTimeSteps.OneHour: return 1.0 / 24;
				default: return 1;
			}
		}
	}

	/// <summary>
	/// The chart editor: a dialog that lists the chart's parts (titles, legend, panel, axes and
	/// each series) and edits the one picked in a property grid, repainting the chart as it goes.
	/// </summary>
	public class Editor
	{
		readonly TChart m_chart;
		Form m_form;

		public Editor(TChart chart)
		{
			m_chart = chart;
			Title = "Chart Editor";
		}

		public Editor(Chart chart) : this(chart.Parent)
		{
		}

		public string Title { get; set; }

		public DialogResult ShowModal()
		{
			return ShowModal(null);
		}

		public DialogResult ShowModal(IWin32Window owner)
		{
			using (m_form = new Form())
			{
				m_form.Text = Title;
				m_form.Size = new Size(520, 460);
				m_form.StartPosition = FormStartPosition.CenterParent;
				PropertyGrid grid = new PropertyGrid();
				grid.Dock = DockStyle.Fill;
				ListBox parts = new ListBox();
				parts.Dock = DockStyle.Left;
				parts.Width = 150;
				List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();
				Chart chart = m_chart.Chart;
				items.Add(new KeyValuePair<string, object>("Header", chart.Header));
				items.Add(new KeyValuePair<string, object>("Footer", chart.Footer));
				items.Add(new KeyValuePair<string, object>("Legend", chart.Legend));
				items.Add(new KeyValuePair<string, object>("Panel", chart.Panel));
				items.Add(new KeyValuePair<string, object>("Left axis", chart.Axes.Left));
				items.Add(new KeyValuePair<string, object>("Bottom axis", chart.Axes.Bottom));
				items.Add(new KeyValuePair<string, object>("Right axis", chart.Axes.Right));
				items.Add(new KeyValuePair<string, object>("Top axis", chart.Axes.Top));
				foreach (Series series in chart.Series)
					items.Add(new KeyValuePair<string, object>(series.Title, series));
				foreach (KeyValuePair<string, object> item in items)
					parts.Items.Add(item.Key);
				parts.SelectedIndexChanged += (sender, e) =>
					grid.SelectedObject = parts.SelectedIndex < 0 ? null : items[parts.SelectedIndex].Value;
				grid.PropertyValueChanged += (sender, e) => m_chart.Invalidate();
				Button close = new Button();
				close.Text = "Close";
				close.Dock = DockStyle.Bottom;
				close.DialogResult = DialogResult.OK;
				m_form.Controls.Add(grid);
				m_form.Controls.Add(parts);
				m_form.Controls.Add(close);
				m_form.AcceptButton = close;
				if (parts.Items.Count > 0)
					parts.SelectedIndex = 0;
				DialogResult result = owner == null ? m_form.ShowDialog() : m_form.ShowDialog(owner);
				m_chart.Invalidate();
				if (CloseEditor != null)
					CloseEditor(this, EventArgs.Empty);
				return result;
			}
		}

		/// <summary>Raised when the editor has closed.</summary>
		public event EventHandler CloseEditor;
	}
}
