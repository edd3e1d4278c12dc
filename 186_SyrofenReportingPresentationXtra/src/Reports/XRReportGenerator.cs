/*
 * Builds the master XtraReport from the generator's report sections. Each valid section generates
 * its own report, which is wrapped in an XRSubreport and placed below the previous one. Table
 * sections go straight into the master's detail band. Other sections, and any page breaks, are
 * added to the Subreports list instead. Both methods take the master report as the first argument
 * and an optional measure-string delegate as the second, and store them on the instance. They
 * return true on success, and any exception is shown in a message box and returned as false.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Support;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Reporting.Presentation.XtraReports.Reports
{
	/// <summary>
	/// Generates the report sections of a master XtraReport as subreports.
	/// </summary>
	public class XRReportGenerator : XtraReportGenerator
	{
      public XRReportGenerator(string name, string label, int scenarioId, int elementId) : base (name, label, scenarioId, elementId)
      {
      }

	  // Override the base implementation.
		public override bool GenerateSections(params object[] args)
		{
			// args[0] must be an XtraReport. An empty args array throws here, outside the try
			// block, so the message-box handler does not catch it.
			this.MasterReport = (XtraReport)args[0];

         // The delegate is optional; when it is omitted, the previously stored
         // MeasureStringDelegate is the one passed on to each section.
         if (args.Length > 1)
            this.MeasureStringDelegate = (MeasureStringDelegate)args[1];

			bool bRetVal = true;

			try
			{
				// Running vertical offset: each placed subreport advances it by its height, so the
				// subreports stack from top to bottom.
				int iTopMost = 0;

            // Clean up issues that arise from having empty 'report sections'...
            if (ReportSections.Count == 0)
            {
               // With no sections, the result depends only on the label: a labelled generator,
               // such as a title-only one, counts as success, and an unlabelled one as failure.
               bRetVal = false;

               if (!string.IsNullOrEmpty(Label))
                  bRetVal = true;

               return bRetVal;
            }

				for (int ii = 0; ii < ReportSections.Count; ii++)
				{
               if (IsCancelled)
               {
                  bRetVal = false;
                  break;
               }

					// Invalid sections get no subreport, but the loop still checks for
					// cancellation and pumps messages for them.
					if (ReportSections[ii].IsValid)
					{
                  if (IsCancelled)
                  {
                     bRetVal = false;
                     break;
                  }

                  // Subscribed before GenerateSection so that progress raised during generation
                  // reaches this generator's handler.
                  ReportSections[ii].ReportProgressUpdated += new ReportProgressUpdatedDelegate(this.ReportSection_ReportProgressUpdated);

						// Sections flagged UsePosition get their loop index as identifier; all
						// others get the generator's ElementId.
						ReportSections[ii].GenerateSection(ReportSections[ii].UsePosition ? ii : ElementId, this.MasterReport, (object)MeasureStringDelegate);

                  // Create the subreport control so we can add the section as the subreport source
						XRSubreport subReport = new XRSubreport();
						// Section name plus ElementId in invariant culture; for example, section
						// "Graph" with ElementId 0 gives "Graph_0".
						subReport.Name = string.Format("{0}_{1}", ReportSections[ii].Name as string, ElementId.ToString(CultureInfo.InvariantCulture));

						subReport.ReportSource = (XtraReport)ReportSections[ii].Section;
						subReport.Location = new System.Drawing.Point(0, iTopMost);
						iTopMost += subReport.Height;

                  // Add the report to the master report...
                  if (ReportSections[ii] is XtraReportTableSection)
                  {
                     MasterReport.Bands[BandKind.Detail].Controls.Add(subReport);
                  }
                  else
                  {
                     Subreports.Add(subReport);
                  }

						// Add a page break cr, if defined...
						if (ReportSections[ii].AddPageBreak)
						{
							// Named after its subreport, e.g. "PgBreak_Graph_0", and always put in
							// Subreports, even when the section itself went into the detail band.
							XRPageBreak pageBreak = new XRPageBreak();
                     pageBreak.Name = "PgBreak_" + subReport.Name;

							Subreports.Add(pageBreak);
						}

                  if (IsCancelled)
                  {
                     bRetVal = false;
                     break;
                  }
					}

               if (IsCancelled)
               {
                  bRetVal = false;
                  break;
               }
					// Lets the UI process pending messages, including a cancel request, between
					// sections so the IsCancelled checks can see it.
					Application.DoEvents();
				}
			}
			catch (Exception e)
			{
				// Generation stops at the first exception; subreports already added stay in place.
				MessageBox.Show(e.ToString());
				bRetVal = false;
			}

			return bRetVal;
		}

      // Override the base implementation.
      public override bool RegenerateSections(params object[] args)
      {
         this.MasterReport = (XtraReport)args[0];

         if (args.Length > 1)
            this.MeasureStringDelegate = (MeasureStringDelegate)args[1];

         bool retVal = true;

         try
         {
            // Unlike GenerateSections, an empty list is a failure whatever the label.
            if (ReportSections.Count == 0)
            {
               retVal = false;
               return retVal;
            }

            for (int ii = 0; ii < ReportSections.Count; ii++)
            {
                  // Only sections that support regeneration are redone, always with ElementId
                  // rather than the loop index. No subreports are created or moved, and
                  // cancellation is not checked.
                  if (ReportSections[ii].SupportsRegeneration)
                     ReportSections[ii].RegenerateSection(ElementId, this.MasterReport, (object)MeasureStringDelegate);
            }
         }
         catch (Exception e)
         {
            MessageBox.Show(e.ToString());
            retVal = false;
         }

         return retVal;
      }
	}
}
