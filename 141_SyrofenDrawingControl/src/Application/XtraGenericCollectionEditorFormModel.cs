/*
 * Collection editor form model whose OpenReport prints the edited collection. It builds a title,
 * then a report generator holding one table section chosen by collection type. It wraps the
 * generator in a report model, runs it alongside a progress form, and opens the result only if the
 * run succeeds. Afterwards it always closes the forms tracked by FormManager.
 */
using System.Globalization;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using TextManager = Syrofen.Support.Support.TextManager;
using MeasureStringDelegate = Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate;

namespace Syrofen.Drawing.Control.Application
{
    public class XtraGenericCollectionEditorFormModel : GenericCollectionEditorFormModel
    {
        public XtraGenericCollectionEditorFormModel(string name, IElementEditorModel elementmodel,
            CollectionDomainFieldDefinition collectionfielddefinition, string helpid, int elementID, int elementTypeID,
            CollectionDomainFieldDefinition acfdreporting) :
            base
                (name, elementmodel, collectionfielddefinition, helpid, elementID, elementTypeID, acfdreporting)
        {
        }

        public override void OpenReport(object aobjectParent)
        {
            // Fills the localized title template with the collection label, element type name,
            // element label and element ID. The ID is formatted with the invariant culture so it
            // does not vary by locale.
            string text = TextManager.Current["CollectionPrintPreviewTitle",
                                              new[]
                                                  {
                                                      CollectionFieldDefinition.Label, DomainElementTypeName,
                                                      DomainElementLabel,
                                                      DomainElementId.ToString(CultureInfo.InvariantCulture)
                                                  }];
            // An element type ID below 1, for example 0, replaces the title with just the
            // collection label.
            if (DomainElementTypeId < 1)
            {
                text = CollectionFieldDefinition.Label;
            }
            IReportGenerator ireportgenerator = new XtraReportGenerator(CollectionFieldDefinition.Name, text, 0,
                                                                        DomainElementId);
            ITableReportSection itablereportsection;
            // Enumerated collections get the enumerated section, and every other collection type
            // gets the general collection section.
            switch (CollectionFieldDefinition.CollectionType)
            {
                case CollectionType.Enumerated:
                    itablereportsection = new XtraReportEnumeratedCollectionSection(CollectionFieldDefinition.Name,
                                                                                    CollectionFieldDefinition.Label,
                                                                                    ireportgenerator,
                                                                                    CollectionFieldDefinition);
                    break;
                default:
                    itablereportsection = new XtraReportCollectionSection(CollectionFieldDefinition.Name,
                                                                          CollectionFieldDefinition.Label,
                                                                          ireportgenerator,
                                                                          CollectionFieldDefinition);
                    break;
            }
            // Column widths are given in characters rather than another unit.
            itablereportsection.UseColumnWidthInCharacters = true;
            ireportgenerator.ReportSections.Add(itablereportsection);
            ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
            reportGeneratorCollection.Add(ireportgenerator);
            // The report model is disposed when this block ends, after the report opens, fails to
            // run or throws.
            using (
                ReportModelBase reportModelBase =
                    new XtraGenericReportModel(ProjectApplicationModel.ProjectManager.CurrentProject,
                                               reportGeneratorCollection))
            {
                // The as cast assigns null when the inherited value is not this
                // MeasureStringDelegate type.
                reportModelBase.MeasureStringDelegate = MeasureStringDelegate as MeasureStringDelegate;
                var eyeCandyProgressForm =
                    new EyeCandyProgressForm(reportModelBase, DomainApplicationModel.UserInterface.OwnerWindow);
                try
                {
                    // The report is opened only when RunReport returns true; otherwise nothing is
                    // shown.
                    if (reportModelBase.RunReport())
                    {
                        reportModelBase.OpenReport(new object[0]);
                    }
                }
                finally
                {
                    // Runs whether the report succeeded or threw, and before the report model is
                    // disposed.
                    FormManager.Current.CloseAll();
                }
            }
        }
    }
}
