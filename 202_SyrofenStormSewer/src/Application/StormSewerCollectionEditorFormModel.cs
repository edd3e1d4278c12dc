/*
 * Edits a storm sewer collection field and prints it as a one-section report. OpenReport builds a
 * report generator titled from localized text. It adds a table section chosen by the field's
 * collection type and wraps the generator in a report model. The report runs under a progress form
 * and opens only if it succeeds. All forms are closed afterward, whether or not an exception
 * occurs.
 */
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Support.User;

using Syrofen.Support.Support;

using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.Collections;

namespace Syrofen.StormSewer.Application
{
    public class StormSewerCollectionEditorFormModel : GenericCollectionEditorFormModel
    {
        public StormSewerCollectionEditorFormModel(string name, IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition, string helpid, int elementID, int elementTypeID, CollectionDomainFieldDefinition acfdreporting) :
            base(name, elementmodel, collectionfielddefinition, helpid, elementID, elementTypeID, acfdreporting)
        {
        }

        public override void OpenReport(object aobjectParent)
        {
            // The title is localized from "CollectionPrintPreviewTitle", filled with the print
            // preview text, element type name, label and ID. The ID is formatted with the
            // invariant culture, so element 42 always shows as "42".
            IReportGenerator report = new XtraReportGenerator(CollectionFieldDefinition.Name, TextManager.Current[@"CollectionPrintPreviewTitle", TextManager.Current[@"PrintPreview"], DomainElementTypeName, DomainElementLabel, DomainElementId.ToString(CultureInfo.InvariantCulture)], 0, DomainElementId);
            ITableReportSection section;

            // The field's value must be an ITableEditorModel, or this cast throws before any
            // report is built.
            ITableEditorModel tableModel = (ITableEditorModel)CollectionFieldDefinition.Value;
            
            // Enumerated collections get the enumerated section type. Every other collection type
            // falls through to the general collection section.
            switch (CollectionFieldDefinition.CollectionType)
            {
                case CollectionType.Enumerated:
                    section = new XtraReportEnumeratedCollectionSection(CollectionFieldDefinition.Name,
                                                                             CollectionFieldDefinition.Label, report, tableModel);
                    break;
                default:
                    section = new XtraReportCollectionSection(CollectionFieldDefinition.Name,
                                                                   CollectionFieldDefinition.Label, report, tableModel);
                    break;
            }

            // Column widths are measured in characters only when a measure-string delegate exists
            // to size the text.
            section.UseColumnWidthInCharacters = MeasureStringDelegate != null;
            
            report.ReportSections.Add(section);
            ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
            reportGenerators.Add(report);

            using (XtraGenericReportModel editormodel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators))
            {
                EyeCandyProgressForm progressform = new EyeCandyProgressForm(editormodel, DomainApplicationModel.UserInterface.OwnerWindow);
                try 
                {
                    // Copies this form's delegate into the report model only when the model has
                    // none. A delegate the model already holds is kept.
                    if (editormodel.MeasureStringDelegate == null && MeasureStringDelegate != null && MeasureStringDelegate is MeasureStringDelegate)
                    {
                        editormodel.MeasureStringDelegate = (MeasureStringDelegate)MeasureStringDelegate;
                    }

                    if (editormodel.RunReport())
                    {
                        editormodel.OpenReport();
                    }
                }
                finally
                {
                    // Runs even when RunReport throws, so the progress form and any other forms
                    // tracked by FormManager are closed.
                    FormManager.Current.CloseAll();
                }
             
            }
        }
    }
}
