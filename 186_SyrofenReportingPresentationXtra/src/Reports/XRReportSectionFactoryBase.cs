/*
 * Maps each report definition section to an XtraReport section attached to a given generator,
 * choosing by the definition's SectionType. The six tabular types get a data table wrapped in a
 * table editor model and become collection sections. Scenario summaries and the default case get
 * field definitions built from the definition's items. Graph, map view and TRV profile types go
 * through builder methods: subclasses must supply map views, and TRV profiles are null unless
 * overridden. Section titles and page breaks yield null, which XRReportGeneratorCollection skips.
 * The application model from the constructor is handed to graph sections.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Reporting.Presentation.XR.Manager;
using Syrofen.Reporting.Presentation.XtraReports.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace Syrofen.Reporting.Presentation.XtraReports.Reports
{
   /// <summary>
   /// Creates XtraReport sections for report definition sections.
   /// </summary>
   public abstract partial class XRReportSectionFactoryBase : IReportSectionFactory, IDisposable
   {
      #region Framework Members
      /// <summary>
      /// Set once by the constructor; passed to each graph section.
      /// </summary>
      protected IApplicationModel ApplicationModel { get; private set; }
      #endregion

      #region Constructors
      public XRReportSectionFactoryBase(Syrofen.Framework.Application.IApplicationModel applicationModel)
      {
         ApplicationModel = applicationModel;
      }
      #endregion

      #region Methods
      /// <summary>
      /// Forwards to the virtual Dispose(true) so subclasses can release their own resources by
      /// overriding it; this class's version does nothing.
      /// </summary>
      public void Dispose() 
      {
         Dispose(true);
      }

      /// <summary>
      ///  Builds a report section of the correct Report Type.
      /// </summary>
      /// <param name="generator"></param>
      /// <param name="sectionDefinition"></param>
      /// <returns></returns>
      public IReportSection AddReportSectionFor(IReportGenerator generator, IReportDefinitionSection sectionDefinition)
      {
         // Stays null for section titles, page breaks, and TRV profiles unless overridden; a null
         // result means no section is added for this definition.
         IReportSection reportSection = null;

         switch (sectionDefinition.SectionType)
         {
               // A blank line....
            case SectionType.BlankLine:
               {
                  // The definition must implement IBlankLineReportDefinitionSection; otherwise
                  // this is null and reading nBlankLines throws NullReferenceException.
                  IBlankLineReportDefinitionSection definition = sectionDefinition as IBlankLineReportDefinitionSection;
                  const string xmlName = "BlankLine";

                  // Fixed name "BlankLine" with an empty title; only the number of blank lines
                  // comes from the definition.
                  reportSection = new XtraReportBlankLineSection(xmlName, string.Empty, generator);
                  ((XtraReportBlankLineSection)reportSection).nBlankLines = definition.nBlankLines;
               }
               break;

               // Element N: Normal (non matrix) element section...
            case SectionType.ElementSummary:
            case SectionType.FlexTable:
            case SectionType.TabularTimeSeriesElementSummary:
            case SectionType.ConduitInventory: case SectionType.PressurePipeInventory: case SectionType.Collection:
               {
                  // All six tabular types must implement ITabularReportSection for the following
                  // calls to work.
                  ITabularReportSection definition = sectionDefinition as ITabularReportSection;
                  // The rows are wrapped in a TabularReportManager so the table editor model sees
                  // each column as a field.
                  DataTable li = Syrofen.Reporting.ReportingLibrary.GetDataTable(definition);

                  SectionType type = definition.SectionType;
                  // type.ToString() is the enum member name, e.g. "FlexTable", used as both the
                  // model name and the section name.
                  ITableEditorModel tableEditorModel = new XRTableEditorModel(type.ToString(), new TabularReportManager(li), definition);

                  type = definition.SectionType;
                  XtraReportCollectionSection collectionSection = new XtraReportCollectionSection(type.ToString(), definition.SectionTitle, generator, tableEditorModel);
                  // Sections start without a page break; XRReportGeneratorCollection sets
                  // AddPageBreak on the latest section when a PageBreak definition follows.
                  collectionSection.AddPageBreak = false;
                  collectionSection.DisplayGroupHeader = true;
                  collectionSection.UseGroupHeader = true;
                  collectionSection.UseBorders = true;
                  collectionSection.WrapTable = true;
                  collectionSection.UseColumnWidthInCharacters = true;
                  // Only FlexTable gets conservative column widths and flex-table mode; the other
                  // five tabular types get false for both.
                  collectionSection.UseConservativeColumnWidths = (sectionDefinition.SectionType == SectionType.FlexTable);
                  collectionSection.IsFlexTable = (sectionDefinition.SectionType == SectionType.FlexTable);
                  reportSection = collectionSection;
               }
               break;

               // Element Summary: multiple summaries....
            case SectionType.ScenarioSummary:
            case SectionType.ScenarioRunSummary:
               {
                  // Both scenario types share one section name. The definition must be an
                  // IReportDetailsSection (the cast throws otherwise), and FieldDefinitions must
                  // be an ArrayList to receive the fields.
                  reportSection = new XtraReportScenarioSection("ScenarioSummarySection", sectionDefinition.SectionTitle, generator);
                  ((ArrayList)reportSection.FieldDefinitions).AddRange(this.GetFieldDefinitionsFor((IReportDetailsSection)sectionDefinition));
               }
               break;


            case SectionType.Graph:
               reportSection = NewGraphSection(generator, sectionDefinition);
               break;

            case SectionType.MapView:
               reportSection = NewMapViewSection(generator, sectionDefinition);
               break;

            case SectionType.TRVProfile:
               reportSection = NewTRVProfileSection(generator, sectionDefinition);
               break;

            // These yield no section; the generator collection handles titles and page breaks
            // itself by splitting generators and flagging page breaks.
            case SectionType.SectionTitle:
            case SectionType.PageBreak:
               // Don't actually add XtraReportSections for these section types.
               break;

            // Any other type becomes a plain XtraReportSection named after the enum member, with
            // fields from its items; it too requires IReportDetailsSection.
            default:
               {
                  SectionType type = sectionDefinition.SectionType;
                  reportSection = new XtraReportSection(type.ToString(), sectionDefinition.SectionTitle, generator);
                  ((ArrayList)reportSection.FieldDefinitions).AddRange(this.GetFieldDefinitionsFor((IReportDetailsSection)sectionDefinition));
               }
               break;
         }

         return reportSection;
      }

      /// <summary>
      ///  Generate a field definition collection from an IReportDetailSection
      /// </summary>
      /// <param name="section"></param>
      /// <returns></returns>
      public IList GetFieldDefinitionsFor(IReportDetailsSection section)
      {
         // One field definition per section item, kept in item order; the capacity is preset to
         // the item count.
         IList xrFieldDefinitions = new ArrayList(section.SectionItems.Count);
         for (int ii = 0; ii < section.SectionItems.Count; ii++)
         {
            IReportField reportField = section.SectionItems[ii];

            // The attribute name is "field_" plus the display label, and the label is also the
            // caption; for example, label "Flow" gives "field_Flow". Items with the same label
            // therefore get the same name.
            XRAttributeModel xrAttributeModel = new XRAttributeModel(new XRAttributeDefinition("field_" + reportField.DisplayLabel, reportField.DisplayLabel), reportField);
            // The field definition takes its name from the attribute model, read through IField.
            IFieldDefinition xrFieldDefinition = new XRFieldDefinition(xrAttributeModel, ((IField)xrAttributeModel).Name);

            xrFieldDefinitions.Add(xrFieldDefinition);
         }

         return xrFieldDefinitions;
      }
      #endregion

      /// <summary>
      /// Subclasses must supply map view sections.
      /// </summary>
      protected abstract IReportSection NewMapViewSection(IReportGenerator generator, IReportDefinitionSection sectionDefinition);

      /// <summary>
      /// No-op hook for subclasses; called by Dispose() with true.
      /// </summary>
      protected virtual void Dispose(bool disposing) {}

      #region Section Builders
      protected IReportSection NewGraphSection(IReportGenerator generator, IReportDefinitionSection sectionDefinition)
      {
         // Direct cast: a definition that is not graphable throws InvalidCastException.
         IGraphableReportDefinitionSection graphDefinition = (IGraphableReportDefinitionSection)sectionDefinition;

         // Scatter is the default unless the graph model is a DomainGraphModel, whose graph
         // element then supplies the chart type.
         ChartType chartType = ChartType.Scatter;
         if (graphDefinition.GraphModel is DomainGraphModel)
            chartType = (graphDefinition.GraphModel as DomainGraphModel).GraphElement.ChartType;

         XtraReportGraphSection graphSection = new XtraReportGraphSection("Graph", graphDefinition.SectionTitle, ApplicationModel, generator,
            chartType, graphDefinition.GraphModel, true);

         graphSection.UseGraphModelSettings = true;
         graphSection.Scale = true;
         graphSection.CustomSize = true;
         graphSection.OverrideResize = true;
         graphSection.UseWidthOfPageFactor = true;
         graphSection.UseAspectRatio = true;

         // The as-cast leaves GraphSettings null when the settings are not a MemoryStream.
         graphSection.GraphSettings = graphDefinition.GraphSettings as System.IO.MemoryStream;

         // Only Left, Right and Center are mapped; any other value leaves the section's alignment
         // unchanged.
         switch (graphDefinition.Alignment)
         {
            case ReportingAlignment.Left:
               graphSection.Alignment = Syrofen.Framework.Windows.Forms.Reporting.Support.ReportTextAlignment.Left;
               break;

            case ReportingAlignment.Right:
               graphSection.Alignment = Syrofen.Framework.Windows.Forms.Reporting.Support.ReportTextAlignment.Right;
               break;

            case ReportingAlignment.Center:
               graphSection.Alignment = Syrofen.Framework.Windows.Forms.Reporting.Support.ReportTextAlignment.Center;
               break;
         }

         // Sizing values are copied unchanged from the definition.
         graphSection.WidthOfPageFactor = graphDefinition.WidthOfPageFactor;
         graphSection.AspectRatioWidth = graphDefinition.AspectRatioWidth;
         graphSection.AspectRatioHeight = graphDefinition.AspectRatioHeight;

         return graphSection;
      }

      /// <summary>
      /// No TRV profile section by default; the null result makes the generator collection skip
      /// this definition unless a subclass overrides it.
      /// </summary>
      protected virtual IReportSection NewTRVProfileSection(IReportGenerator generator, IReportDefinitionSection sectionDefinition)
      {
         return null;
      }
      #endregion

      private Framework.Manager.NumericPresentationManager GetNumericPresentationManager()
      {
         return GetDomainProject().NumericPresentationManager;
      }

      private IModelingElementManager GetDomainElementManager(int elementTypeID)
      {
         return GetDomainProject().DomainDataSet.DomainElementManager(elementTypeID);
      }
   }
}
