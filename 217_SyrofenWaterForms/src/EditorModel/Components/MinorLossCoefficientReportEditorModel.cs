/*
 * Builds a report-only editor model for one minor-loss coefficient element. The constructor puts
 * the given id into the element id collection and then sets the position. The report is narrower
 * than the base version: a single details section that lists the identity fields together with the
 * loss type and coefficient, and no library-status section.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Domain.LibraryObjects;

using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Adapting;

using Syrofen.Drawing.Control.EditorModel;
using Syrofen.Drawing.Control.Adapting;

using Syrofen.Framework.Windows.Forms.XtraReports.Support;

using Syrofen.Water.Forms.Support;
using Syrofen.Water.Forms.Support.Components;

namespace Syrofen.Water.Forms.EditorModel.Components
{
    public class MinorLossCoefficientReportEditorModel : MinorLossCoefficientEditorModelBase
    {
        public MinorLossCoefficientReportEditorModel(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, Syrofen.Framework.Support.UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project, int id)
            : base(manager, npm, channel, undomanager, aapplicationmodel, project)
        {
            // The id is added before InitializePosition runs, so positioning sees the element this
            // report is built for.
            ElementIds.Add(id);
            InitializePosition();
        } 

        // IReportEditorModelEx
        public override IReportGenerator NewReportGenerator(int elementId)
        {
            // Uses the same title lookup as the base, built from the localized type name and the
            // element label.
            IReportGenerator generatorMain = new XtraReportGenerator(Name, TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], ElementLabel], 0, elementId);

            IReportSection sectionElementDetails = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], generatorMain);
            sectionElementDetails.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
            sectionElementDetails.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
            sectionElementDetails.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
            // Loss type comes before the coefficient here, and both sit in the details section
            // instead of a section of their own.
            sectionElementDetails.FieldDefinitions.Add(FieldDefinitionNamed("HmiMinorLossType"));
            sectionElementDetails.FieldDefinitions.Add(FieldDefinitionNamed("HmiMinorLossCoefficient"));
            generatorMain.ReportSections.Add(sectionElementDetails);

            return generatorMain;
        }

        protected override void InitializeElementIds()
        {
            // Replaces the base initialization with an empty HmIDCollection; the constructor then
            // adds its single id to it.
            ElementIds = new HmIDCollection();
        } 
    }
}
