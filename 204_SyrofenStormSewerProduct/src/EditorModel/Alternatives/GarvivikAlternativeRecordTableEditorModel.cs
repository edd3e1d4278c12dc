/*
 * Lets the Garvivik alternative record table act as its own report source. NewReportGenerator
 * reads the record's label by id, builds a subtitle and attaches one table section that draws its
 * data from this model. ReportFieldDefinitions gives the report every field definition unchanged.
 * Name and ReportTypeKey return the same fixed key, and ElementLabel is the localized text for
 * that key.
 */
using Syrofen.Framework.Manager;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewerProduct.EditorModel.Alternatives
{
    /// <summary>
    /// Table editor model for Garvivik alternative records that can also print the table as a
    /// report.
    /// </summary>
    public class GarvivikAlternativeRecordTableEditorModel : AlternativeRecordTableEditorModelBase, IReportEditorModelEx
    {
        public GarvivikAlternativeRecordTableEditorModel(ITableEditorModel tableEditorModel, IAlternative alternative, IDomainElementType domainElementType, IModelingElementManager manager,
            NumericPresentationManager numericPresentationManager, UndoManager undoManager, DomainElementEventChannel domainEventChannel, Framework.Application.IDomainProject project)
            : base(tableEditorModel, alternative, domainElementType, manager, numericPresentationManager, undoManager, domainEventChannel, project)
        {
        }

        #region IReportGenerator Members

        public IReportGenerator NewReportGenerator(int id)
        {
            // The label is read by record id through the manager's "Label" field, and the value
            // must be a string for the cast to work.
            IField field = Manager.ModelingElementField("Label");
            string label = (string)field.GetValue(id);

            // The subtitle gets three values in order: the element type label, the id formatted
            // with the invariant culture, and the record label.
            string subTitle = TextManager.Current["AlternativeEditorModelLabel", new string[] { DomainElementType.Label,id.ToString(CultureInfo.InvariantCulture), label }];
            IReportGenerator reportGenerator = new XtraReportGenerator(this.Name, subTitle);

            // The section is given this model as its data source, so its columns come from this
            // table's field definitions.
            ITableReportSection tableReportSection = new XtraReportCollectionSection(Name, subTitle, reportGenerator, this);

            // There is one section with no page break before it. Wide tables wrap, and group
            // headers are shown.
            tableReportSection.AddPageBreak = false;
            tableReportSection.IsFlexTable = false;
            tableReportSection.UseBorders = true;
            tableReportSection.UseColumnWidthInCharacters = true;
            tableReportSection.UseGroupHeader = true;
            tableReportSection.WrapTable = true;
            tableReportSection.DisplayGroupHeader = true;
            reportGenerator.ReportSections.Add(tableReportSection);

            return reportGenerator;
        }

        #endregion

        #region IReportEditorModelEx Members

        public System.Collections.IList ReportFieldDefinitions()
        {
            // This returns the live FieldDefinitions list itself, not a filtered copy.
            return FieldDefinitions;
        }

        /// <summary>
        /// Alternative records have no element results (as 202's alternative record tables).
        /// </summary>
        public Syrofen.Framework.Support.ReportSectionCollection NewElementResultsReportSection(Syrofen.Support.Support.HmIDCollection ids)
        {
            return new Syrofen.Framework.Support.ReportSectionCollection();
        }

        #endregion

        #region INamable Members

        public string ElementLabel
        {
            // Renaming ReportTypeKey also needs a matching text entry, or this label lookup uses
            // the new key.
            get { return TextManager.Current[ReportTypeKey]; }
        }

        public string ReportTypeKey
        {
            get
            { return "GarvivikAlternativeRecordTableEditorModel"; }
        }

        public string Name
        {
            get
            {
                // Name and ReportTypeKey are the same, so the report generator's name and its type
                // key always match.
                return ReportTypeKey;
            }
        }

        #endregion
    }
}
