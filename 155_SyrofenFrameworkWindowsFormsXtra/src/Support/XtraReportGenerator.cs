/*
 * Builds and renders XtraReports output for one domain element. NewReportGenerator groups field
 * definitions by category into static shared state filled by SortCategories. For each category it
 * creates one category section, followed by table sections for collection fields that have a
 * model, and it can also append memo sections for non-empty long-text fields. GenerateSections
 * then renders the optional project and scenario summaries and every valid section into
 * XRSubreport controls, stacked by a running vertical offset. Table sections go into the master
 * report's detail band, and the rest are collected for the Subreport property. RegenerateSections
 * re-renders in place the sections that support it, without new layout.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

using DevExpress.XtraReports.UI;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    /// <summary>
    /// This class provides the report generation logic for XtraReports.  
    /// The rendering of the report is performed by derived classes 
    /// of XtraReportSection.
    /// </summary>
    /// <seealso cref="XtraReportSection"/>
    public class XtraReportGenerator : ReportGeneratorBase
    {
        #region Construction

        /// <summary>
        /// The scenario id decides whether a scenario summary is rendered, since GenerateSections
        /// requires ScenarioId &gt; 0, and the element id is passed to sections when they are
        /// generated.
        /// </summary>
        public XtraReportGenerator(string name, string label, int scenarioId, int elementId)
            :
            base(name, label, scenarioId, elementId)
        {
        }

        /// <summary>
        /// With both ids zero, GenerateSections never renders a scenario summary, whatever
        /// ScenarioSummarySection holds.
        /// </summary>
        public XtraReportGenerator(string name, string label)
            :
            this(name, label, 0, 0)
        {
        }
        /// <summary>
        /// Keeps long-text fields inline in their category section instead of moving them to memo
        /// sections at the end.
        /// </summary>
        public static IReportGenerator NewReportGenerator(string name, string label, int scenarioId, int id,
           			             IList fieldDefinitions, bool sortCategories)
	    {
            return NewReportGenerator(name, label, scenarioId, id, fieldDefinitions, sortCategories, false);
        }
        /// <summary>
        /// fieldDefinitions is indexed by the integers stored in CategoryList, so its order must
        /// not change between SortCategories and the loops below.
        /// </summary>
        public static IReportGenerator NewReportGenerator(string name, string label, int scenarioId, int id,
           			            IList fieldDefinitions, bool sortCategories,
                                bool putNotesFieldAtEnd)
        {
			IReportGenerator generator = new XtraReportGenerator(name, label, scenarioId, id);
			// Must run first: it resets and refills the static CategoryList and SortedCategories
			// that the loop reads, so every call replaces the state of any earlier call.
			SortCategories(fieldDefinitions, sortCategories);

            // Get a list of edit categories and add a report section for each category
            IList noteFields = new ArrayList(SortedCategories.Count);

            int intCategoryCount = SortedCategories.Count;
            for (int i = 0; i < intCategoryCount; i++)
            {
                string strCategory = (string) SortedCategories[i];
	            // The map holds indexes into fieldDefinitions, not fields; for example, "Cost"
	            // fields at positions 0 and 3 give the list [0, 3].
	            IList categoryItems = (IList) (CategoryList[strCategory]);
                // Collection fields of this category are held back, so that their own table
                // sections come right after the category section.
                IList collectionDefinitions = new ArrayList(categoryItems.Count);

        		IReportSection reportSection = new XtraReportSection(strCategory, strCategory, generator);
		  				
                int intCategoryItemsCount = categoryItems.Count;
                for (int j = 0; j < intCategoryItemsCount; j++)
                {
                    int intIndex = (int) categoryItems[j];

		            IFieldDefinition field = (IFieldDefinition) fieldDefinitions[intIndex];

                    // Field types not listed in this switch fall through silently and appear in no
                    // section.
                    switch (field.FieldDataType)
                    {
                   		case FieldDataType.Text:
                        case FieldDataType.Integer:
                        case FieldDataType.Real:
                        case FieldDataType.Enumerated:
                        case FieldDataType.Matrix:
                        case FieldDataType.Boolean:
                        case FieldDataType.DoublePair:
                        {
							reportSection.FieldDefinitions.Add(field);
							break;
		                }
		                case FieldDataType.LongText:
                        {
                            // With putNotesFieldAtEnd set, long text is deferred and becomes
                            // separate memo sections after all categories.
                            if (putNotesFieldAtEnd)
                            {
                                noteFields.Add(field);
                            }
                            else
                            {
                                reportSection.FieldDefinitions.Add(field);
                            }
							break;
                        }
                        case FieldDataType.Collection:
                        {
                            // Only collection fields of this base type get a table section of
                            // their own; other collection fields are rendered inline like plain
                            // fields.
                            if (field is CollectionDomainFieldDefinitionBase)
                            {
                                collectionDefinitions.Add(field);
                            }
                            else
                            {
                                reportSection.FieldDefinitions.Add(field);
                            }
                            break;
                        }
                    }
                }

                // The category section is added before its collection sections, which fixes their
                // order in ReportSections and therefore in the rendered report.
                generator.ReportSections.Add(reportSection);

                int intCollectionDefinitionsCount = collectionDefinitions.Count;
                for (int j = 0; j < intCollectionDefinitionsCount; j++)
                {
                    CollectionDomainFieldDefinitionBase fieldDefinition = (CollectionDomainFieldDefinitionBase) collectionDefinitions[j];

                    ITableReportSection collectionSection = null;
                    // The field's value for this element must be a table model; a null model
                    // produces no section, and any other type fails the cast and throws out of the
                    // factory.
                    ITableEditorModel model = (ITableEditorModel) fieldDefinition.GetValue(id);
                    if (model != null)
                    {
                        switch (fieldDefinition.CollectionType)
                        {
                            case CollectionType.Standard:
                            {
                                // Standard collections are forced to 9-point Arial; enumerated
                                // collections keep their own font settings.
                                collectionSection = new XtraReportCollectionSection(fieldDefinition.Name, fieldDefinition.Label, generator, (ITableEditorModel) fieldDefinition.GetValue(id));

                                collectionSection.UseCustomFont = true;

                                collectionSection.FontFamilyName = "Arial";
                                collectionSection.FontSize = 9;

                                break;
                            }
                            case CollectionType.Enumerated:
                            {
                                collectionSection = new XtraReportEnumeratedCollectionSection(fieldDefinition.Name, fieldDefinition.Label, generator, (ITableEditorModel) fieldDefinition.GetValue(id));
                                break;
                            }
                            default:
                            {
                                // Any other collection type aborts the whole factory, so no
                                // generator is returned.
                                throw new InvalidOperationException("FieldDefinition:  " + fieldDefinition.Name + " has a collection type other than 'Standard' or 'Enumerated'");
                            }
                        }
                    }

                    if (collectionSection != null)
                    {
                        // These settings apply to both kinds of collection section. UsePosition
                        // false makes GenerateSections pass ElementId rather than the section's
                        // list index.
                        collectionSection.AddPageBreak = false;
                        collectionSection.DisplayGroupHeader = true;
                        collectionSection.UseBorders = false;
                        collectionSection.UseColumnWidthInCharacters = true;
                        collectionSection.UseGroupHeader = true;
                        collectionSection.WrapTable = true;
                        collectionSection.UsePosition = false;

                        generator.ReportSections.Add(collectionSection);
                    }
                }
            }
        
            // Add report sections last in order to display them on a new page at the end of the report.
            for (int i = 0; i < noteFields.Count; i++)
            {
                IFieldDefinition field = (IFieldDefinition) noteFields[i];
                // The value is read for generator.ElementId, which equals the id passed in.
                string stringValue = ((IDomainFieldDefinition) field).GetValue(generator.ElementId).ToString();

                // Empty notes are dropped, so no blank memo page is produced.
                if (!string.IsNullOrEmpty(stringValue))
                {
                    // Appending the position in noteFields keeps section names distinct within one
                    // call, even if two fields share a name.
                    string sectionName = field.Name + "_" + i.ToString();
                    string displayName = string.Empty;

                    XtraReportMemoSection reportMemoSection = new XtraReportMemoSection(sectionName, displayName, generator);
                    reportMemoSection.FieldDefinitions.Add(field);

                    generator.ReportSections.Add(reportMemoSection);
                }
            }
			
            return generator;
        }

        #endregion 	

        #region Interface Implementation:  IReportGenerator 

        /// <summary>
        /// args[0] must be the master XtraReport, and args[1], if present, replaces the
        /// measure-string delegate; otherwise the delegate set earlier is kept. It returns false on
        /// cancellation, on any exception, or when there is nothing to render.
        /// </summary>
        public override bool GenerateSections(params object[] args)
        {
            m_masterReport = (XtraReport) args[0];
            if (args.Length > 1)
            {
           		m_measureStringDelegate = (MeasureStringDelegate) args[1];
            }
            bool isSuccessfulExecution = true;
            try
            {
                // y is the running vertical offset: each subreport is placed at y, and then y
                // grows by its height, so sections stack top to bottom.
                int y = 0;
                if (ProjectSummarySection != null)
                {
                    if (IsCancelled)
                    {
                        return false;
                    }

                    ProjectSummarySection.ReportProgressUpdated += ReportSection_ReportProgressUpdated;

                    // The project summary is always generated with id 0 and without the measure
                    // delegate.
                    ProjectSummarySection.GenerateSection(0, MasterReport);

                    XRSubreport projectSummarySubreport = new XRSubreport();
                    // Subreport names combine the section name with ElementId formatted in the
                    // invariant culture, for example "Summary_42".
                    projectSummarySubreport.Name = ProjectSummarySection.Name + "_" + ElementId.ToString(CultureInfo.InvariantCulture);
                    projectSummarySubreport.ReportSource = (XtraReport) ProjectSummarySection.Section;

                    projectSummarySubreport.Location = new System.Drawing.Point(0, y);
                    y += projectSummarySubreport.Height;

                    Subreports.Add(projectSummarySubreport);

                    if (IsCancelled)
                    {
                        return false;
                    }

                    // A report that holds only a project summary succeeds here; without this
                    // return, the empty-sections check below would turn it into false.
                    if (ReportSections.Count == 0 &&
                        ScenarioSummarySection == null)
                    {
                        return true;
                    }
                }
                // A scenario summary is rendered only for a positive ScenarioId.
                if (ScenarioId > 0 && ScenarioSummarySection != null)
                {
                    if (IsCancelled)
                    {
                        return false;
                    }

                    ScenarioSummarySection.ReportProgressUpdated += ReportSection_ReportProgressUpdated;

                    ScenarioSummarySection.GenerateSection(ScenarioId, MasterReport);

                    XRSubreport scenarioSummarySubreport = new XRSubreport();
                    scenarioSummarySubreport.Name = ScenarioSummarySection.Name + "_" + ElementId.ToString(CultureInfo.InvariantCulture);
                    scenarioSummarySubreport.ReportSource = (XtraReport) ScenarioSummarySection.Section;

                    scenarioSummarySubreport.Location = new System.Drawing.Point(0, y);
                    y += scenarioSummarySubreport.Height;
                    
                    Subreports.Add(scenarioSummarySubreport);

                    if (IsCancelled)
                    {
                        return false;
                    }

                    if (ReportSections.Count == 0)
                    {
                        return true;
                    }
                }
                // Reaching this point with no sections means that neither summary returned early,
                // so the run counts as failed.
                if (ReportSections.Count == 0)
                {
                    isSuccessfulExecution = false;
                }
                else
                {
                    // IsCancelled is checked before, inside and after each section, so a cancel
                    // stops the loop at the next check, and any subreports already added stay in
                    // place.
                    for (int i = 0; i < ReportSections.Count; i++)
                    {
                        if (IsCancelled)
                        {
                            isSuccessfulExecution = false;
                            break;
                        }

                        IReportSection section = ReportSections[i];
                        // Invalid sections are skipped, but they still take up an index, which
                        // matters for UsePosition sections.
                        if (section.IsValid)
						{
                            if (IsCancelled)
                            {
                                isSuccessfulExecution = false;
                                break;
                            }

                            section.ReportProgressUpdated += ReportSection_ReportProgressUpdated;

                            // A section that uses its position receives its list index as the id,
                            // and every other section receives ElementId; for example, the third
                            // section with UsePosition set gets 2.
                            section.GenerateSection((section.UsePosition ? i : ElementId), MasterReport, MeasureStringDelegate);

                            XRSubreport subreport = new XRSubreport();
                            subreport.Name = section.Name + "_" + ElementId.ToString(CultureInfo.InvariantCulture);
                            subreport.ReportSource = (XtraReport) section.Section;

                            if (section.Indented)
                            {
                                // The indent is set as Left before positioning, and the Location
                                // assignment below keeps that Left.
                                subreport.Left = section.Indent;
                            }

                            // Multi-column table sections advance y by their height twice. With
                            // height 100 and y at 200, the subreport is placed at 300 and y ends
                            // at 400, which leaves a gap above it.
                            if (section.ReportSectionType == ReportSectionType.Table &&
                                ((ITableReportSection) section).UseMultipleColumns )
                            {
                                y += subreport.Height;
                            }

                            subreport.Location = new System.Drawing.Point(subreport.Left, y);
                            y += subreport.Height;

							// Table sections are added directly to the master report's detail
							// band. Every other section goes into Subreports, which callers read
							// through the Subreport property.
							if (section is XtraReportTableSection)
                            {
                                ((DetailBand) MasterReport.Bands[BandKind.Detail]).Controls.Add(subreport);
                            }
                            else
                            {
                                Subreports.Add(subreport);
                                if (section.AddPageBreak)
                                {
                                    XRPageBreak pageBreak = new XRPageBreak();
                                    pageBreak.Name = "PgBreak_" + subreport.Name;
                                    // y has already moved past the subreport, so the page break
                                    // sits directly below it.
                                    pageBreak.Top = y;
                                    Subreports.Add(pageBreak);
                                }
                            }

                            if (IsCancelled)
                            {
                                isSuccessfulExecution = false;
                                break;
                            }
                        }
                        if (IsCancelled)
                        {
                            isSuccessfulExecution = false;
                            break;
                        }
						// Lets pending window messages be processed between sections, so the UI
						// keeps responding during a long run.
						System.Windows.Forms.Application.DoEvents();
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are not passed on: they are shown to the user and reported as a false
                // result.
                MessageBox.Show(e.ToString());
                isSuccessfulExecution = false;
            }
            return isSuccessfulExecution;

        }
        /// <summary>
        /// Uses the same argument rules as GenerateSections, but it creates no subreports, does no
        /// layout and never checks IsCancelled; sections whose SupportsRegeneration is false are
        /// left as they are.
        /// </summary>
        public override bool RegenerateSections(params object[] args)
        {
            m_masterReport = (XtraReport) args[0];
            if (args.Length > 1)
            {
           		m_measureStringDelegate = (MeasureStringDelegate) args[1];
            }
            bool isSuccessfulExecution = true;
            try
            {
                // The early true return here applies even when the project summary itself cannot
                // be regenerated.
                if (ProjectSummarySection != null)
                {
                    if (ProjectSummarySection.SupportsRegeneration)
                    {
                        ProjectSummarySection.RegenerateSection(0, MasterReport);
                    }
                    if (ReportSections.Count == 0 &&
                        ScenarioSummarySection == null)
                    {
                        return true;
                    }
                }
                // If the scenario summary cannot be regenerated, this whole block is skipped,
                // including its early return, so a report with no sections ends as false below.
                if (ScenarioId > 0 && ScenarioSummarySection != null && ScenarioSummarySection.SupportsRegeneration)
                {
                    ScenarioSummarySection.RegenerateSection(ScenarioId, MasterReport);
                    if (ReportSections.Count == 0)
                    {
                        return true;
                    }
                }
                if (ReportSections.Count == 0)
                {
                    isSuccessfulExecution = false;
                }
                else
                {
                    for (int i = 0; i < ReportSections.Count; i++)
                    {
                        IReportSection section = ReportSections[i];
                        if (section.SupportsRegeneration)
                        {
                            // Unlike generation, this always passes ElementId, even for sections
                            // that use their position.
                            section.RegenerateSection(ElementId, MasterReport, MeasureStringDelegate);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                isSuccessfulExecution = false;
            }
            return isSuccessfulExecution;

        }

        /// <summary>
        /// Returns the collected subreports and page breaks; table sections are not in this list,
        /// because they were placed in the detail band.
        /// </summary>
        public override object Subreport
        {
            get
            {
                return Subreports;
            }
        }

        #endregion

        #region Properties 

        protected XtraReport MasterReport
        {
            get
            {
                return m_masterReport;
            }
            set
            {
                m_masterReport = value;
            }
        }
        /// <summary>
        /// Created lazily and never cleared, so each call to GenerateSections on the same generator
        /// appends to the same list.
        /// </summary>
        protected IList Subreports
        {
            get
            {
                if (m_subreports == null)
                {
                    m_subreports = new ArrayList();
                }
                return m_subreports;
            }
        }
		/// <summary>
		/// Stays null unless it is set through this setter or through the second argument of
		/// GenerateSections or RegenerateSections.
		/// </summary>
		protected MeasureStringDelegate MeasureStringDelegate
		{
			set
			{
				m_measureStringDelegate = value;
			}
			get
			{
				return m_measureStringDelegate;
			}
		}


        #endregion 	

        #region Implementation 

        /// <summary>
        /// Rebuilds the static category map from scratch, then orders the category names, either
        /// alphabetically or in order of first appearance. The localized "Results" category is
        /// taken out of the map before ordering, then re-added and appended to the end of the
        /// ordered list.
        /// </summary>
        private static void SortCategories(IList fields, bool sortCategories)
        {
            m_categoryMap = null;
            m_listSortedCategories = null;

			IList resultsCategoryCollection = null;
            m_categoryMap = new Hashtable(fields.Count);
            for (int i = 0; i < fields.Count; i++)
            {
                AddCategory(((IFieldDefinition) fields[i]).Category, i, fields); 
            }

            // The key is the localized text, so it matches only fields whose category equals that
            // text in the current language.
            if (CategoryList.Contains(TextManager.Current["Results"]))
            {
                resultsCategoryCollection = (IList) CategoryList[TextManager.Current["Results"]];
                CategoryList.Remove(TextManager.Current["Results"]);
            }

            if (sortCategories)
            {
                // The map keys are sorted with the default string comparer, which uses the current
                // culture; for example, "Cost", "Area" and "Results" give Area, Cost, Results once
                // Results is appended.
                m_listSortedCategories = new ArrayList(CategoryList.Keys);
                ((ArrayList) SortedCategories).Sort();
            }
            else
            {
                // Categories keep the order of their first appearance among the fields; categories
                // B, A, B give [B, A].
                m_listSortedCategories = new ArrayList(fields.Count);
                foreach(IFieldDefinition fieldDefinition in fields)
                {
                    // A null or empty category is filed under "General", as AddCategory files it.
                    string category = string.IsNullOrEmpty(fieldDefinition.Category) ? TextManager.Current["hfwfda.General"] : fieldDefinition.Category;
                    if (!SortedCategories.Contains(category))
                    {
                        SortedCategories.Add(category);
                    }
                }
            }

            // Only runs when at least one field had the Results category.
            if (resultsCategoryCollection != null)
            {
                CategoryList.Add(TextManager.Current["Results"], resultsCategoryCollection);
                SortedCategories.Add(TextManager.Current["Results"]);
            }
        }
        /// <summary>
        /// Adds a field index to its category list, creating the list the first time. A null or
        /// empty category is filed under the localized "General" name.
        /// </summary>
        private static void AddCategory( string astringCategory, int aintIndex, IList fields)
		{
            if (string.IsNullOrEmpty(astringCategory))
            {
                astringCategory = TextManager.Current["hfwfda.General"];
            }

            IList list;
            if (!CategoryList.Contains(astringCategory))
            {
                IList member1 = new ArrayList(fields.Count);
                CategoryList[astringCategory] = member1;
            }

            list = (IList) CategoryList[astringCategory];
            list.Add(aintIndex);
        }
        /// <summary>
        /// Created lazily. Keys are category names, and values are lists of int indexes into the
        /// field list passed to SortCategories.
        /// </summary>
        private static IDictionary CategoryList
        {
            get
            {
                if (m_categoryMap == null)
                {
                    m_categoryMap = new Hashtable();
                }
                return m_categoryMap;
            }
        }
        /// <summary>
        /// Null until SortCategories has run, so the factory loop depends on that call coming
        /// first.
        /// </summary>
        private static IList SortedCategories
        {
            get
            {
                return m_listSortedCategories;
            }
        }
        /// <summary>
        /// Passes each section's progress on to this generator's own listeners. GenerateSections
        /// subscribes on every call, so repeated runs on the same sections add the handler again.
        /// </summary>
        protected void ReportSection_ReportProgressUpdated(ReportProgressEventArgs e)
        {
            OnReportProgressUpdated(e);
        }
        #endregion 	

        #region Fields 

        private XtraReport m_masterReport;
        private MeasureStringDelegate m_measureStringDelegate;
        private IList m_subreports;

       	/// <summary>
       	/// Static, so all generators and all callers share one category map and one ordered list,
       	/// and each NewReportGenerator call overwrites them.
       	/// </summary>
       	private static IDictionary m_categoryMap; 
	    private static IList m_listSortedCategories; 

        #endregion 	
    }
}
