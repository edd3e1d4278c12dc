// Stand-in for Steema TeeChart (outside chart library): saving a chart as a picture (bitmap, PNG,
// metafile, or to the clipboard), and saving and loading its settings as a template: an XML text
// with the titles, legend, panel, axes and series (their points too when IncludeData is set).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart.Export
{
	public class Exports
	{
		/// <summary>
		/// Only Image and Template exports exist here, whereas TeeChart's Exports also offers Data,
		/// for saving series values as text, XML, HTML or Excel.
		/// </summary>
		public Exports(Chart chart)
		{
			Image = new ImageExports(chart);
			Template = new TemplateExport(chart);
		}

		public ImageExports Image { get; private set; }
		public TemplateExport Template { get; private set; }
	}

	public class Imports
	{
		public Imports(Chart chart)
		{
			Template = new TemplateImport(chart);
		}

		public TemplateImport Template { get; private set; }
	}

	public class ImageExports
	{
		/// <summary>
		/// Only bitmap, PNG and metafile formats are offered, unlike TeeChart's ImageExports, which
		/// also offers formats such as JPEG and GIF.
		/// </summary>
		public ImageExports(Chart chart)
		{
			Bitmap = new ImageExportFormat(chart, ImageFormat.Bmp);
			PNG = new ImageExportFormat(chart, ImageFormat.Png);
			Metafile = new MetafileFormat(chart);
		}

		public ImageExportFormat Bitmap { get; private set; }
		public ImageExportFormat PNG { get; private set; }
		public MetafileFormat Metafile { get; private set; }
	}

	/// <summary>The chart drawn into a raster image of Width by Height (the chart's size when 0).</summary>
	public class ImageExportFormat
	{
		protected readonly Chart chart;
		readonly ImageFormat m_format;

		public ImageExportFormat(Chart chart, ImageFormat format)
		{
			this.chart = chart;
			m_format = format;
		}

		public int Width { get; set; }
		public int Height { get; set; }

		protected int ExportWidth
		{
			get { return Width > 0 ? Width : Math.Max(1, chart.Width); }
		}

		protected int ExportHeight
		{
			get { return Height > 0 ? Height : Math.Max(1, chart.Height); }
		}

		public Bitmap Bitmap()
		{
			return chart.Bitmap(ExportWidth, ExportHeight);
		}

		public virtual void Save(Stream stream)
		{
			using (Bitmap bitmap = Bitmap())
				bitmap.Save(stream, m_format);
		}

		public void Save(string fileName)
		{
			using (FileStream stream = File.Create(fileName))
				Save(stream);
		}

		public virtual void CopyToClipboard()
		{
			using (Bitmap bitmap = Bitmap())
				Clipboard.SetImage(bitmap);
		}
	}

	/// <summary>The chart recorded as an enhanced metafile.</summary>
	public class MetafileFormat : ImageExportFormat
	{
		public MetafileFormat(Chart chart) : base(chart, ImageFormat.Emf)
		{
		}

		Metafile Record(Stream stream)
		{
			using (Bitmap reference = new Bitmap(1, 1))
			using (Graphics referenceGraphics = Graphics.FromImage(reference))
			{
				IntPtr hdc = referenceGraphics.GetHdc();
				Metafile metafile;
				try
				{
					metafile = new Metafile(stream, hdc, new Rectangle(0, 0, ExportWidth, ExportHeight), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
				}
				finally
				{
					referenceGraphics.ReleaseHdc(hdc);
				}
				using (Graphics graphics = Graphics.FromImage(metafile))
					chart.Draw(graphics, new Rectangle(0, 0, ExportWidth, ExportHeight));
				return metafile;
			}
		}

		/// <summary>
		/// Writes the metafile. Where the platform's GDI+ records no metafile into a stream (Mono's
		/// writes nothing), the chart is written as a PNG instead, which image readers load the same way.
		/// </summary>
		public override void Save(Stream stream)
		{
			long start = stream.CanSeek ? stream.Position : 0;
			Record(stream).Dispose();
			if (stream.CanSeek && stream.Position == start && stream.Length == start)
				using (Bitmap bitmap = Bitmap())
					bitmap.Save(stream, ImageFormat.Png);
		}
	}

	public class TemplateExport
	{
		readonly Chart m_chart;

		public TemplateExport(Chart chart)
		{
			m_chart = chart;
			IncludeData = true;
		}

		/// <summary>When set, the series' points are saved with their settings.</summary>
		public bool IncludeData { get; set; }

		public void Save(Stream stream)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.CloseOutput = false;
			using (XmlWriter writer = XmlWriter.Create(stream, settings))
				ChartTemplate.Write(writer, m_chart, IncludeData);
		}

		public void Save(string fileName)
		{
			using (FileStream stream = File.Create(fileName))
				Save(stream);
		}
	}

	public class TemplateImport
	{
		readonly Chart m_chart;

		public TemplateImport(Chart chart)
		{
			m_chart = chart;
		}

		/// <summary>Replaces the chart's settings, custom axes and series with those of the template.</summary>
		public void Load(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.CloseInput = false;
			using (XmlReader reader = XmlReader.Create(stream, settings))
				document.Load(reader);
			ChartTemplate.Read(document.DocumentElement, m_chart);
		}

		public void Load(string fileName)
		{
			using (FileStream stream = File.OpenRead(fileName))
				Load(stream);
		}
	}

	static class ChartTemplate
	{
		static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		public static void Write(XmlWriter w, Chart chart, bool includeData)
		{
			w.WriteStartElement("Chart");
			WriteTitle(w, "Header", chart.Header);
			WriteTitle(w, "SubHeader", chart.SubHeader);
			WriteTitle(w, "Footer", chart.Footer);
			WriteTitle(w, "SubFooter", chart.SubFooter);
			w.WriteStartElement("Legend");
			Attr(w, "Visible", chart.Legend.Visible);
			Attr(w, "Alignment", chart.Legend.Alignment);
			Attr(w, "Style", chart.Legend.LegendStyle);
			Attr(w, "CheckBoxes", chart.Legend.CheckBoxes);
			w.WriteEndElement();
			w.WriteStartElement("Panel");
			Attr(w, "Color", ColorTranslator.ToHtml(chart.Panel.Color));
			w.WriteEndElement();
			WriteAxis(w, "Left", chart.Axes.Left);
			WriteAxis(w, "Top", chart.Axes.Top);
			WriteAxis(w, "Right", chart.Axes.Right);
			WriteAxis(w, "Bottom", chart.Axes.Bottom);
			foreach (Axis axis in chart.Axes.Custom)
				WriteAxis(w, "Custom", axis);
			List<Axis> custom = new List<Axis>();
			foreach (Axis axis in chart.Axes.Custom)
				custom.Add(axis);
			foreach (Series series in chart.Series)
				WriteSeries(w, series, custom, includeData);
			w.WriteEndElement();
		}

		static void Attr(XmlWriter w, string name, object value)
		{
			w.WriteAttributeString(name, Convert.ToString(value, Invariant));
		}

		static void WriteTitle(XmlWriter w, string name, TextShape title)
		{
			w.WriteStartElement(name);
			Attr(w, "Visible", title.Visible);
			Attr(w, "Text", title.Text);
			w.WriteEndElement();
		}

		static void WriteAxis(XmlWriter w, string name, Axis axis)
		{
			w.WriteStartElement("Axis");
			Attr(w, "Name", name);
			Attr(w, "Horizontal", axis.Horizontal);
			Attr(w, "OtherSide", axis.OtherSide);
			Attr(w, "Visible", axis.Visible);
			Attr(w, "AutomaticMinimum", axis.AutomaticMinimum);
			Attr(w, "AutomaticMaximum", axis.AutomaticMaximum);
			Attr(w, "Minimum", axis.Minimum.ToString("R", Invariant));
			Attr(w, "Maximum", axis.Maximum.ToString("R", Invariant));
			Attr(w, "Increment", axis.Increment.ToString("R", Invariant));
			Attr(w, "Logarithmic", axis.Logarithmic);
			Attr(w, "Inverted", axis.Inverted);
			Attr(w, "StartPosition", axis.StartPosition.ToString("R", Invariant));
			Attr(w, "EndPosition", axis.EndPosition.ToString("R", Invariant));
			Attr(w, "RelativePosition", axis.RelativePosition.ToString("R", Invariant));
			Attr(w, "Title", axis.Title.Text);
			Attr(w, "LabelsVisible", axis.Labels.Visible);
			Attr(w, "ValueFormat", axis.Labels.ValueFormat);
			Attr(w, "GridVisible", axis.Grid.Visible);
			w.WriteEndElement();
		}

		static void WriteSeries(XmlWriter w, Series series, List<Axis> custom, bool includeData)
		{
			w.WriteStartElement("Series");
			Attr(w, "Type", series.GetType().FullName);
			Attr(w, "Title", series.Title);
			Attr(w, "Color", ColorTranslator.ToHtml(series.Color));
			Attr(w, "Visible", series.Visible);
			Attr(w, "ShowInLegend", series.ShowInLegend);
			Attr(w, "ColorEach", series.ColorEach);
			Attr(w, "ValueFormat", series.ValueFormat);
			Attr(w, "HorizAxis", series.HorizAxis);
			Attr(w, "VertAxis", series.VertAxis);
			Attr(w, "CustomVertAxis", custom.IndexOf(series.CustomVertAxis));
			Attr(w, "MarksVisible", series.Marks.Visible);
			Attr(w, "MarksStyle", series.Marks.Style);
			if (series is BaseLine)
			{
				BaseLine line = (BaseLine)series;
				Attr(w, "LineVisible", line.LinePen.Visible);
				Attr(w, "LineWidth", line.LinePen.Width);
				Attr(w, "LineStyle", line.LinePen.Style);
			}
			if (series is CustomPoint)
			{
				CustomPoint point = (CustomPoint)series;
				Attr(w, "PointerVisible", point.Pointer.Visible);
				Attr(w, "PointerStyle", point.Pointer.Style);
			}
			if (series is Custom)
				Attr(w, "Stairs", ((Custom)series).Stairs);
			if (includeData)
				for (int i = 0; i < series.Count; i++)
				{
					w.WriteStartElement("Point");
					Attr(w, "X", series.XValues[i].ToString("R", Invariant));
					Attr(w, "Y", series.YValues[i].ToString("R", Invariant));
					Attr(w, "Label", i < series.Labels.Count ? series.Labels[i] : "");
					w.WriteEndElement();
				}
			w.WriteEndElement();
		}

		static bool Bool(XmlElement e, string name, bool fallback)
		{
			string value = e.GetAttribute(name);
			return value.Length == 0 ? fallback : bool.Parse(value);
		}

		static double Double(XmlElement e, string name, double fallback)
		{
			string value = e.GetAttribute(name);
			return value.Length == 0 ? fallback : double.Parse(value, Invariant);
		}

		static T Enum<T>(XmlElement e, string name, T fallback)
		{
			string value = e.GetAttribute(name);
			return value.Length == 0 ? fallback : (T)System.Enum.Parse(typeof(T), value);
		}

		static void ReadTitle(XmlElement e, TextShape title)
		{
			if (e == null)
				return;
			title.Visible = Bool(e, "Visible", title.Visible);
			title.Text = e.GetAttribute("Text");
		}

		public static void Read(XmlElement root, Chart chart)
		{
			if (root == null || root.Name != "Chart")
				throw new ArgumentException("The stream holds no chart template.");
			ReadTitle(root["Header"], chart.Header);
			ReadTitle(root["SubHeader"], chart.SubHeader);
			ReadTitle(root["Footer"], chart.Footer);
			ReadTitle(root["SubFooter"], chart.SubFooter);
			XmlElement legend = root["Legend"];
			if (legend != null)
			{
				chart.Legend.Visible = Bool(legend, "Visible", chart.Legend.Visible);
				chart.Legend.Alignment = Enum(legend, "Alignment", chart.Legend.Alignment);
				chart.Legend.LegendStyle = Enum(legend, "Style", chart.Legend.LegendStyle);
				chart.Legend.CheckBoxes = Bool(legend, "CheckBoxes", chart.Legend.CheckBoxes);
			}
			XmlElement panel = root["Panel"];
			if (panel != null && panel.GetAttribute("Color").Length > 0)
				chart.Panel.Color = ColorTranslator.FromHtml(panel.GetAttribute("Color"));

			chart.Series.Clear();
			chart.Axes.Custom.Clear();
			List<Axis> custom = new List<Axis>();
			foreach (XmlElement e in root.GetElementsByTagName("Axis"))
			{
				Axis axis;
				switch (e.GetAttribute("Name"))
				{
					case "Left": axis = chart.Axes.Left; break;
					case "Top": axis = chart.Axes.Top; break;
					case "Right": axis = chart.Axes.Right; break;
					case "Bottom": axis = chart.Axes.Bottom; break;
					default:
						axis = new Axis(Bool(e, "Horizontal", false), Bool(e, "OtherSide", false), chart);
						chart.Axes.Custom.Add(axis);
						custom.Add(axis);
						break;
				}
				axis.Visible = Bool(e, "Visible", true);
				axis.Minimum = Double(e, "Minimum", 0);
				axis.Maximum = Double(e, "Maximum", 0);
				axis.AutomaticMinimum = Bool(e, "AutomaticMinimum", true);
				axis.AutomaticMaximum = Bool(e, "AutomaticMaximum", true);
				axis.Increment = Double(e, "Increment", 0);
				axis.Logarithmic = Bool(e, "Logarithmic", false);
				axis.Inverted = Bool(e, "Inverted", false);
				axis.StartPosition = Double(e, "StartPosition", 0);
				axis.EndPosition = Double(e, "EndPosition", 100);
				axis.RelativePosition = Double(e, "RelativePosition", 0);
				axis.Title.Text = e.GetAttribute("Title");
				axis.Labels.Visible = Bool(e, "LabelsVisible", true);
				axis.Labels.ValueFormat = e.GetAttribute("ValueFormat");
				axis.Grid.Visible = Bool(e, "GridVisible", true);
			}

			foreach (XmlElement e in root.GetElementsByTagName("Series"))
			{
				Type type = typeof(Series).Assembly.GetType(e.GetAttribute("Type"));
				if (type == null || !typeof(Series).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
					throw new ArgumentException("The template names an unknown kind of series: " + e.GetAttribute("Type"));
				Series series = (Series)Activator.CreateInstance(type);
				chart.Series.Add(series);
				series.Title = e.GetAttribute("Title");
				series.Color = ColorTranslator.FromHtml(e.GetAttribute("Color"));
				series.Visible = Bool(e, "Visible", true);
				series.ShowInLegend = Bool(e, "ShowInLegend", true);
				series.ColorEach = Bool(e, "ColorEach", false);
				series.ValueFormat = e.GetAttribute("ValueFormat");
				series.HorizAxis = Enum(e, "HorizAxis", HorizontalAxis.Bottom);
				series.VertAxis = Enum(e, "VertAxis", VerticalAxis.Left);
				int customIndex = (int)Double(e, "CustomVertAxis", -1);
				if (customIndex >= 0 && customIndex < custom.Count)
					series.CustomVertAxis = custom[customIndex];
				series.Marks.Visible = Bool(e, "MarksVisible", false);
				series.Marks.Style = Enum(e, "MarksStyle", series.Marks.Style);
				if (series is BaseLine)
				{
					BaseLine line = (BaseLine)series;
					line.LinePen.Visible = Bool(e, "LineVisible", true);
					line.LinePen.Width = (int)Double(e, "LineWidth", 1);
					line.LinePen.Style = Enum(e, "LineStyle", line.LinePen.Style);
				}
				if (series is CustomPoint)
				{
					CustomPoint point = (CustomPoint)series;
					point.Pointer.Visible = Bool(e, "PointerVisible", point.Pointer.Visible);
					point.Pointer.Style = Enum(e, "PointerStyle", point.Pointer.Style);
				}
				if (series is Custom)
					((Custom)series).Stairs = Bool(e, "Stairs", false);
				foreach (XmlElement p in e.GetElementsByTagName("Point"))
					series.Add(Double(p, "X", 0), Double(p, "Y", 0), p.GetAttribute("Label"));
			}
			chart.Invalidate();
		}
	}
}
