/*
 * Builds the summary view model and the printable reports for one alternative type of a scenario
 * comparison. The comparison and alternative type id arrive through UpdateState rather than the
 * constructor. HasResults, the report methods and AlternativeSummaryEditorModel all dereference
 * the comparison, so UpdateState has to run before any of them. Each report starts with statistics
 * sections taken from the lazily built summary editor model. The full report then adds table
 * sections whose editor models come from the AlternativeRecordUserControlModel passed in, and the
 * diff-only report instead lists every differing field in one table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

namespace Syrofen.ScenarioComparison.Application
{
    public class AlternativeSummaryUserControlModel : SyrofenUserControlModel
    {
        #region Fields

        private int                             alternativeTypeID;
        private IDomainProject                  project;
        private IScenarioComparison             comparison;
        private AlternativeSummaryEditorModel   alternativeSummaryEditorModel;
        private AlternativeRecordUserControlModel alternativeRecordUserControlModel;

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Only the project and the record model are stored here; comparison and alternativeTypeID
        /// stay unset until UpdateState.
        /// </summary>
        public AlternativeSummaryUserControlModel(IApplicationModel applicationModel, IDomainProject project, AlternativeRecordUserControlModel altRecUsrCtrlModel)
                : base("AlternativeSummaryUserControlModel", applicationModel)
        {
            this.project = project;
            this.alternativeRecordUserControlModel = altRecUsrCtrlModel;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Produces the statistics sections followed by one table section per model from
        /// GetReportTableEditorModels, so a comparison without results yields only the statistics.
        /// </summary>
        public IReportGenerator GetReportGenerator()
        {
            string reportTitle = TextManager.Current["hsc.info.ReportAlternativeRecordTableSectionTitle",
                this.Project.DomainDataSet.DomainDataSetType().AlternativeType(AlternativeTypeID).Label];
            IReportGenerator rg = new XtraReportGenerator(Name, reportTitle, 0, 0);
            rg.ReportSections.AddRange(GetComparisonStatsReportSections(rg));
            foreach (IDomainElementEditorModel editorModel in GetReportTableEditorModels())
            {
                // An ElementTypeID of 0 leaves the type null, and that section gets an empty
                // title, shows row headers and hides the group header. Typed sections get the type
                // label as title and show the group header instead.
                IDomainElementType domainElementType = (editorModel.ElementTypeID != 0)
                    ? Project.DomainDataSet.DomainDataSetType().DomainElementType(editorModel.ElementTypeID)
                    : null;

                ITableReportSection section = new XtraReportCollectionSection(Name, domainElementType != null ? domainElementType.Label : string.Empty, rg, (ITableEditorModel)editorModel);
                section.AddPageBreak = false;
                section.IsFlexTable = false;
                section.UseBorders = true;
                section.UseColumnWidthInCharacters = true;
                section.UseGroupHeader = true;
                section.WrapTable = true;
                section.IncludeRowHeader = domainElementType == null;
                section.DisplayGroupHeader = domainElementType != null;
                section.UseBookmark = true;

                rg.ReportSections.Add(section);
            }

            return rg;
        }

        /// <summary>
        /// Unlike GetReportGenerator, adds at most two tables: the system record table when system
        /// fields differ, then a single table listing every differing field of every element.
        /// </summary>
        public IReportGenerator GetDiffOnlyReportGenerator()
        {
            string reportTitle = TextManager.Current["hsc.info.ReportAlternativeRecordTableSectionTitle",
                this.Project.DomainDataSet.DomainDataSetType().AlternativeType(AlternativeTypeID).Label];
            IReportGenerator rg = new XtraReportGenerator(Name, reportTitle, 0, 0);
            rg.ReportSections.AddRange(GetComparisonStatsReportSections(rg));

            if (HasResults())
            {
                IScenarioComparisonAlternativeTypeReader reader = this.Comparison.ComparisonResultConnection.GetAlternativeTypeReader(AlternativeTypeID);

                if (reader.GetSystemFields().Count > 0)
                {
                    // -1 is below 1, which GetNewTableEditorModel routes to the system record
                    // table.
                    ITableReportSection sectionSystemRecord = new XtraReportCollectionSection(Name, reportTitle, rg, (ITableEditorModel)AlternativeRecordUserControlModel.GetNewTableEditorModel(-1));
                    sectionSystemRecord.AddPageBreak = false;
                    sectionSystemRecord.IsFlexTable = false;
                    sectionSystemRecord.UseBorders = true;
                    sectionSystemRecord.UseColumnWidthInCharacters = true;
                    sectionSystemRecord.UseGroupHeader = true;
                    sectionSystemRecord.WrapTable = true;
                    sectionSystemRecord.DisplayGroupHeader = false;
                    rg.ReportSections.Add(sectionSystemRecord);
                }

                ITableReportSection section = new XtraReportCollectionSection(Name, reportTitle, rg, GetDiffOnlyReportTableEditorModel());
                section.AddPageBreak = false;
                section.IsFlexTable = false;
                section.UseBorders = true;
                section.UseColumnWidthInCharacters = true;
                section.UseGroupHeader = true;
                section.WrapTable = true;
                section.DisplayGroupHeader = true;
                rg.ReportSections.Add(section);                
            }
                     
            return rg;
        }

        public bool HasResults()
        {
            return Comparison.ComparisonResultConnection.HasResultsForAlternativeType(AlternativeTypeID);
        }

        /// <summary>
        /// Clearing the cached editor model makes the next AlternativeSummaryEditorModel access
        /// rebuild the summary for the new comparison and type.
        /// </summary>
        public void UpdateState(IScenarioComparison comparison, int alternativeTypeID)
        {
            this.comparison = comparison;
            this.alternativeTypeID = alternativeTypeID;
            alternativeSummaryEditorModel = null;
        }

        #endregion

        #region Properties

        public AlternativeSummaryEditorModel AlternativeSummaryEditorModel
        {
            // Built on first use from the current comparison and type id, and kept until
            // UpdateState clears it.
            get 
            {
                if (alternativeSummaryEditorModel == null)
                {
                    alternativeSummaryEditorModel = new AlternativeSummaryEditorModel(new AlternativeSummary(Comparison, Project.DomainDataSet, AlternativeTypeID), Project.NumericPresentationManager);
                }
                return alternativeSummaryEditorModel; 
            }
        }

        private IDomainProject Project
        {
            get { return project; }
        }

        private int AlternativeTypeID
        {
            get { return alternativeTypeID; }
        }

        private IScenarioComparison Comparison
        {
            get { return comparison; }
        }

        private AlternativeRecordUserControlModel AlternativeRecordUserControlModel
        {
            get { return alternativeRecordUserControlModel; }
        }
       
        #endregion

        #region Private methods

        /// <summary>
        /// Returns one section holding the two current alternatives, or two sections when results
        /// exist; the second adds the result alternatives, difference counts, comparison time and
        /// timestamp. For example, without results the array has length 1. The names passed to
        /// FieldDefinitionNamed are property names of AlternativeSummary.
        /// </summary>
        private IReportSection[] GetComparisonStatsReportSections(IReportGenerator generator)
        {
            bool hasResults = HasResults();
            IReportSection[] sectionArr = new IReportSection[hasResults ? 2 : 1];

            IReportSection sectionStats = new XtraReportScenarioSection("Stats", TextManager.Current["hsc.info.ReportCurrentAlternativesSectionTitle"], generator);
            sectionStats.FieldDefinitions.Add(AlternativeSummaryEditorModel.FieldDefinitionNamed("CurrentAlternative1"));
            sectionStats.FieldDefinitions.Add(AlternativeSummaryEditorModel.FieldDefinitionNamed("CurrentAlternative2"));
            sectionArr[0] = sectionStats;

            if (hasResults)
            {
                IReportSection sectionDetail = new XtraReportScenarioSection("Stats", TextManager.Current["hsc.info.ReportComparisonAlternativesSectionTitle"], generator);
                sectionDetail.FieldDefinitions.Add(AlternativeSummaryEditorModel.FieldDefinitionNamed("ResultAlternative1"));
                sectionDetail.FieldDefinitions.Add(AlternativeSummaryEditorModel.FieldDefinitionNamed("ResultAlternative2"));
                sectionDetail.FieldDefinitions.Add(AlternativeSummaryEditorModel.FieldDefinitionNamed("ResultFieldCount"));
                sectionDetail.FieldDefinitions.Add(AlternativeSummaryEditorModel.FieldDefinitionNamed("ResultDomainElementCount"));
                sectionDetail.FieldDefinitions.Add(AlternativeSummaryEditorModel.FieldDefinitionNamed("ResultComparisonTimeInSeconds"));
                sectionDetail.FieldDefinitions.Add(AlternativeSummaryEditorModel.FieldDefinitionNamed("TimeStamp"));
                sectionArr[1] = sectionDetail;
            }

            return sectionArr;
        }

        /// <summary>
        /// Follows the same order as AlternativeRecordUserControlModel.DomainElementTypeIds: the
        /// header's element type ids, with -1 first when system fields differ. Each id becomes one
        /// table editor model, and a comparison with no results gives an empty array.
        /// </summary>
        private ITableEditorModel[] GetReportTableEditorModels()
        {
            if (HasResults() == false)
            {
                return new ITableEditorModel[0];
            }

            IScenarioComparisonAlternativeTypeReader reader = Comparison.ComparisonResultConnection.GetAlternativeTypeReader(AlternativeTypeID);
            HmIDCollection domainElementIds = reader.Header.GetDomainElementTypeIds();
            if (reader.GetSystemFields().Count > 0)
            {
                domainElementIds.Insert(0, -1);
            }

            ITableEditorModel[] tableEditorModels = new ITableEditorModel[domainElementIds.Count];
            for (int i = 0; i < (domainElementIds.Count); i++)
            {
                tableEditorModels[i] = (ITableEditorModel)AlternativeRecordUserControlModel.GetNewTableEditorModel(domainElementIds[i]);
            }
            return tableEditorModels;
        }

        /// <summary>
        /// Turns the per-element field lists into two parallel collections of equal length, with
        /// one entry per differing field. Example: element 7 with fields A and B and element 9 with
        /// field C give ids [7, 7, 9] and fields [A, B, C]. An element with no fields adds nothing.
        /// </summary>
        private ITableEditorModel GetDiffOnlyReportTableEditorModel()
        {
            IScenarioComparisonAlternativeTypeReader reader = Comparison.ComparisonResultConnection.GetAlternativeTypeReader(AlternativeTypeID);
            HmIDCollection domainElementIdsForAlternative = reader.GetElementIDs();

            HmIDCollection domainElementIds = new HmIDCollection(domainElementIdsForAlternative.Count);
            FieldTypeCollection fields = new FieldTypeCollection(domainElementIdsForAlternative.Count);
            foreach (int domainElementId in domainElementIdsForAlternative)
            {
                foreach (IFieldType field in reader.GetFields(domainElementId))
                {
                    domainElementIds.Add(domainElementId);
                    fields.Add(field);
                }                
            }

            // The cast requires the application model to implement IDomainApplicationModel.
            return new ReportAlternativesTableEditorModel(((IDomainApplicationModel)ApplicationModel).DomainElementEventChannel, Project, Comparison, AlternativeTypeID, domainElementIds, fields);
        }

        #endregion
    }
}
