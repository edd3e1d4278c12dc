/*
 * Builds the report sections a report definition asks for: project properties, per-scenario
 * summaries and inventories, element details, flex tables, map views, graphs and data tables. Each
 * public NewSection overload switches on a section name and either fills a list or logs or throws
 * for names it does not handle. Derived factories supply the time-step lookup and the scenario
 * summary and inventory sections through the abstract methods. The flex table and map view paths
 * first resolve a label plus folder path to an ID, then filter and sort element IDs or check
 * symbology before building one section. Problems that a report can survive go to the shared error
 * logger instead of stopping the report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Reporting
{
    /// <summary>
    /// Abstract factory that holds the project and the query application state and turns section
    /// names and IDs into IReportDefinitionSection lists; derived classes fill in the
    /// scenario-specific sections and the time-step lookup.
    /// </summary>
    public abstract class ReportDefinitionSectionFactoryBase : IReportDefinitionSectionFactory
    {
        #region Constants 
        /// <summary>
        /// Value GetTimeStepIndex returns when the scenario has results but no step matches the
        /// requested time; the validating GetTimeStepIndex overload logs a warning for it.
        /// </summary>
        protected const int TIMESTEP_NOT_FOUND = -1;
        /// <summary>
        /// Value GetTimeStepIndex returns when the scenario has no results at all; GetMapViewID
        /// also returns it to mean that no named view matched.
        /// </summary>
        protected const int NO_RESULTS = -2;
        #endregion

        #region Abstract Methods
        /// <summary>
        /// Maps a time in seconds to a result time-step index for the scenario, or returns
        /// TIMESTEP_NOT_FOUND or NO_RESULTS; the flex table and map view builders reach it through
        /// the logging overload and still pass the returned value on to the section.
        /// </summary>
        protected abstract int GetTimeStepIndex(int timeInSeconds, int scenarioID);
        protected abstract IReportDefinitionSection NewScenarioSummarySection(
            int scenarioID);
        protected abstract IReportDefinitionSection NewHydraulicSummarySection(
            int scenarioID);
        protected abstract IReportDefinitionSection NewWaterQualitySummarySection(
            int scenarioID);
        protected abstract IReportDefinitionSection NewNetworkInventorySection(
            int scenarioID);
        protected abstract IReportDefinitionSection NewTransientNetworkInventorySection(
            int scenarioID);
        /// <summary>
        /// The inventory builders return lists because one inventory request can expand into
        /// several sections, which NewSection appends with AddRange.
        /// </summary>
        protected abstract System.Collections.Generic.IList<IReportDefinitionSection> NewPressurePipeInventorySection(
            int scenarioID);
        protected abstract System.Collections.Generic.IList<IReportDefinitionSection> NewConduitInventorySection(
            int scenarioID);
        protected abstract System.Collections.Generic.IList<IReportDefinitionSection> NewLateralInventorySection(
            int scenarioID);
        #endregion


        #region Construction / Destruction Methods

        /// <summary>
        /// Stores the project and the query state for every later call; both properties have
        /// private setters, so they cannot be replaced after construction, and no null check is
        /// made here.
        /// </summary>
        public ReportDefinitionSectionFactoryBase(IDomainProject project,
            IQueryReportApplicationState queryReqportApplicationState)
        {
            this.DomainProject = project;
            this.QueryApplicationState = queryReqportApplicationState;
        }
        #endregion


        #region IReportDefinitionSectionFactory Interface

        //This method is used to define sections that are common to all applications.
        public System.Collections.Generic.IList<IReportDefinitionSection> NewSection(
            string name)
        {
            // Names are matched by exact, case-sensitive comparison; an unknown name is logged and
            // the empty list is returned, so the report goes on without that section.
            List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>();

            switch (name) {
                case ("projectproperties"):
                    sections.Add(NewProjectPropertiesSection());
                    break;
                default:
                    LogError(
                        TextManager.Current["hr_UnknownReportSection", name]);
                    break;
            }

            return sections;
        }

        public System.Collections.Generic.IList<IReportDefinitionSection> NewSection(
            string name, int scenarioID)
        {
            // The list may come back empty: inventory builders may return nothing, and the water
            // quality case can drop its section.
            List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>();
            
            switch (name) {
                case ("scenariosummary"):
                    sections.Add(NewScenarioSummarySection(scenarioID));
                    break;
                case ("pressurepipeinventory"):
                    sections.AddRange(NewPressurePipeInventorySection(scenarioID));
                    break;
                case ("conduitinventory"):
                    sections.AddRange(NewConduitInventorySection(scenarioID));
                    break;
                case ("lateralinventory"):
                    sections.AddRange(NewLateralInventorySection(scenarioID));
                    break;
                case ("networkinventory"):
                    sections.Add(NewNetworkInventorySection(scenarioID));
                    break;
                case ("transientnetworkinventory"):
                    sections.Add(NewTransientNetworkInventorySection(scenarioID));
                    break;
                case ("waterqualitysummary"):
                    // The scenario label is fetched only so that the warning below can name the
                    // scenario.
                    string label = DomainProject.DomainDataSet.ScenarioManager.
                        Element(scenarioID).Label;

                    // A water quality summary with no section items means the scenario has no
                    // water quality results, so the section is left out and only a warning is
                    // logged.
                    IReportDetailsSection wqSection = (NewWaterQualitySummarySection(scenarioID)
                        as IReportDetailsSection);
                    if (wqSection.SectionItems.Count > 0) {
                        sections.Add(wqSection);
                    } else {
                        //The report is including a section that is not valid for the data that is already generated.
                        //Cannot produce a water quality summary section for a scenario that does not have water quality
                        //  results.
                        LogError(TextManager.Current["hr_WaterQualitySummaryIgnored", label]);
                    }
                    break;
                case ("hydraulicsummary"):
                    sections.Add(NewHydraulicSummarySection(scenarioID));
                    break;
                case ("elementdetails"):
                    sections.AddRange(NewElementDetailsSections(scenarioID));
                    break;
                default:
                    // Unlike the overloads that take more IDs, this one logs unknown names with
                    // the scenario label instead of throwing.
                    string label1 = DomainProject.DomainDataSet.ScenarioManager.
                        Element(scenarioID).Label;
                    LogError(TextManager.Current["hr_UnknownReportSectionForScenario", name, label1]);
                    break;
            }

            return sections;
        }

        public System.Collections.Generic.IList<IReportDefinitionSection> NewSection(
            string name, int scenarioID, int elementID)
        {
            // In this overload and the three after it, an unhandled name throws
            // NotImplementedException instead of being logged, so callers must pass only the
            // listed names.
            List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>();

            switch (name) {
                case ("elementdetails"):
                    // Builds the details sections for the one given element in the given scenario.
                    sections.AddRange(NewElementDetailsSections(scenarioID, elementID));
                    break;
                case ("calculatedresults"):
                    // Produces a single calculated-results summary section for the element.
                    sections.AddRange(NewCalculationResultsSummarySections(scenarioID, elementID));
                    break;
                default:
                    throw new NotImplementedException(name + " not yet handled.");
            }

            return sections;
        }

        public System.Collections.Generic.IList<IReportDefinitionSection> NewSection(
            string name, int scenarioID, int selectionSetID, int timeStepIndex)
        {
            List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>();

            switch (name) {
                case ("elementdetails"):
                    // Expands to one set of details sections for each element in the selection
                    // set.
                    sections.AddRange(NewElementDetailsSections(scenarioID, selectionSetID, timeStepIndex));
                    break;
                default:
                    throw new NotImplementedException(name + " not yet handled.");
            }

            return sections;
        }

        public System.Collections.Generic.IList<IReportDefinitionSection> NewSection(
            string name, int scenarioID, int domainElementTypeID, int selectionSetID,
            int timeStepIndex)
        {
            List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>();

            switch (name) {
                case ("elementdetails"):
                    // Same as the selection-set form, but keeps only elements whose domain element
                    // type equals domainElementTypeID.
                    sections.AddRange(NewElementDetailsSections(scenarioID, domainElementTypeID,
                            selectionSetID, timeStepIndex));
                    break;
                default:
                    throw new NotImplementedException(name + " not yet handled.");
            }

            return sections;
        }

        public System.Collections.Generic.IList<IReportDefinitionSection> NewSection(
            string name, int scenarioID, int domainElementTypeID,
            int elementID, int selectionSetID, int timeStepIndex)
        {
            List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>();

            switch (name) {
                case ("elementdetails"):
                    // Passes only scenarioID and elementID on, so the result matches the
                    // single-element overload.
                    sections.AddRange(NewElementDetailsSections(scenarioID, elementID));
                    break;
                default:
                    throw new NotImplementedException(name + " not yet handled.");
            }

            return sections;
        }

        public System.Collections.Generic.IList<IReportDefinitionSection> NewFlexTableSections(
            string label, string path, int scenarioID, int selectionSetID,
            int timeStepInSeconds, FlexTableType flexTableType)
        {
            // The project must be a DomainProjectBase; any other project type throws at once
            // instead of logging.
            if (!(DomainProject is DomainProjectBase)) {
                throw new Exception("Expecting DomainProject to be of type DomainProjectBase in ReportDefinitionSectionFactoryBase::NewFlexTableSection().");
            }

            //If the path has a trailing slash, remove it.
            if (path.EndsWith(@"\")) {
                // Only one trailing backslash is removed, for example "Pipes\" becomes "Pipes" and
                // "A\\" becomes "A\", so the path can compare equal to folder paths built without
                // a trailing separator.
                path = path.Remove(path.Length -1, 1);
            }

            // An ID of 0 is the not-found result from the library lookup.
            int flexTableId = FlexTableLibrary.GetFlexTableID(DomainProject.ProjectManager.ApplicationModel as IDomainApplicationModel, label, path, flexTableType);

            // This method returns null, not an empty list, when the table cannot be found or has
            // no elements, so callers must check for null.
            if (flexTableId == 0) {
                if (path != string.Empty) {
                    LogError(TextManager.Current["hr_UnableToFindFlexTableWithPath", label, path]);
                } else {
                    LogError(TextManager.Current["hr_UnableToFindFlexTable", label]);
                }
                return null;
            }

            int domainElementTypeID;
            // A table whose ID was found but that cannot then be loaded is treated as an
            // inconsistency and throws, unlike the logged not-found case above.
            FlexTableManagerElement flexTable = FlexTableLibrary.GetFlexTable(DomainProject.ProjectManager.ApplicationModel as IDomainApplicationModel, flexTableId, out domainElementTypeID, flexTableType);
            if (flexTable == null) {
                throw new Exception("Expected to be able to find FlexTable ID: " + flexTableId.ToString() + " in ReportDefinitionSectionFactoryBase::NewFlexTableSection().");
            }
            
            // Element IDs come from the selection set when one is given, otherwise from every
            // element of the table type, then are sorted and filtered by the table's own settings.
            HmIDCollection distinctElementIDs = GetElementIDs(selectionSetID, domainElementTypeID, flexTable);
            if (distinctElementIDs.Count == 0) {
                if (path != string.Empty) {
                    LogError(TextManager.Current["hr_NoElementsOfRequiredTypeWithPath", selectionSetID.ToString(), label, path]);
                } else {
                    LogError(TextManager.Current["hr_NoElementsOfRequiredType", selectionSetID.ToString(), label]);
                }
                return null;
            }

            int adjustedTimeStepInSeconds = timeStepInSeconds;
            // The index is logged if it is a sentinel but is still passed into the section
            // unchanged.
            int timeStepIndex = GetTimeStepIndex(adjustedTimeStepInSeconds, scenarioID, label);

            //If the flex table has a domain type, then get the piece of the property grid specific to the 
            //  domain element type.
            ITableEditorModel domainTableEditorModel = null;
            ITableEditorModel flexTableModel = null;
            // Editor models are only looked up for a positive domain element type; otherwise
            // flexTableModel stays null and the section is built without one.
            if (domainElementTypeID > 0) {
                // The second argument tells the query whether the grid is needed for a pipe-node
                // or node-connected-pipe table.
                domainTableEditorModel = QueryApplicationState.QueryDomainTableEditorModel<ITableEditorModel>(domainElementTypeID, flexTable.IsPipeNodeFlexTable || flexTable.IsNodeConnectedPipeFlexTable);
                flexTableModel = QueryApplicationState.QueryFlexTableEditorModel<ITableEditorModel>(domainElementTypeID, flexTable, domainTableEditorModel);
            }

            List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>(1);
            sections.Add(new FlexTableReportSection(DomainProject, scenarioID, timeStepIndex, adjustedTimeStepInSeconds, domainElementTypeID, flexTable, distinctElementIDs, flexTableModel));

            return sections;
        }

        public System.Collections.Generic.IList<IReportDefinitionSection> NewMapViewSections(
            string label, string path, int scenarioID, string symbologyDefinition, double widthOfPageFactor,
            ReportingAlignment alignment, bool useBorder, int timeStepInSeconds)
        {
            // On success the list holds exactly one section; on a missing view this method returns
            // null instead.
            System.Collections.Generic.IList<IReportDefinitionSection> sections = new System.Collections.Generic.List<IReportDefinitionSection>();

            if (!(DomainProject is DomainProjectBase)) {
                throw new Exception(
                    "Expecting DomainProject to be of type DomainProjectBase in ReportingDefinitionSectionFactoryBase::NewMapViewSections().");
            }

            //If the path has a trailing slash, remove it.
            if (path.EndsWith(@"\")) {
                path = path.Remove(path.Length - 1, 1);
            }

            // Resolves the view by exact label and case-insensitive folder path; NO_RESULTS means
            // nothing matched.
            int mapViewID = GetMapViewID(label, path);

            if (mapViewID == NO_RESULTS) {
                if (!string.IsNullOrEmpty(path)) {
                    LogError(TextManager.Current["hr_UnableToFindNamedViewWithPath", label, path]);
                } else {
                    LogError(TextManager.Current["hr_UnableToFindNamedView", label]);
                }
                return null;
            }
            
            // Re-reads the view element by the ID just found; not finding it now is treated as an
            // inconsistency and throws.
            NamedViewElement mapView = GetMapViewID(mapViewID);
            if (mapView == null) {
                throw new Exception("Expected to be able to find NamedView ID:  " + mapViewID.ToString() + " in ReportDefinitionSectionFactoryBase::NewMapViewSections().");
            }

            // An unknown symbology definition does not drop the section: it is logged and cleared
            // to an empty string, and the view is rendered without it.
            if (!(string.IsNullOrEmpty(symbologyDefinition))) {
                if (!(QueryApplicationState.IsSymbologyDefinitionValid(symbologyDefinition))) {
                    LogError(TextManager.Current["hr_SymbologyDefinitionNotFound", symbologyDefinition, mapView.Label]);
                    symbologyDefinition = string.Empty;
                }
            }

            int adjustedTimeStepInSeconds = timeStepInSeconds;
            // As with flex tables, a sentinel index is logged and still handed to the section.
            int timeStepIndex = GetTimeStepIndex(adjustedTimeStepInSeconds, scenarioID, label);
            sections.Add(new MapViewReportSection(DomainProject, scenarioID, mapView, symbologyDefinition, widthOfPageFactor,
                alignment, useBorder, timeStepIndex, adjustedTimeStepInSeconds));

            return sections;
        }

        /// <summary>
        /// Default returns an empty list, so no transient profile sections appear unless a derived
        /// factory overrides this.
        /// </summary>
        public virtual System.Collections.Generic.IList<IReportDefinitionSection> NewTRVProfileSections(int scenarioID,
            int profileID, int graphType, string aspectRatio, double widthOfPageFactor,
            ReportingAlignment alignment, double timeStepInSeconds)
        {
            return new System.Collections.Generic.List<IReportDefinitionSection>();
        }
        

        /// <summary>
        /// Default returns an empty list; derived factories that support transient profile tables
        /// override it.
        /// </summary>
        public virtual System.Collections.Generic.IList<IReportDefinitionSection> NewTRVProfileTableSection(int scenarioID,
            int profileID, int graphType, double timeStepInSeconds)
        {
            return new System.Collections.Generic.List<IReportDefinitionSection>();
        }

        /// <summary>
        /// Returns an empty list instead of null when graphing is unsupported, the graph is
        /// missing, or the graph is skipped.
        /// </summary>
        public IList<IReportDefinitionSection> NewGraphSection(string label,
            string path, int scenarioID, double widthOfPageFactor, string aspectRatio,
            ReportingAlignment alignment)
        {
            IList<IReportDefinitionSection> sections =
                    new List<IReportDefinitionSection>();

            // The application model is cast to IMappingApplicationModelCore and read at once, so
            // it must implement that interface.
            IMappingApplicationModelCore app =
                        DomainProject.ProjectManager.ApplicationModel as IMappingApplicationModelCore;
            // Without SupportsEPS no graph section can be made; the application label goes into
            // the message.
            if (!app.SupportsEPS) {
                LogError(TextManager.Current["hr_ApplicationDoesNotSupportGraphing", app.Description.Label]);
                return sections;
            }

            // Graphs are looked up by path alone; the label is only used for messages and as the
            // section caption.
            IGraphModel graphModel = QueryApplicationState.QueryGraphModel<IGraphModel>(path);
            if (graphModel != null) {
                DomainGraphModel domainGraph = graphModel as DomainGraphModel;
                // A domain graph whose selected scenarios contain -1, requested with scenario 0,
                // is skipped and logged instead of being rendered.
                if (domainGraph != null && domainGraph.GraphElement.SelectedScenarioIDs.Contains(-1) && scenarioID == 0) {
                    LogError(TextManager.Current["hr_GraphSectionSkipped_PlacedOutsideScenarioSection", label]);
                    return sections;
                }
                GraphReportSection section = new GraphReportSection(DomainProject, scenarioID, label, graphModel, widthOfPageFactor, aspectRatio,
                    alignment);
                sections.Add(section);
            } else {
                //This graph could not be found.  Skip it and give a warning.
                LogError(TextManager.Current["hr_GraphNotFound", label, path]);
            }

            return sections;
        }

        /// <summary>
        /// Default returns an empty list; only a derived factory that overrides it yields transient
        /// time-history graphs.
        /// </summary>
        public virtual IList<IReportDefinitionSection> NewTRVTimeHistoryGraphSection(
            int scenarioID, double widthOfPageFactor,
            string aspectRatio, ReportingAlignment alignment, int pipeID, int nodeID, int graphTypee,
            HmIDCollection additionalScenarioIDs)
        {
            return new List<IReportDefinitionSection>();
        }

        /// <summary>
        /// Default returns an empty list unless overridden.
        /// </summary>
        public virtual IList<IReportDefinitionSection> NewTRVTimeHistoryDataTableSection(
            int scenarioID, int pipeID, int nodeID, int graphTypee, HmIDCollection additionalScenarioIDs)
        {
            return new List<IReportDefinitionSection>();
        }
        

        /// <summary>
        /// Default returns an empty list unless overridden.
        /// </summary>
        public virtual IList<IReportDefinitionSection> NewTRVExtendedNodeGraphSection(int scenarioID,
            double widthOfPageFactor, string aspectRatio,
            ReportingAlignment alignment, int nodeID, int graphTypee,
            HmIDCollection additionalScenarioIDs)
        {
            return new List<IReportDefinitionSection>();
        }
        
        /// <summary>
        /// Default returns an empty list unless overridden.
        /// </summary>
        public virtual IList<IReportDefinitionSection> NewTRVExtendedDataDataTableSection(int scenarioID,
            int nodeID, int graphTypee, HmIDCollection additionalScenarioIDs)
        {
            return new List<IReportDefinitionSection>();
        }

        /// <summary>
        /// Builds an ad hoc graph of the named fields for one element; every failure path returns
        /// the list empty.
        /// </summary>
        public IList<IReportDefinitionSection> NewElementGraphSection(int elementID, int scenarioID,
            string fieldNames, double widthOfPageFactor, string aspectRatio,
            ReportingAlignment alignment)
        {
            System.Collections.Generic.IList<IReportDefinitionSection> sections = new System.Collections.Generic.List<IReportDefinitionSection>();

            IMappingApplicationModelCore app =
                        DomainProject.ProjectManager.ApplicationModel as IMappingApplicationModelCore;
            if (!app.SupportsEPS) {
                LogError(TextManager.Current["hr_ApplicationDoesNotSupportGraphing", app.Description.Label]);
                return sections;
            }

            string errorDescription = string.Empty;
            // The validator can report invalid names with a null description, in which case
            // nothing is logged but the section is still skipped.
            bool fieldNamesValid = QueryApplicationState.AreGraphFieldNamesValid(fieldNames, out errorDescription);
            if (!fieldNamesValid && errorDescription != null) {
                LogError(errorDescription);
            }

            if (fieldNamesValid) {
                // An element ID of 0 or less skips the existence check and is passed straight to
                // the graph query.
                if (elementID > 0 && !DomainProject.DomainDataSet.Exists(elementID)) {
                    LogError(TextManager.Current["hr_ElementTableElementIDDoesNotExist", elementID.ToString()]);
                    return sections;
                }

                // A null graph model ends the method with an empty list and no logged message.
                IGraphModel graphModel = QueryApplicationState.QueryElementGraphModel<IGraphModel>(elementID, scenarioID, fieldNames);
                if (graphModel != null) {
                    // Element graphs get an empty caption, unlike named graphs, which use their
                    // label.
                    GraphReportSection section = new GraphReportSection(DomainProject, scenarioID,string.Empty, graphModel, widthOfPageFactor, aspectRatio,
                        alignment);
                    sections.Add(section);
                }
            }

            return sections;
        }

        /// <summary>
        /// Same lookup and skip rules as NewGraphSection, but the graph's data is turned into a
        /// table section instead of a chart.
        /// </summary>
        public IList<IReportDefinitionSection> NewDataTableSection(string label,
            string path, int scenarioID)
        {
            System.Collections.Generic.IList<IReportDefinitionSection> sections =
                    new System.Collections.Generic.List<IReportDefinitionSection>();

            IMappingApplicationModelCore app =
                        DomainProject.ProjectManager.ApplicationModel as IMappingApplicationModelCore;
            if (!app.SupportsEPS) {
                LogError(TextManager.Current["hr_ApplicationDoesNotSupportGraphing", app.Description.Label]);
                return sections;
            }

            IGraphModel graphModel = QueryApplicationState.QueryGraphModel<IGraphModel>(path);
            if (graphModel != null) {
                DomainGraphModel graph = graphModel as DomainGraphModel;
                if (graph != null && graph.GraphElement.SelectedScenarioIDs.Contains(-1) && scenarioID == 0) {
                    LogError(TextManager.Current["hr_GraphSectionSkipped_PlacedOutsideScenarioSection", label]);
                    return sections;
                }

                // The table editor model is derived from the graph model, so the table shows the
                // same series the graph would plot.
                ITableEditorModel tableEditorModel = QueryApplicationState.QueryDataTable<ITableEditorModel>(graphModel);
                sections.Add(new GenericCollectionReportSection(DomainProject, scenarioID, tableEditorModel, label));
            } else {
                //This graph could not be found.  Skip it and give a warning.
                LogError(TextManager.Current["hr_GraphNotFound", label, path]);
            }

            return sections;
        }

        /// <summary>
        /// Table form of NewElementGraphSection: same field-name and element checks, with the graph
        /// model converted into a table.
        /// </summary>
        public IList<IReportDefinitionSection> NewElementDataTableSection(int elementID, int scenarioID,
            string fieldNames)
        {
            System.Collections.Generic.IList<IReportDefinitionSection> sections = new System.Collections.Generic.List<IReportDefinitionSection>();

            IMappingApplicationModelCore app =
                        DomainProject.ProjectManager.ApplicationModel as IMappingApplicationModelCore;
            if (!app.SupportsEPS) {
                LogError(TextManager.Current["hr_ApplicationDoesNotSupportGraphing", app.Description.Label]);
                return sections;
            }

            string errorDescription = string.Empty;
            bool fieldNamesValid = QueryApplicationState.AreGraphFieldNamesValid(fieldNames, out errorDescription);
            if (!fieldNamesValid && errorDescription != null) {
                LogError(errorDescription);
            }

            if (fieldNamesValid) {
                if (elementID > 0 && !DomainProject.DomainDataSet.Exists(elementID)) {
                    LogError(TextManager.Current["hr_ElementTableElementIDDoesNotExist", elementID.ToString()]);
                    return sections;
                }

                IGraphModel graphModel = QueryApplicationState.QueryElementGraphModel<IGraphModel>(elementID, scenarioID, fieldNames);
                if (graphModel != null) {
                    ITableEditorModel tableEditorModel = QueryApplicationState.QueryDataTable<ITableEditorModel>(graphModel);
                    sections.Add(new GenericCollectionReportSection(DomainProject, scenarioID, tableEditorModel, string.Empty));
                }
            }

            return sections;
        }
        #endregion


        #region Protected Helper Methods
        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer with ties to even, so 90.6 becomes 91, 2.5
        /// becomes 2 and 3.5 becomes 4 before the abstract lookup runs.
        /// </summary>
        protected virtual int GetTimeStepIndex(double timeInSeconds, int scenarioID)
        {
            return GetTimeStepIndex(Convert.ToInt32(timeInSeconds), scenarioID);
        }

        /// <summary>
        /// The section needs only the project, so it is the same in every scenario.
        /// </summary>
        protected IReportDefinitionSection NewProjectPropertiesSection()
        {
            return new ProjectPropertiesSection(DomainProject);
        }

        //New an element details section for each element in all domain types.
        protected System.Collections.Generic.IList<IReportDefinitionSection> NewElementDetailsSections(int scenarioID)
        {
            // Produces details for every element of every type the data set reports, in type order
            // and then in element order.
            List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>();

            //Loop through all of the available domain element types in the domain data set.
            DomainElementTypeCollection domainElementTypes = DomainProject.DomainDataSet.
                DomainDataSetType().DomainElementTypes(false);
            for (int typeIndex = 0; typeIndex < domainElementTypes.Count; typeIndex++) {
                HmIDCollection elementIDs = (DomainProject.DomainDataSet.
                    DomainElementManager(domainElementTypes[typeIndex].Id)).ElementIDs();
                for (int elementIndex = 0; elementIndex < elementIDs.Count; elementIndex++) {
                    // Each element goes through the single-element overload, so the per-element
                    // rules apply here too.
                    sections.AddRange(NewElementDetailsSections(scenarioID, elementIDs[elementIndex]));
                }
            }

            return sections;
        }

        protected System.Collections.Generic.IList<IReportDefinitionSection> NewElementDetailsSections(int scenarioID,
            int elementID)
        {
            // The element's type ID is cast to DomainElementType to choose the property grid model
            // for that element.
            DomainElementType elementType = (DomainElementType)DomainProject.DomainDataSet.DomainElementTypeID(elementID);

            IPropertyGridEditorModel PropertyGridEditorModel =
                this.QueryApplicationState.QueryPropertyGridEditorModel<IPropertyGridEditorModel>(elementType, elementID);
            // The grid model is cast with as, so a model that does not implement
            // IReportEditorModel reaches the library as null.
            IReportEditorModel editorModel = PropertyGridEditorModel as IReportEditorModel;

            return ReportingLibrary.GetElementDetailsSections(DomainProject, scenarioID, editorModel, elementID);
        }

        protected System.Collections.Generic.IList<IReportDefinitionSection> NewElementDetailsSections(int scenarioID,
            int selectionSetID, int timeStepIndex)
        {
            List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>();

            // Element IDs are read from the selection set field for this ID, and each one is
            // expanded in selection-set order.
            HmIDCollection elementIDs = (HmIDCollection)DomainProject.SelectionSetManager.SelectionSetField("SelectionSetElementIDs").GetValue(selectionSetID);
            for (int index = 0; index < elementIDs.Count; index++) {
                sections.AddRange(NewElementDetailsSections(scenarioID, elementIDs[index]));
            }

            return sections;
        }

        protected System.Collections.Generic.IList<IReportDefinitionSection> NewElementDetailsSections(int scenarioID,
            int domainElementTypeID, int selectionSetID, int timeStepIndex)
        {
            List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>();

            // Reads the same selection-set field as the overload above, but filters on each
            // element's exact type without taking subtypes.
            HmIDCollection elementIDs = (HmIDCollection)DomainProject.SelectionSetManager.SelectionSetField("SelectionSetElementIDs").GetValue(selectionSetID);
            for (int index = 0; index < elementIDs.Count; index++) {
                if (DomainProject.DomainDataSet.DomainElementTypeID(elementIDs[index]) == domainElementTypeID) {
                    sections.AddRange(NewElementDetailsSections(scenarioID, elementIDs[index]));
                }
            }

            return sections;
        }

        protected System.Collections.Generic.IList<IReportDefinitionSection> NewCalculationResultsSummarySections(int scenarioID,
            int elementID)
        {
            List<IReportDefinitionSection> sections = new List<IReportDefinitionSection>();
            // Always a single-item list, so NewSection can append it with AddRange like the other
            // builders.
            sections.Add(new CalculatedResultsSummarySection(DomainProject, scenarioID, elementID));
            return sections;
        }
        #endregion

        #region Private GetID Helper Methods

        /// <summary>
        /// Wraps the message in an Exception only so the shared logger can record it; nothing is
        /// thrown and the caller carries on.
        /// </summary>
        private void LogError(string description)
        {
            ErrorLogger.Instance.LogError(new Exception(description));
        }

        //This method overloads the base utility, but logs an error if the TS is not valid.
        private int GetTimeStepIndex(int timeInSeconds, int scenarioID, string labelForValidation)
        {
            // Calls the derived lookup through the double overload's int form, then turns the two
            // sentinel values into user-facing warnings.
            int timeStepIndex = GetTimeStepIndex(timeInSeconds, scenarioID);
            // TIMESTEP_NOT_FOUND means the requested time is not a step of this scenario; the
            // label names the table or view being built.
            if (timeStepIndex == TIMESTEP_NOT_FOUND)
            {
                //Friendly warning
                IModelingElement scenario = DomainProject.DomainDataSet.ScenarioManager.Element(scenarioID);
                LogError(TextManager.Current["hr_InvalidTimeStepForFlexTable", labelForValidation, scenario.Label, timeInSeconds.ToString()]);
            }
            else if (timeStepIndex == NO_RESULTS)
            {
                //Friendly warning
                IModelingElement scenario = DomainProject.DomainDataSet.ScenarioManager.Element(scenarioID);
                LogError(TextManager.Current["hr_NoResultsForScenario", scenario.Label]);
            }
            // The raw value, sentinels included, goes back to the caller.
            return timeStepIndex;
        }

        /// <summary>
        /// Builds the folder path of a flex table row by walking ParentId links upward until a
        /// lookup returns null.
        /// </summary>
        private string GetPathForFlexTableElementRow(FlexTableManagerCache.FlexTableElementDataTable flexTableElementDataTable, FlexTableManagerCache.FlexTableElementRow flexTableElementRow)
        {
            // Only table rows may be passed; folder or root rows throw.
            if (flexTableElementRow.ElementType != (int)FlexTableElementType.FlexTable) {
                throw new Exception("Expecting only FlexTable rows in ReportDefinitionSectionFactoryBase::NewFlexTableSection().");
            }

            IList<FlexTableManagerCache.FlexTableElementRow> folders = new List<FlexTableManagerCache.FlexTableElementRow>();

            FlexTableManagerCache.FlexTableElementRow element = flexTableElementDataTable.FindById(flexTableElementRow.ParentId);
            while (element != null) {
                //Prepend the Label of each folder so that the final path does not have to be reversed.
                folders.Insert(0, element);
                element = flexTableElementDataTable.FindById(element.ParentId);
            }

            string path = string.Empty;
            foreach (FlexTableManagerCache.FlexTableElementRow folder in folders) {
                // Path.Combine starts from the empty string, so ancestors "A" then "B" give "A\B"
                // with the platform separator, and a row with no ancestors gives the empty string.
                path = Path.Combine(path, folder.Label);
            }

            return path;
        }

        /// <summary>
        /// Named-view counterpart of the flex table path builder; the result is what GetMapViewID
        /// compares against the requested path.
        /// </summary>
        private string GetPathForNamedView(NamedViewsElementManager manager, NamedViewElement mapView)
        {
            // Only view nodes have a meaningful path here; passing a folder throws.
            if (mapView.NamedViewNodeType != NamedViewNodeType.View)
            {
                throw new Exception("Expecting only Views in ReportDefinitionSectionFactoryBase::NewMapViewSections().");
            }

            IList<NamedViewElement> folders = new List<NamedViewElement>();

            // Each step is a linear scan of the manager, so the cost grows with both tree depth
            // and view count.
            NamedViewElement element = FindMapViewByID(manager, mapView.ParentId);
            while (element != null)
            {
                //Prepend the Label of each folder so that the full path does not have to be reversed.
                folders.Insert(0, element);
                // The walk ends when a parent ID matches no element, and every ancestor found up
                // to that point is part of the path.
                element = FindMapViewByID(manager, element.ParentId);
            }

            string path = string.Empty;
            foreach (NamedViewElement folder in folders)
            {
                path = Path.Combine(path, folder.Label);
            }

            return path;
        }

        /// <summary>
        /// Linear search over all named views; returns null when no element has the ID, which is
        /// what ends the parent walk above.
        /// </summary>
        private NamedViewElement FindMapViewByID(NamedViewsElementManager manager, int id)
        {
            foreach (NamedViewElement namedViewElement in manager.Elements())
            {
                if (namedViewElement.Id == id)
                {
                    return namedViewElement;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the ID of the first flex table whose folder path matches case-insensitively and
        /// whose label matches exactly, or 0 when none does.
        /// </summary>
        private int GetFlexTableID(string label, string path)
        {
            IDomainDataSet domainDataSet = DomainProject.DomainDataSet;
            FlexTableManager manager = ((DomainProjectBase)DomainProject).FlexTableManager;

            int flexTableID = 0;
            for (int i = 0; i < manager.FlexTableManagerCache.FlexTableElement.Count; i++)
            {
                FlexTableManagerCache.FlexTableElementRow flexTableElementRow = manager.FlexTableManagerCache.FlexTableElement[i];
                if (flexTableElementRow.ElementType == (int)FlexTableElementType.FlexTable)
                {
                    string pathForElement = GetPathForFlexTableElementRow(
                                                manager.FlexTableManagerCache.FlexTableElement,
                                                flexTableElementRow);

                    // string.Compare with true ignores case, so "pipes" matches "Pipes"; the label
                    // comparison has no such flag and is case-sensitive.
                    if (string.Compare(path, pathForElement, true) == 0 &&
                        string.Compare(label, flexTableElementRow.Label) == 0)
                    {
                        flexTableID = flexTableElementRow.Id;
                        break;
                    }
                }
            }

            return flexTableID;
        }

        /// <summary>
        /// Scans all flex table manager elements for the ID; when none matches it returns null and
        /// leaves domainElementTypeID at 0.
        /// </summary>
        private FlexTableManagerElement GetFlexTable(int flexTableId, out int domainElementTypeID)
        {
            domainElementTypeID = 0;
            FlexTableManagerElement flexTable = null;
            DomainProjectBase domainProject = ((DomainProjectBase)DomainProject);
            foreach (IElementListManagerElement element in domainProject.FlexTableManager.Elements())
            {
                // Every element is cast to ElementListManagerElementBase, so the manager must hold
                // only that type.
                ElementListManagerElementBase elementListManagerElementBase = (ElementListManagerElementBase)element;
                if (elementListManagerElementBase.ID == flexTableId)
                {
                    flexTable = elementListManagerElementBase as FlexTableManagerElement;
                    // The table type read here becomes the domain element type ID for the caller.
                    domainElementTypeID = flexTable.GetTableType();
                    break;
                }
            }
            return flexTable;
        }

        /// <summary>
        /// Scans view nodes in manager order and returns the first whose path and label match; the
        /// first hit wins if two views share both.
        /// </summary>
        private int GetMapViewID(string label, string path)
        {
            IDomainDataSet domainDataSet = DomainProject.DomainDataSet;
            NamedViewsElementManager manager = DomainProject.ProjectNamedViewManager;

            // Starting from NO_RESULTS lets the caller use one sentinel for both not-found and
            // no-views.
            int mapID = NO_RESULTS;
            for (int i = 0; i < manager.Count; i++)
            {
                NamedViewElement mapView = manager.ElementAt(i);
                if (mapView.NamedViewNodeType == NamedViewNodeType.View)
                {
                    string pathForElement = GetPathForNamedView(manager, mapView);

                    if (string.Compare(path, pathForElement, true) == 0 &&
                        string.Compare(label, mapView.Label) == 0)
                    {
                        mapID = mapView.Id;
                        break;
                    }
                }
            }

            return mapID;
        }

        /// <summary>
        /// Despite the name, this returns the view element itself for an ID, or null if no view
        /// node has that ID.
        /// </summary>
        private NamedViewElement GetMapViewID(int mapViewID)
        {
            NamedViewElement foundNamedView = null;
            foreach (NamedViewElement namedView in DomainProject.ProjectNamedViewManager.Elements())
            {
                if (namedView.NamedViewNodeType == NamedViewNodeType.View && 
                    namedView.Id == mapViewID)
                {
                    foundNamedView = namedView;
                    break;
                }
            }
            return foundNamedView;
        }

        /// <summary>
        /// Returns the IDs a flex table section should list: selection-set members of a valid type,
        /// or all elements of the table type, then sorted and filtered by the table.
        /// </summary>
        private HmIDCollection GetElementIDs(int selectionSetID, int domainElementTypeID,
            FlexTableManagerElement flexTable)
        {
            IDomainDataSet domainDataSet = DomainProject.DomainDataSet;
            HmIDCollection elementIDs = new HmIDCollection();
            // A selection set ID of 0 or less, or one that no longer exists, falls back to every
            // element of the table's type.
            if (selectionSetID > 0 && domainDataSet.Exists(selectionSetID))
            {
                HmIDCollection selectionSetIDs = (DomainProject.SelectionSetManager.
                                        Element(selectionSetID) as ISelectionSet).
                                        SelectionSetField("SelectionSetElementIDs").
                                        GetValue(selectionSetID) as HmIDCollection;

                //List of valid domain element types for the FlexTable.
                IDictionary<int, int> validElementTypeIDs = new Dictionary<int, int>();
                // The table's own type is always valid; for a positive type all subtypes at every
                // depth are then added.
                validElementTypeIDs.Add(domainElementTypeID, domainElementTypeID);
                if (domainElementTypeID > 0)
                {
                    AddSubElementTypes(domainDataSet, validElementTypeIDs,
                        domainDataSet.DomainDataSetType().DomainElementType(domainElementTypeID).SubElementTypes());
                }

                foreach (int selectionSetElementID in selectionSetIDs)
                {
                    // Members deleted since the selection set was saved fail the Exists check and
                    // are dropped.
                    if (domainDataSet.Exists(selectionSetElementID) && 
                        IsValidDomainElementType(selectionSetElementID, domainElementTypeID, flexTable.IsNodeConnectedPipeFlexTable, validElementTypeIDs))
                    {
                            elementIDs.Add(selectionSetElementID);
                    }
                }
            }
            else
            {
                elementIDs = domainDataSet.DomainElementManager(domainElementTypeID).ElementIDs();
            }

            // Sorting and filtering run only for a positive type ID, since fields are read from
            // that type's element manager; otherwise the IDs come back unsorted and unfiltered.
            if (elementIDs.Count > 0 && domainElementTypeID > 0)
            {
                IDomainElementManager domainElementManager = domainDataSet.DomainElementManager(domainElementTypeID);
                FieldCollection fields = domainElementManager.SupportedFields();
                // Result fields are appended to the input fields so that sorts and filters on
                // computed values resolve as well.
                fields.AddRange(domainElementManager.SupportedResultFields());

                IDictionary<int, IField> fieldIdToFieldDictionary = CreateFieldIdToFieldDictionary(fields);

                SortContextCollection sortContextCollection = GetSortContextCollectionFrom(flexTable, fieldIdToFieldDictionary);
                FilterContextCollection filterContextCollection = GetFilterContextCollectionFrom(flexTable, fieldIdToFieldDictionary, fields);
                // IdsToFilter limits the query to the IDs gathered above, so the table's filters
                // can only narrow that set.
                filterContextCollection.IdsToFilter = elementIDs;

                // The delayed collection is disposed when the using block ends, so its IDs are
                // copied into a plain collection first.
                using (IHmIDDelayedCollection elementIDsCollection = domainElementManager.SelectElementIDs(sortContextCollection, filterContextCollection))
                {
                    elementIDs = new HmIDCollection(elementIDsCollection.Count);
                    for (int elementIndex = 0; elementIndex < elementIDsCollection.Count; elementIndex++)
                    {
                        elementIDs.Add(elementIDsCollection[elementIndex]);
                    }
                }
            }
            return elementIDs;
        }

        /// <summary>
        /// Adds each subtype and then its own subtypes recursively; Dictionary.Add throws on a
        /// repeated key, so each type ID may be reached only once in the tree.
        /// </summary>
        private void AddSubElementTypes(IDomainDataSet domainDataSet, IDictionary<int, int> validElementTypeIDs,
            HmIDCollection subElementTypeIDs)
        {
            foreach (int subElementTypeID in subElementTypeIDs)
            {
                validElementTypeIDs.Add(subElementTypeID, subElementTypeID);
                AddSubElementTypes(domainDataSet, 
                    validElementTypeIDs, 
                    domainDataSet.DomainDataSetType().DomainElementType(subElementTypeID).SubElementTypes());
            }
        }

        /// <summary>
        /// Converts the table's saved sort field IDs into sort contexts, keeping their order and
        /// silently dropping IDs that are not among the element type's fields.
        /// </summary>
        private SortContextCollection GetSortContextCollectionFrom(FlexTableManagerElement flexTable, IDictionary<int, IField> fieldIdToFieldDictionary)
        {
            SortContextCollection sortContextCollection = new SortContextCollection();

            HmIDCollection sortIDs;
            SortOrder[] sortOrders;

            flexTable.GetSortContexts(out sortIDs, out sortOrders);

            for (int sortIndex = 0; sortIndex < sortIDs.Count; sortIndex++)
            {
                if (fieldIdToFieldDictionary.ContainsKey(sortIDs[sortIndex]))
                {
                    IField field = fieldIdToFieldDictionary[sortIDs[sortIndex]];
                    // sortIDs and sortOrders are parallel, so the order at the same index belongs
                    // to that field.
                    sortContextCollection.Add(new SortContext(field, sortOrders[sortIndex]));
                }
            }

            return sortContextCollection;
        }

        /// <summary>
        /// Rebuilds the table's saved filters as filter contexts; operators, values and units are
        /// parallel arrays indexed by the filter's position.
        /// </summary>
        private FilterContextCollection GetFilterContextCollectionFrom(FlexTableManagerElement flexTable, IDictionary<int, IField> fieldIdToFieldDictionary, FieldCollection fields)
        {
            HmIDCollection filterIDs;
            ComparisonOperator[] comparisonOperators;
            string[] values;
            string[] units;
            bool useTimeSeries;
            string webfilter;
            flexTable.GetFilterContexts(out filterIDs, out comparisonOperators, out values, out units, out useTimeSeries, out webfilter);
            FilterContextCollection filterContextCollection = new FilterContextCollection();
            for (int filterIndex = 0; filterIndex < filterIDs.Count; filterIndex++)
            {
                if (fieldIdToFieldDictionary.ContainsKey(filterIDs[filterIndex]))
                {
                    IField field = fieldIdToFieldDictionary[filterIDs[filterIndex]];
                    // For real-valued unitized fields, the working unit is set to the unit the
                    // filter value was saved in, so a value such as 10 is compared in that unit.
                    if (field.FieldDataType == FieldDataType.Real && field is IUnitizedField)
                    {
                        Unit selectedUnit = Unit.FromSerializedString(units[filterIndex]);
                        UnitConversionManager.UnitIndex unitIndex = UnitConversionManager.Current.UnitIndexFor(selectedUnit);
                        ((IUnitizedField)field).WorkingUnitIndex = unitIndex;
                    }
                    FilterContext filterContext = new FilterContext(field, comparisonOperators[filterIndex], values[filterIndex]);
                    filterContextCollection.Add(filterContext);
                }
            }

            // A non-empty extra filter string is attached as additional filter SQL together with a
            // name-to-field map, so field names inside it can be resolved.
            if (!string.IsNullOrEmpty(webfilter))
            {
                IDictionary fieldNameToFieldDictionary = new Hashtable(fields.Count);
                foreach (IField field in fields)
                {
                    if (field is IUnitizedField)
                    {
                        // Every unitized field is switched to its formatter's display unit; these
                        // are the same field objects as above, so a unit set for a saved filter is
                        // replaced when a formatter is found.
                        string formatterName = ((IDomainField)field).FieldType.NumericFormatterName;
                        NumericFormatter numericFormatter = DomainProject.NumericPresentationManager[formatterName];
                        if (numericFormatter != null)
                        {
                            ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(numericFormatter.DisplayUnit);
                        }
                    }
                    // The indexer overwrites on a repeated name, so the last field with a given
                    // name wins.
                    fieldNameToFieldDictionary[field.Name] = field;
                }
                
                filterContextCollection.AdditionalFilterSQL = webfilter;
                filterContextCollection.AdditionalFilterStringToFieldsMap = fieldNameToFieldDictionary;
            }
            return filterContextCollection;
        }

        /// <summary>
        /// Keys fields by Id; Add throws if the combined supported and result fields contain the
        /// same Id twice.
        /// </summary>
        private IDictionary<int, IField> CreateFieldIdToFieldDictionary(FieldCollection supportedFields)
        {
            IDictionary<int, IField> fieldIdToFieldDictionary = DictionaryLibrary.NewDictionary<int, IField>(supportedFields.Count);
            foreach (IField field in supportedFields)
            {
                fieldIdToFieldDictionary.Add(field.Id, field);
            }
            return fieldIdToFieldDictionary;
        }

        /// <summary>
        /// Checks an element against the table type: an exact match passes, a table type of -2
        /// accepts any element, and otherwise subtypes are checked one of two ways.
        /// </summary>
        private bool IsValidDomainElementType(int elementID, int domainElementTypeID, bool isNodeConnectedPipeFlexTable, IDictionary<int, int> validElementTypeIDs)
        {
            bool result = false;
            if (DomainProject.DomainDataSet.DomainElementTypeID(elementID) == domainElementTypeID)
            {
                result = true;
            }
            else if (domainElementTypeID == -2)
            {
                result = true;
            }
            else if(!isNodeConnectedPipeFlexTable)
            {
                HmIDCollection childTypeIDs = DomainProject.DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeID).SubElementTypes();
                if (childTypeIDs.Count > 0 && childTypeIDs.Contains(DomainProject.DomainDataSet.DomainElementTypeID(elementID)))
                {
                    result = true;
                }
            }
            else
            {
                // Node-connected-pipe tables accept any type in the recursive set built by
                // GetElementIDs, so a grandchild type passes here but not in the branch above.
                result = validElementTypeIDs.ContainsKey(DomainProject.DomainDataSet.DomainElementTypeID(elementID));
            }

            return result;
        }

        #endregion

        #region Private Fields
        /// <summary>
        /// Set once in the constructor and shared by every builder in the factory.
        /// </summary>
        protected IDomainProject DomainProject { get; private set; }
        protected IQueryReportApplicationState QueryApplicationState { get; private set; }

        /// <summary>
        /// Numeric values of FlexTableElementRow.ElementType; the path code accepts only FlexTable
        /// rows as starting points.
        /// </summary>
        private enum FlexTableElementType
        {
            Root = 0,
            Folder = 1,
            FlexTable = 2
        }

        #endregion
    }
}
