/*
 * Builds and holds the fixed set of report sections and named subsections that decides which parts
 * of a report are output, and exposes it through the modeling-element manager interface. The
 * constructor calls PopulateReportFilter, which registers each section through AddSection into
 * three parallel stores: a map keyed by section type, an ordered section list and an id list.
 * PopulateReportFilter also turns every section and subsection on. A factory-defined filter then
 * switches parts off with ApplySummaryFilter or ApplyDefaultFilter. Element, Exists and
 * IsSectionOn look sections up in the map, while BaseElements, Count and ApplyAllItems follow the
 * id list.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Common
{
    #region ReportFilterSectionManager

    public class ReportFilterSectionManager : IReportFilterSectionManager
    {
        /// <summary>
        /// Numeric identity; the constructor and ApplyDefault also cast it to
        /// FactoryReportFilterType to choose which factory filter to apply.
        /// </summary>
        private int m_intID = 0;
        private string m_stringLabel = string.Empty;
        private string m_stringNotes = null;
        private IReportFilterElementManager m_reportFilterManager = null;
        private bool m_boolIsFactoryDefined = false;
        private IDomainDataSet m_domainDataSet = null;

        /// <summary>
        /// The three lazily created stores below are filled only by AddSection and always together.
        /// The map serves lookups by section type, m_elements keeps the sections in insertion
        /// order, and m_elementIds keeps their ids in that same order.
        /// </summary>
        private IDictionary<SectionNumberType, IReportFilterSection> m_sectionMap = null;
        private ModelingElementCollection m_elements = null;
        private HmIDCollection m_elementIds = null;
        /// <summary>
        /// Report-wide output options. Both factory filters set them; a non-factory manager keeps
        /// all three false unless a caller sets them.
        /// </summary>
        private bool m_boolIncludeIndex = false;
        private bool m_boolIncludeTableOfContents = false;
        private bool m_boolSupressPageBreaks = false;

        #region IReportFilterSectionManager

        /// <summary>
        /// isFactoryDefined decides whether id is also read as a FactoryReportFilterType. No
        /// ApplyAllItems reset is needed here, because population has just checked everything.
        /// </summary>
        public ReportFilterSectionManager(int id, IModelingElementManager reportFilterManager, IDomainDataSet domainDataSet, bool isFactoryDefined)
        {
            m_intID = id;
            // The manager argument is cast, so one that does not implement
            // IReportFilterElementManager makes construction fail with InvalidCastException.
            m_reportFilterManager = (IReportFilterElementManager)reportFilterManager;
            m_domainDataSet = domainDataSet;
            m_boolIsFactoryDefined = isFactoryDefined;

            // Population must come before the factory filter, since the filters only uncheck
            // entries that PopulateReportFilter has created and checked. An id matching neither
            // Summary nor Default leaves everything on.
            PopulateReportFilter();

            if (isFactoryDefined)
            {
                FactoryReportFilterType filterType = (FactoryReportFilterType)(id);

                switch (filterType)
                {
                    case FactoryReportFilterType.Summary:
                        ApplySummaryFilter();
                       break;

                    case FactoryReportFilterType.Default:
                       ApplyDefaultFilter();
                       break;
                }
            }
        }


        /// <summary>
        /// Changes only the stored id; the sections keep their own ids. A later ApplyDefault uses
        /// the new id to choose the factory filter.
        /// </summary>
        public void SetId(int id)
        {
            m_intID = id;
        }

        /// <summary>
        /// Builds a fresh collection by resolving each id, in registration order, through Element.
        /// After construction it lists the 17 sections in the order PopulateReportFilter added
        /// them, and adding to it leaves the manager unchanged.
        /// </summary>
        public ModelingElementCollection BaseElements()
        {
            ModelingElementCollection collection = new ModelingElementCollection();

            for (int i = 0; i < this.ElementIds.Count; i++)
            {
                collection.Add(this.Element(ElementIds[i]));
            }

            return collection;
        }


        /// <summary>
        /// parentID is ignored. Every call returns the manager's own top-level section list rather
        /// than a new collection, whatever id is asked for.
        /// </summary>
        public ModelingElementCollection ChildrenOfElement(int parentID)
        {
            return ReportSections;   
        }

        /// <summary>
        /// Uses the map indexer directly, so a section type that was never registered throws
        /// KeyNotFoundException. It reports only the section's own flag.
        /// </summary>
        public bool IsSectionOn(SectionNumberType section)
        {
            return ReportFilterSectionMap[section].Checked;
        }

        /// <summary>
        /// A subsection name the section does not report as present counts as on, so an unknown
        /// name returns true. The section's own flag is not consulted, so unchecking a section
        /// leaves its subsections reporting on; this is why ApplySummaryFilter unchecks FRMVOLEQU
        /// as well as the PondVolumes section. An unregistered section still throws.
        /// </summary>
        public bool IsSubsectionOn(SectionNumberType section, string subsection)
        {
            if (ReportFilterSectionMap[section].HasSubsection(subsection))
                return ReportFilterSectionMap[section].Subsection(subsection).Checked;
            
            return true;
        }    

        public int Copy(int id)
        {
            return -1;
        }
        
        /// <summary>
        /// Ids are section type values cast back to SectionNumberType, because each section is
        /// created with id (int)section. An id that is not a registered section throws
        /// KeyNotFoundException, so check with Exists first.
        /// </summary>
        public IModelingElement Element(int id)
        {
            return ReportFilterSectionMap[(SectionNumberType)id];
        }
        
        public HmIDCollection ElementIDs()
        {
            return ElementIds;
        }
        
        public ModelingElementCollection Elements()
        {
            return BaseElements();
        }

        public bool Exists(int id)
        {
            return ReportFilterSectionMap.ContainsKey((SectionNumberType)id);
        }

        public IField ModelingElementField(string fieldName)
        {
            return null;
        }

        /// <summary>
        /// The section set is fixed by PopulateReportFilter, so Restore, Add and Delete always
        /// throw NotSupportedException.
        /// </summary>
        public void Restore(int id)
        {
            throw new NotSupportedException("Restore is not supported for this manager.");
        }

        public int Add()
        {
            throw new NotSupportedException("Cannot add directly to this manager.");
        }

        public void Delete(int id)
        {
            throw new NotSupportedException("Delete is not supported for this manager.");
        }

        public FieldCollection SupportedFields()
        {
            return new FieldCollection();
        }

        /// <summary>
        /// Resets to the factory state. ApplyAllItems first turns everything back on so that
        /// earlier changes do not survive, then the matching filter turns its entries off again.
        /// The choice depends on Id alone, not IsFactoryDefined, and an Id matching neither factory
        /// type changes nothing.
        /// </summary>
        public void ApplyDefault()
        {
            FactoryReportFilterType isFactoryDefinedType = (FactoryReportFilterType)(Id);

            switch (isFactoryDefinedType)
            {
                case FactoryReportFilterType.Summary:
                    ApplyAllItems();
                    ApplySummaryFilter();
                    break;

                case FactoryReportFilterType.Default:
                    ApplyAllItems();
                    ApplyDefaultFilter();
                    break;
            }
        }

        public int Id
        {
            get { return m_intID; }
        }

        public string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value; }
        }

        public string Notes
        {
            get { return m_stringNotes; }
            set { m_stringNotes = value; }
        }

        public IModelingElementManager Manager
        {
            get { return m_reportFilterManager; }
        }

        public ModelingElementType ModelingElementType
        {
            get { return ModelingElementType.ReportFilter; }
        }

        public bool IsFactoryDefined
        {
            get { return m_boolIsFactoryDefined; }
            set { m_boolIsFactoryDefined = value; }
        }

        public IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        /// <summary>
        /// Counts top-level sections only, which is 17 after construction; subsections are not
        /// included.
        /// </summary>
        public int Count
        {
            get { return ElementIds.Count; }
        }

        public string Name
        {
            get { return "ReportFilterSectionManager"; }
        }

        public bool IncludeIndex
        {
            get { return m_boolIncludeIndex; }
            set { m_boolIncludeIndex = value; }
        }

        public bool IncludeTableOfContents
        {
            get { return m_boolIncludeTableOfContents; }
            set { m_boolIncludeTableOfContents = value; }
        }

        public bool SupressPageBreaks
        {
            get { return m_boolSupressPageBreaks; }
            set { m_boolSupressPageBreaks = value; }
        }

        /// <summary>
        /// Leaves every section on and unchecks five subsections across three sections. Each name
        /// must match one registered for that section in PopulateReportFilter, because Subsection
        /// looks entries up by name.
        /// </summary>
        private void ApplyDefaultFilter()
        {
            ReportFilterSectionMap[SectionNumberType.RunoffHydrographs].Subsection("FRMHYDSBHCALC").Checked = false;
            ReportFilterSectionMap[SectionNumberType.RunoffHydrographs].Subsection("FRMHYDSCSCALC").Checked = false;
            ReportFilterSectionMap[SectionNumberType.RunoffHydrographs].Subsection("FRMHYDSCSCORD").Checked = false;

            ReportFilterSectionMap[SectionNumberType.PondRouting].Subsection("FRMLINKOTLNET").Checked = false;
            ReportFilterSectionMap[SectionNumberType.ReachRouting].Subsection("FRMREACHCALC").Checked = false;

            IncludeTableOfContents = true;
            IncludeIndex = true;            
            SupressPageBreaks = false;
        }

        /// <summary>
        /// Turns off five whole sections and 20 named subsections, then sets the same three output
        /// options as the default filter. Each assignment sets an independent flag, so the order of
        /// these lines does not change the result. Every subsection name used here is registered in
        /// PopulateReportFilter.
        /// </summary>
        private void ApplySummaryFilter()
        {
            ReportFilterSectionMap[SectionNumberType.HydrographAddition].Checked = false;
            ReportFilterSectionMap[SectionNumberType.ChannelAnalyses].Subsection("FRMCHNEQU").Checked = false;

            ReportFilterSectionMap[SectionNumberType.RunoffHydrographs].Subsection("FRMHYDSCSHYG").Checked = false;
            ReportFilterSectionMap[SectionNumberType.RunoffHydrographs].Subsection("FRMHYDSBHHYG").Checked = false;

            ReportFilterSectionMap[SectionNumberType.ReachRouting].Subsection("FRMHYGREACH").Checked = false;
            ReportFilterSectionMap[SectionNumberType.ReachRouting].Subsection("FRMREACHCALC").Checked = false;

            ReportFilterSectionMap[SectionNumberType.PondRouting].Subsection("FRMNODEPONDHYG").Checked = false;
            ReportFilterSectionMap[SectionNumberType.PondRouting].Subsection("FRMHYGINFILT").Checked = false;
            ReportFilterSectionMap[SectionNumberType.PondRouting].Subsection("FRMHYGPOND").Checked = false;
            ReportFilterSectionMap[SectionNumberType.PondRouting].Subsection("FRMHYGDIVERT").Checked = false;
            ReportFilterSectionMap[SectionNumberType.PondRouting].Subsection("FRMLINKOTLNET").Checked = false;

            ReportFilterSectionMap[SectionNumberType.OutletStructures].Subsection("FRMOTRATEONE").Checked = false;
            ReportFilterSectionMap[SectionNumberType.OutletStructures].Subsection("FRMOTRATEALL").Checked = false;

            ReportFilterSectionMap[SectionNumberType.RunoffHydrographs].Subsection("FRMHYDSBHCALC").Checked = false;
            ReportFilterSectionMap[SectionNumberType.RunoffHydrographs].Subsection("FRMHYDSBHEQU").Checked = false;
            ReportFilterSectionMap[SectionNumberType.RunoffHydrographs].Subsection("FRMHYDSCSCALC").Checked = false;
            ReportFilterSectionMap[SectionNumberType.RunoffHydrographs].Subsection("FRMHYDSCSCORD").Checked = false;
            ReportFilterSectionMap[SectionNumberType.RunoffHydrographs].Subsection("FRMHYDSCSEQU").Checked = false;

            ReportFilterSectionMap[SectionNumberType.CNCalculations].Checked = false;
            ReportFilterSectionMap[SectionNumberType.TcCalculations].Checked = false;
            ReportFilterSectionMap[SectionNumberType.Hydrographs].Checked = false;
            ReportFilterSectionMap[SectionNumberType.PondVolumes].Checked = false;

            ReportFilterSectionMap[SectionNumberType.PondVolumes].Subsection("FRMVOLEQU").Checked = false;

            ReportFilterSectionMap[SectionNumberType.RationalMethodCalculations].Subsection("FRMRATNETQQP").Checked = false;
            ReportFilterSectionMap[SectionNumberType.RationalMethodCalculations].Subsection("FRMRATNETMOD").Checked = false;

            IncludeTableOfContents = true;
            IncludeIndex = true;
            SupressPageBreaks = false;
        }

        /// <summary>
        /// Registration order here is the order seen by BaseElements, ChildrenOfElement and
        /// ApplyAllItems. Each section is created checked and each subsection is checked as it is
        /// added. Adding the same section type twice would make the map's Add throw
        /// ArgumentException.
        /// </summary>
        private void PopulateReportFilter()
        {
            IReportFilterSection reportFilterSection = null;

            // Section: Project Notes
            AddSection(SectionNumberType.ProjectProperties);
                     
            // Section: Warning Messages
            AddSection(SectionNumberType.WarningMessages);

            // Section: Master
            reportFilterSection = AddSection(SectionNumberType.MasterNetworkSummary);
            // The explicit false selects the four-argument overload, which adds no graph child,
            // exactly like the three-argument form.
            AddSubsection(reportFilterSection, 10, "RATMODGRAND", false);
            AddSubsection(reportFilterSection, 10, "NETMASTERNODE", false);
         
            // Section: Rainfall
            reportFilterSection = AddSection(SectionNumberType.RainfallData);
            AddSubsection(reportFilterSection, 40, "FRMRNFTBL2");
            AddSubsection(reportFilterSection, 20, "FRMRNFIDF");

            // Section: Tc Calcs
            reportFilterSection = AddSection(SectionNumberType.TcCalculations);
            AddSubsection(reportFilterSection, 0, "FRMTCCALC");
            AddSubsection(reportFilterSection, 1, "FRMTCCALCPRE");
            AddSubsection(reportFilterSection, 2, "FRMTCCALCPOST");

            // Section: CN Calcs
            AddSection(SectionNumberType.CNCalculations);

            // Section: Runoff Hydrographs
            reportFilterSection = AddSection(SectionNumberType.RunoffHydrographs);
            // Subsection numbers are stored as given and may repeat or be out of order within a
            // section; here 9 appears twice and 12 three times. The name string, not the number,
            // is what later lookups use.
            AddSubsection(reportFilterSection, 9, "FRMHYDSCSEQU");
            AddSubsection(reportFilterSection, 9, "FRMHYDSBHEQU");
            AddSubsection(reportFilterSection, 10, "FRMHYDSCSSUM");
            AddSubsection(reportFilterSection, 10, "FRMHYDSBHSUM");
            // true gives this subsection a graph child, which ApplyAllItems turns off whenever it
            // resets the filter.
            AddSubsection(reportFilterSection, 12, "FRMHYDSCSHYG", true);
            AddSubsection(reportFilterSection, 12, "FRMHYDSBHHYG", true);
            AddSubsection(reportFilterSection, 16, "FRMHYDSCSCORD");       
            AddSubsection(reportFilterSection, 18, "FRMHYDSCSCALC");
            AddSubsection(reportFilterSection, 12, "FRMHYDSBHCALC");
            AddSubsection(reportFilterSection, 20, "FRMHYDQUE");

            // Section: Channel Analyses
            reportFilterSection = AddSection(SectionNumberType.ChannelAnalyses);
            AddSubsection(reportFilterSection, 20, "FRMCHNEQU");

            // Section: Reach Routing
            reportFilterSection = AddSection(SectionNumberType.ReachRouting);
            AddSubsection(reportFilterSection, 10, "REACHEVQ");
            AddSubsection(reportFilterSection, 11, "INFILTRATERCH");
            AddSubsection(reportFilterSection, 20, "FRMHYGREACHSUM");
            AddSubsection(reportFilterSection, 35, "FRMRCHINFILT");
            AddSubsection(reportFilterSection, 40, "FRMHYGREACH", true); 
            AddSubsection(reportFilterSection, 50, "FRMREACHCALC"); 

            // Section: Hydrograph Addition
            AddSection(SectionNumberType.HydrographAddition);

            // Section: Hydrographs
            reportFilterSection = AddSection(SectionNumberType.Hydrographs);
            AddSubsection(reportFilterSection, 10, "FRMHYDTBL", true);

            // Section: Time Versus Elevation            
            AddSection(SectionNumberType.TimeVsElevation);

            // Section: Time Versus Volume            
            AddSection(SectionNumberType.TimeVsVolume);

            // Section: Pond Volumes
            reportFilterSection = AddSection(SectionNumberType.PondVolumes);            
            AddSubsection(reportFilterSection, 14, "FRMVOLEQU");

            // Section: Outlet Structures
            reportFilterSection = AddSection(SectionNumberType.OutletStructures);
            AddSubsection(reportFilterSection, 10, "FRMOUTLETS");
            AddSubsection(reportFilterSection, 12, "FRMOTRATEONE");
            AddSubsection(reportFilterSection, 14, "FRMOTRATEALL");
            AddSubsection(reportFilterSection, 16, "FRMPONDDIVERT");
            AddSubsection(reportFilterSection, 20, "FRMOTLEQS");
            
            // Section: Pond Routing
            reportFilterSection = AddSection(SectionNumberType.PondRouting);
            AddSubsection(reportFilterSection, 15, "INFILTRATEPND");
            AddSubsection(reportFilterSection, 20, "PONDEVQ");
            AddSubsection(reportFilterSection, 22, "FRMNODEPONDADD");
            AddSubsection(reportFilterSection, 24, "ICPRSUMNODE");
            AddSubsection(reportFilterSection, 25, "FRMBMPMDT");
            AddSubsection(reportFilterSection, 26, "FRMLINKOTLSUM");
            AddSubsection(reportFilterSection, 30, "FRMNODEPONDHYG", true);
            AddSubsection(reportFilterSection, 35, "FRMLINKOTLNET");
            AddSubsection(reportFilterSection, 55, "FRMHYGINFILT", true);
            AddSubsection(reportFilterSection, 60, "FRMHYGPOND", true);
            AddSubsection(reportFilterSection, 70, "FRMROUTEDIVERT");
            AddSubsection(reportFilterSection, 75, "FRMHYGDIVERT", true);

            // Section: Rational Method Calculations
            reportFilterSection = AddSection(SectionNumberType.RationalMethodCalculations);   
            AddSubsection(reportFilterSection, 14, "FRMRNFC");
            AddSubsection(reportFilterSection, 15, "FRMRNFCPRE");
            AddSubsection(reportFilterSection, 16, "FRMRNFCPOST");
            AddSubsection(reportFilterSection, 18, "FRMHYDQQPT");
            AddSubsection(reportFilterSection, 20, "RATPEAKSPRE");
            AddSubsection(reportFilterSection, 30, "FRMRATNETQQP", true);
            AddSubsection(reportFilterSection, 40, "RATMODGRAPH");
            AddSubsection(reportFilterSection, 50, "RATMODSINGLE");           
            AddSubsection(reportFilterSection, 70, "FRMRATNETMOD", true);        
        }

        private void ApplyAllItems()
        {
            // Loop through the modeling element list and check all sections and
            // subsections, and uncheck graph sections
            for (int i = 0; i < ElementIds.Count; i++)
            {                
                // Sections are resolved by id through the map, so they are visited in registration
                // order; the cast assumes every registered element is a section.
                IReportFilterSection filterSection = (IReportFilterSection)Element(ElementIds[i]);
                filterSection.Checked = true;

                ModelingElementCollection subsections = filterSection.Children();
                for (int j = 0; j < subsections.Count; j++)
                {
                    IReportFilterSubsection filterSubsection = (IReportFilterSubsection)subsections[j];
                    filterSubsection.Checked = true;

                    // Reading GraphSection creates the graph child on first use. After a reset,
                    // every subsection built with a graph therefore has a graph child, and that
                    // child is unchecked.
                    if (filterSubsection.HasGraphSection)
                    {
                        filterSubsection.GraphSection.Checked = false;
                    }
                }
            }
        }
                
        private void AddSubsection(IReportFilterSection section, int subsectionId, string subsectionType)
        {
            AddSubsection(section, subsectionId, subsectionType, false);
        }

        private void AddSubsection(IReportFilterSection section, int subsectionId, string subsectionType, bool hasGraph)
        {
            AddSubsection(section, -1, subsectionId, subsectionType, hasGraph);
        }

        /// <summary>
        /// All overloads end here, passing -1 as the element id. After adding, the subsection is
        /// fetched back by name to check it and set its ParentID to the section's id.
        /// </summary>
        private void AddSubsection(IReportFilterSection section, int id, int subsectionId, string subsectionType, bool hasGraph)
        {
            section.AddSubsection(id, subsectionId, subsectionType, hasGraph);
            section.Subsection(subsectionType).Checked = true;
            section.Subsection(subsectionType).ParentID = section.Id;
        }

        /// <summary>
        /// Keeps the three stores in step: the same section goes into the map under its type, into
        /// the ordered section list and into the id list.
        /// </summary>
        private IReportFilterSection AddSection(SectionNumberType sectionType)
        {
            IReportFilterSection filterSection = NewReportFilterSection(sectionType, true);
            ReportFilterSectionMap.Add((SectionNumberType)filterSection.Id, filterSection);
            ReportSections.Add(filterSection);
            ElementIds.Add(filterSection.Id);
            return filterSection;
        }

        /// <summary>
        /// The section id is the enum's integer value, which is what allows Element and Exists to
        /// cast ids back. ParentID -1 sets sections apart from subsections, whose ParentID is their
        /// section's id. The label is looked up in TextManager by the enum member's name.
        /// </summary>
        private IReportFilterSection NewReportFilterSection(SectionNumberType section, bool isChecked)
        {      
            IReportFilterSection reportFilterSection = new ReportFilterSection((int)section, this);

            reportFilterSection.Checked = isChecked;
            reportFilterSection.ParentID = -1;
            reportFilterSection.Notes = string.Empty;
            reportFilterSection.Label = TextManager.Current[section.ToString()];
            
            return reportFilterSection;
        }

        /// <summary>
        /// Created on first access. PopulateReportFilter, run from the constructor, is the first
        /// user, so the map holds every registered section afterwards.
        /// </summary>
        private IDictionary<SectionNumberType, IReportFilterSection> ReportFilterSectionMap
        {
            get
            {
                if (m_sectionMap == null)
                    m_sectionMap = new Dictionary<SectionNumberType, IReportFilterSection>();
                return m_sectionMap;
            }
        }

        private ModelingElementCollection ReportSections
        {
            get
            {
                if (m_elements == null)
                    m_elements = new ModelingElementCollection();

                return m_elements;
            }
        }

        private HmIDCollection ElementIds
        {
            get
            {
                if (m_elementIds == null)
                    m_elementIds = new HmIDCollection();

                return m_elementIds;
            }
        }

        #endregion IReportFilterSectionManager




    }

    #endregion ReportFilterSectionManager
}
