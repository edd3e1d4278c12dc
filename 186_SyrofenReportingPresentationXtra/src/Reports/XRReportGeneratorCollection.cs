using System;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Reporting.Presentation.XtraReports.Reports;

namespace Syrofen.Reporting.Presentation.XtraReports.Reports
{
	/// <summary>
	/// Builds the report generators for a report definition.
	/// </summary>
	public class XRReportGeneratorCollection : ReportGeneratorCollection
	{
		private IReportDefinition ReportDefinition { get; set; }
		private IReportSectionFactory ReportSectionFactory { get; set; }
		
		// Constructor
		public XRReportGeneratorCollection(IReportDefinition reportDefinition, IReportSectionFactory reportSectionFactory)
		{
			ReportDefinition = reportDefinition;
			ReportSectionFactory = reportSectionFactory;
		}

		public int BuildReportGenerators()
		{
			// Build the generator based upon the definition...
			Clear();

         bool useFakeTitle = false;
         // When the definition contains any title, an empty title is placed first so the sections
         // before the first real title become their own labelled group. It is removed again at the
         // end, leaving the definition's section list as it was.
         if (ReportDefinition.ReportSections.Count((s) => s.SectionType == SectionType.SectionTitle) > 0)
         {
            ReportDefinition.ReportSections.Insert(0, new SectionTitleSection(string.Empty));
            useFakeTitle = true;
         }


         int totalTables = 0;

			// First build the outer report, which is just a series of subreport controls...
			IReportGenerator generator = null;

			// A Title closes the current generator and opens a new one labelled with that title;
			// the other sections are added to whichever generator is open.
			for (int ii = 0; ii < ReportDefinition.ReportSections.Count; ii++)
			{
				IReportDefinitionSection reportSection = ReportDefinition.ReportSections[ii];

            // If we don't have a generator yet, make sure we have one...
            if (null == generator)
               generator = new XRReportGenerator("XMLReportDefinition", string.Empty, 0, 0);


				switch (reportSection.SectionType)
				{
					case SectionType.SectionTitle:
						//Use title as generator label or generator as section title if this isn't the first page
						if (ii > 0)
						{
							if (null != generator)
								Add(generator);

							generator = new XRReportGenerator("XMLReportDefinition", reportSection.SectionTitle, 0, 0);
						}
						else
						{
							// Only reached for the inserted empty title at index 0, so the group
							// it closes receives an empty label.
							generator.Label = reportSection.SectionTitle;
							this.Add(generator);

							generator = new XRReportGenerator("XMLReportDefinition", string.Empty, 0, 0);
						}
						break;
					case SectionType.PageBreak:
                  // Add a page break to the last section of the generator...
                  if (generator.ReportSections.Count > 0)
							generator.ReportSections[generator.ReportSections.Count - 1].AddPageBreak = true;

                  break;
				}

            // Add in a report section for this definition...
				IReportSection xrReportSection = ReportSectionFactory.AddReportSectionFor(generator, reportSection);

            // Skip definitions for which no report section was created.
            if (null == xrReportSection)
               continue;


            // Need to perform validation check to determine if any report could be generated and if so, what data fields are being used...
				if (this.HasData(reportSection, xrReportSection))
				{
					generator.ReportSections.Add(xrReportSection);
					// Counts every section that has data, not only tables.
					totalTables++;
				}
			}

         // With no sections the loop never runs, so an empty generator is created to keep at least
         // one in the collection.
         if (ReportDefinition.ReportSections.Count == 0)
            generator = new XRReportGenerator("XMLReportDefinition", string.Empty, 0, 0);

         if (null != generator)
				Add(generator);

			Label = ReportDefinition.ReportTitle;

         // If we only have one report, label the report with the title...
			if (this.Count == 1)
				this[0].Label = ReportDefinition.ReportTitle;

         // We may have inserted a 'fake' title, so remove it if we were forced to make it...
         if (useFakeTitle)
            ReportDefinition.ReportSections.RemoveAt(0);

			return totalTables;
		}

      /// <summary>
      /// Same rule as the builder's copy, except that BlankLine also always counts as having data.
      /// </summary>
      private bool HasData(IReportDefinitionSection definition, IReportSection reportSection)
      {
         switch (definition.SectionType)
         {
            case SectionType.SectionTitle:
            case SectionType.PageBreak:
            case SectionType.BlankLine:

            case SectionType.ElementSummary:
            case SectionType.FlexTable:
            case SectionType.TabularTimeSeriesElementSummary:
            case SectionType.ConduitInventory: case SectionType.PressurePipeInventory: case SectionType.Collection:

            case SectionType.MapView:
            case SectionType.Graph:

            case SectionType.TRVProfile:
               return true;
         }

         return (reportSection.FieldDefinitions.Count > 0);
      }
	}
}
