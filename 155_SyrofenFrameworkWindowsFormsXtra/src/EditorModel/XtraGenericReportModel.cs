/*
 * Combines the output of several report generators into one XtraReport. Each constructor stores
 * the generator collection and names the report from the collection's label when there are several
 * generators, or from the single generator's label when there is one. GenerateReport and
 * RegenerateReport clear the detail band and ask each generator to build or rebuild its sections
 * against the report and the string measurer. Each successful generator is then passed to
 * AddSubreport, which stacks the results from top to bottom. Generator progress is relayed through
 * ReportGenerator_ReportProgressUpdated, and cancellation and disposal reach every generator
 * before the base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

 
namespace Syrofen.Framework.Windows.Forms.XtraReports.EditorModel
{
	public class XtraGenericReportModel : XtraReportModelBase
	{
		/// <summary>
		/// Generators are disposed by this model's Dispose, one by one, before the base class.
		/// </summary>
		private ReportGeneratorCollection m_generators;
		private bool m_boolWasRegenerated;

		public XtraGenericReportModel(IProject project, ReportGeneratorCollection generators)
			: base(project)
		{
			m_generators = generators;
			// With no generators, ReportName keeps its base value.
			if (ReportGenerators.Count > 1)
				ReportName = ReportGenerators.Label;
			else if (ReportGenerators.Count == 1)
				ReportName = ReportGenerators[0].Label;
		}

		public XtraGenericReportModel(ReportGeneratorCollection generators)
		{
			m_generators = generators;
			if (ReportGenerators.Count > 1)
				ReportName = ReportGenerators.Label;
			else if (ReportGenerators.Count == 1)
				ReportName = ReportGenerators[0].Label;
		}

		public XtraGenericReportModel(IProject project, ReportGeneratorCollection generators, ReportSectionDefinitionBase headerSectionDefinition, ReportSectionDefinitionBase footerSectionDefinition)
			: base(project, headerSectionDefinition, footerSectionDefinition)
		{
			m_generators = generators;
			if (ReportGenerators.Count > 1)
				ReportName = ReportGenerators.Label;
			else if (ReportGenerators.Count == 1)
				ReportName = ReportGenerators[0].Label;
		}

		/// <summary>
		/// Each generator is cancelled first, then page building stops, and then the base cancel
		/// runs.
		/// </summary>
		public override void CancelProcess(object sender, EventArgs e)
		{
			for (int i = 0; i < ReportGenerators.Count; i++)
				ReportGenerators[i].Cancel();

			XtraReport.StopPageBuilding();

			base.CancelProcess(sender, e);
		}

		/// <summary>
		/// Returns false if any step throws. The static events set up at the start are disposed
		/// whether or not the method succeeds.
		/// </summary>
		public override bool RegenerateReport()
		{
			try
			{
				int top = 0;

				InitializeStaticEvents();
				StartProgress(TextManager.Current["generatingReport"]);
				try
				{
					((DetailBand)XtraReport.Bands[BandKind.Detail]).Controls.Clear();
					for (int i = 0; i < ReportGenerators.Count; i++)
					{
						// Regenerate the sections only
						bool boolSuccess = ReportGenerators[i].RegenerateSections(new object[] { XtraReport, MeasureStringDelegate });

						// Recreate the subreports
						if (boolSuccess)
							AddSubreport(ref top, i);

						UpdateProgress(MathLibrary.ComputePercentage(i, ReportGenerators.Count));
					}

					UpdateProgress(100);
				}
				finally
				{
					StopProgress();
				}

				// Document creation may run in the background. When printing, the loop below keeps
				// pumping the Windows Forms message queue until creation finishes, so the method
				// returns only after the pages exist.
				XtraReport.CreateDocument(RegenerateInBackground);

				if (IsPrinting)
				{
					try
					{
						StartAnimation(TextManager.Current["buildingPagesWait"]);
						while (XtraReport.PrintingSystem.Document.IsCreating)
						{
							//Loop while document is creating
							System.Windows.Forms.Application.RaiseIdle(new EventArgs());
							System.Windows.Forms.Application.DoEvents();
						}
					}
					finally
					{
						StopAnimation();
					}
				}

				// The printed document takes the report's sanitized name.
				XtraReport.PrintingSystem.Document.Name = XtraReport.Name;
			}
			catch
			{
				return false;
			}
			finally
			{
				DisposeStaticEvents();
			}

			return true;
		}


		public override void Dispose()
		{
			for (int i = 0; i < ReportGenerators.Count; i++)
				ReportGenerators[i].Dispose();

			base.Dispose();
		}

		public ReportGeneratorCollection ReportGenerators
		{
			get	{ return m_generators; }
		}

		/// <summary>
		/// Returns the total section count over all generators, including generators whose
		/// GenerateSections returned false.
		/// </summary>
		protected override int GenerateReport()
		{
			int top = 0;

			//Generate the subreports
			((DetailBand)XtraReport.Bands[BandKind.Detail]).Controls.Clear();

			ResetProgress();
			int elementTotalSectionCounter = 0;
			for (int i = 0; i < ReportGenerators.Count; i++)
			{
				// Make sure hook up this first
				ReportGenerators[i].ReportProgressUpdated -= ReportGenerator_ReportProgressUpdated;
				// Removing the handler before adding it means a generator used again in a later
				// run raises the handler only once.
				ReportGenerators[i].ReportProgressUpdated += ReportGenerator_ReportProgressUpdated;

				bool boolSuccess = ReportGenerators[i].GenerateSections(new object[] { XtraReport, MeasureStringDelegate });

				if (boolSuccess)
					top = AddSubreport(ref top, i);

				UpdateProgress(MathLibrary.ComputePercentage(i, ReportGenerators.Count));
				elementTotalSectionCounter += ReportGenerators[i].ReportSections.Count;
			}
			UpdateProgress(100);

			return elementTotalSectionCounter;
		}

		private bool WasRegenerated
		{
			get { return m_boolWasRegenerated; }
			set { m_boolWasRegenerated = value; }
		}

		protected override void BuildPageHeaderControls()
		{
			base.BuildPageHeaderControls();
		}

		/// <summary>
		/// Names the report from the collection label rather than from ReportName. Characters from
		/// the invalid path or file-name lists found after the first position become '_', and
		/// colons become spaces.
		/// </summary>
		protected override XtraReport NewXtraReport()
		{
			XtraReport report = new XtraGenericReport();
			string reportName = ReportGenerators.Label;

			List<char> list = new List<char>();
			list.AddRange (Path.GetInvalidPathChars());
			list.AddRange (Path.GetInvalidFileNameChars());

			for(int i = 0;i<list.Count;i++)
			{
				if(reportName.IndexOf(list[i]) >0)
                    reportName = reportName.Replace(list[i], '_');
			}

		    reportName = reportName.Replace(":", " ");

		    report.Name = reportName;
		
			return report;
		}

		/// <summary>
		/// With one generator, the document map is shown with that generator's bookmark setting;
		/// with several, the base class decides.
		/// </summary>
		protected override void SetDocumentMapVisibility()
		{
			//if there is only one generator use the bookmarks shown by the generator
			if (ReportGenerators.Count == 1)
			{
				XtraReport.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.DocumentMap, CommandVisibility.All);
				XtraReport.PrintingSystem.PreviewFormEx.PrintControl.ExecCommand(PrintingSystemCommand.DocumentMap, new object[]{ReportGenerators[0].DisplayBookmarks});
			}
			else
				base.SetDocumentMapVisibility();
		}

		/// <summary>
		/// Places one generator's output at vertical offset top and returns the new bottom edge.
		/// With several generators the output is wrapped in a subreport at top, so a first
		/// subreport 200 high puts the next one at 200. With a single generator its controls go
		/// straight into the detail band, starting again from 0.
		/// </summary>
		protected virtual int AddSubreport(ref int top, int i)
		{
			if (ReportGenerators.Count > 1)
			{
				XRSubreport subreport = new XRSubreport();
				subreport.Name = "ElementSubreport_" + ReportGenerators[i].Name + "_" + ReportGenerators[i].ElementId.ToString(CultureInfo.InvariantCulture);
				subreport.ReportSource = CreateElementReport(ReportGenerators[i]);
				subreport.Tag = ReportGenerators[i].ElementId;
				subreport.Location = new Point(0, top);
				top = top + subreport.Height;
				((DetailBand)XtraReport.Bands[BandKind.Detail]).Controls.Add(subreport);
				subreport.BringToFront();
			}
			else
			{
				IList controls = (IList)ReportGenerators[i].Subreport;
				top = 0;
				for (int index = 0; index < controls.Count; index++)
				{
					XRControl control = (XRControl)controls[index];
					control.Location = new Point(0, top);
					top = top + control.Height;
					((DetailBand)XtraReport.Bands[BandKind.Detail]).Controls.Add(control);
				}
			}

			return top;
		}

		/// <summary>
		/// Builds a report for one generator whose header cell shows the generator's label in the
		/// project's header font. An empty label removes the group header band instead, and the
		/// generator's controls are then stacked in the detail band from 0 downward.
		/// </summary>
		protected virtual XtraReport CreateElementReport(IReportGenerator generator)
		{
			XtraMultiElementGenericReport subreport = new XtraMultiElementGenericReport(UsePageBreak);
			if (generator.Label != string.Empty)
			{
				subreport.xrTableCellElementHeader.Text = generator.Label;
				subreport.xrTableCellElementHeader.Font = new Font(Project.ProjectReportOptions.HeaderFontFamilyName, Project.ProjectReportOptions.HeaderFontSize, (FontStyle)Project.ProjectReportOptions.HeaderFontStyle);
			}
			else
			{
				subreport.Bands.Remove(subreport.Bands[BandKind.GroupHeader]);
			}
			DetailBand detailBand = (DetailBand)subreport.Bands[BandKind.Detail];

			IList controls = (IList)generator.Subreport;
			int localTop = 0;

			for (int index = 0; index < controls.Count; index++)
			{
				XRControl control = (XRControl)controls[index];
				control.Location = new Point(0, localTop);
				localTop += control.Height;
				detailBand.Controls.Add(control);
			}

			return subreport;
		}

		/// <summary>
		/// After cancellation, progress is forced to 100 and the event is otherwise ignored. The
		/// description is replaced only when the percentage is not int.MinValue and the text has
		/// changed.
		/// </summary>
		protected void ReportGenerator_ReportProgressUpdated(ReportProgressEventArgs e)
		{
			if (IsCanceled)
			{
				UpdateProgress(100);
				return;
			}

			if(e.PercentComplete != int.MinValue && ProgressDescription != e.ProgressDescription)
				ProgressDescription = e.ProgressDescription;

			UpdateProgress(e.PercentComplete);
		}
	}
}
