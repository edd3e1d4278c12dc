/*
 * Builds the report generator for an irregular-section editor. It is created with a name, a title,
 * the domain editor model, the name of the collection field holding the section data, and a list
 * of field definitions. NewReportGenerator yields up to two sections in fixed order: a "Roughness"
 * section holding the given field definitions, then a table section for the collection field.
 * Element result reports get an empty section collection.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Application.Editors.IrregularChannelReportEditorModel
{
    public class GenericIrregularSectionReportEditorModel: IrregularSectionReportEditorModel, IReportEditorModelEx
    {
        #region Fields (2)
        /// <summary>
        /// Starts empty and is replaced by the constructor's title, which NewReportGenerator uses
        /// as the report title.
        /// </summary>
        private string m_stringReportTitle = string.Empty;
        private string m_strIrregularChannelCollectionFieldName;
        /// <summary>
        /// Each item is copied into the roughness section in order; a null list makes
        /// NewReportGenerator throw when it iterates.
        /// </summary>
        private IList m_fieldDefinitions;
        #endregion Fields

        #region Constructors (1)

        public GenericIrregularSectionReportEditorModel(
            string name, 
            string reportTitle, 
            IDomainElementEditorModel domainEditorModel,
            string astrIrregularChannelCollectionFieldName,
            IList afieldDefinitions)
            : base(name, domainEditorModel)
        {
            m_stringReportTitle = reportTitle;
            m_strIrregularChannelCollectionFieldName = astrIrregularChannelCollectionFieldName;
            m_fieldDefinitions = afieldDefinitions;
        }
        #endregion Constructors

        #region Public Methods (2)

        /// <summary>
        /// Returns an instance of IReportGenerator.
        /// </summary>
        /// <param name="id">Id of the element.</param>
        /// <returns>IReportGenerator</returns>
        public IReportGenerator NewReportGenerator(int id)
        {
            // The third argument is passed as 0 and the element ID is carried by the generator.
            IReportGenerator reportGenerator = new XtraReportGenerator(Name, ReportTitle, 0, id);

            // The roughness section is filed under the same category as the collection field, so
            // both sections are grouped together.
            IReportSection reportSectionRoughness =
                new XtraReportSection("Roughness", DomainEditorModel.FieldDefinitionNamed(IrregularChannelCollectionFieldName).Category,
                reportGenerator);

            foreach (object o in m_fieldDefinitions)
            {
                reportSectionRoughness.FieldDefinitions.Add(o);
            }

            // An empty field definition list yields no roughness section, and the report then
            // holds only the collection table.
            if (reportSectionRoughness.FieldDefinitions.Count > 0)
            {
                reportGenerator.ReportSections.Add(reportSectionRoughness);
            }

            // The named field must be a collection field definition, otherwise this cast throws.
            ICollectionFieldDefinition collectionFieldDefinition =
                (ICollectionFieldDefinition)DomainEditorModel.FieldDefinitionNamed(IrregularChannelCollectionFieldName);

            IReportSection sectionIrregularSectionCollection =
                new XtraReportCollectionSection(
                    collectionFieldDefinition.Name,
                    collectionFieldDefinition.Label,
                    reportGenerator,
                    collectionFieldDefinition);

            ((ITableReportSection)sectionIrregularSectionCollection).UseColumnWidthInCharacters = true;

            reportGenerator.ReportSections.Add(sectionIrregularSectionCollection);

            return reportGenerator;
        }

        /// <summary>
        /// Gets an instace of IReportSection that gets added
        /// to the Results of an Element report.
        /// </summary>
        /// <param name="ids">List of element ids.</param>
        /// <returns>An IReportSection</returns>
        public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            // Always returns an empty collection, whatever IDs are passed, so this editor adds
            // nothing to element result reports.
            return new ReportSectionCollection();
        }


        #endregion Public Methods

        #region Properties (2)

        private string ReportTitle
        {
            get { return m_stringReportTitle; }
        }

        private string IrregularChannelCollectionFieldName
        {
            get { return m_strIrregularChannelCollectionFieldName; }
            set { m_strIrregularChannelCollectionFieldName = value; }
        }
        #endregion Properties
    }
}
