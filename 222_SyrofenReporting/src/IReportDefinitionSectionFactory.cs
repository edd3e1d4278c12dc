/*
 * Declares the contract for building report definition sections. Each method takes the identifiers
 * and layout settings for one kind of section and returns an IList of IReportDefinitionSection, so
 * one request can yield several sections. Callers pick the overload whose parameters match the
 * settings they hold.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Reporting
{
    public interface IReportDefinitionSectionFactory
    {
        /// <summary>
        /// These NewSection overloads differ only in which identifiers they accept: scenario,
        /// element, element type, selection set and time step index. They let the section named by
        /// name be narrowed as far as the caller's data allows.
        /// </summary>
        IList<IReportDefinitionSection> NewSection(string name);
        IList<IReportDefinitionSection> NewSection(string name, int scenarioID);
        IList<IReportDefinitionSection> NewSection(string name, int scenarioID, int elementID);

        IList<IReportDefinitionSection> NewSection(string name, int scenarioID, int domainElementTypeID, 
            int selectionSetID, int timeStepIndex);

        IList<IReportDefinitionSection> NewSection(string name, int scenarioID, int domainElementTypeID, 
            int elementID, int selectionSetID, int timeStepIndex);

        IList<IReportDefinitionSection> NewSection(string name, int scenarioID, int selectionSetID, 
            int timeStepIndex);

        /// <summary>
        /// Flex table and map view sections take their time step as whole seconds in an int, while
        /// the transient profile methods below take it as a double.
        /// </summary>
        IList<IReportDefinitionSection> NewFlexTableSections(string label, string path, int scenarioID, 
            int selectionSetID, int timeStepsInSeconds, FlexTableType flexTableType);

        IList<IReportDefinitionSection> NewMapViewSections(string label, string path, int scenarioID,
                                                              string symbologyDefinition,
                                                              double widthOfPageFactor, 
                                                              ReportingAlignment alignment,
                                                              bool useBorder,
                                                              int timeStepInSeconds);

        /// <summary>
        /// Every graph-producing method here has a table counterpart that takes the same
        /// identifiers but no width-of-page factor, aspect ratio or alignment, so both can be built
        /// from one set of IDs.
        /// </summary>
        IList<IReportDefinitionSection> NewTRVProfileSections(int scenarioID, int profileID, int graphType, string aspectRatio,
            double widthOfPageFactor, ReportingAlignment alignment, double timeStepInSeconds);

        IList<IReportDefinitionSection> NewTRVProfileTableSection(int scenarioID, int profileID, int graphType,
            double timeStepInSeconds);

        IList<IReportDefinitionSection> NewGraphSection(string label, string path, int scenarioID, 
            double widthOfPageFactor, string aspectRatio, ReportingAlignment alignment);

        IList<IReportDefinitionSection> NewTRVTimeHistoryGraphSection(
            int scenarioID, double widthOfPageFactor, string aspectRatio, 
            ReportingAlignment alignment, int pipeID, int nodeID,
            int graphType, HmIDCollection additionalScenarioIDs);

        IList<IReportDefinitionSection> NewTRVExtendedNodeGraphSection(
            int scenarioID, double widthOfPageFactor, 
            string aspectRatio, ReportingAlignment alignment,
            int nodeID, int graphTypee, HmIDCollection additionalScenarioIDs);

        IList<IReportDefinitionSection> NewDataTableSection(string label, string path, int scenarioID);

        IList<IReportDefinitionSection> NewTRVTimeHistoryDataTableSection(int scenarioID,
            int pipeID, int nodeID, int graphTypee,
            HmIDCollection additionalScenarioIDs);

        IList<IReportDefinitionSection> NewTRVExtendedDataDataTableSection(int scenarioID,
            int nodeID, int graphTypee,
            HmIDCollection additionalScenarioIDs);

        /// <summary>
        /// fieldNames is a single string, so several fields must be packed into it in whatever form
        /// the implementation parses.
        /// </summary>
        IList<IReportDefinitionSection> NewElementGraphSection(int elementID, int scenarioID, 
            string fieldNames, double widthOfPageFactor, string aspectRatio, 
            ReportingAlignment alignment);

        IList<IReportDefinitionSection> NewElementDataTableSection(int elementID, int scenarioID, string fieldNames);
    }
}
