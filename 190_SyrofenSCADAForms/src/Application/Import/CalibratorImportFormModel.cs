/*
 * Form model for importing calibrator data into one study. It supplies ImportFormModelBase with a
 * calibrator editor model and a calibrator import element, the element being built from the
 * current project and the stored study id. After an import it announces the new calibration field
 * data snapshot on the support element event channel. The two typed properties downcast the base's
 * shared ImportEditorModel and ImportElement, and they return null if those hold another type.
 */
namespace Syrofen.SCADA.Forms.Application.Import
{
    using Syrofen.Framework.Application;
    using SCADA.Forms.EditorModel.Import;
    using SCADA.Forms.Manager.Import;
    using SCADA.Domain.Application.Import;

    public class CalibratorImportFormModel : ImportFormModelBase
    {
        public CalibratorImportFormModel(string name, IApplicationModel applicationModel, int studyId)
            : base(name, applicationModel)
        {
            // Kept so NewImportElement can pass the study to every import element it creates.
            StudyId = studyId;
        }

        public override void InitializeSCADAImporter()
        {
            // The importer comes from the current ImportElement, so that element must exist before
            // this is called.
            Importer = ImportElement.NewInitializedSCADAImporter();
        }

        protected override ImportEditorModelBase NewImportEditorModel()
        {
            // Binds to the typed element through CalibratorImportElement, which is null if
            // ImportElement is not a calibrator element.
            return new CalibratorImportEditorModel("CalibratorImportEditorModel", this.CalibratorImportElement);
        }

        protected override ImportElementBase NewImportElement()
        {
           return new CalibratorImportElement((IDomainProject)AssociatedProject, this.ApplicationDescription, StudyId);
        }

        protected override void AfterImport(ImportElementBase importElement, ImportStatistics importStatistics)
        {
            CalibratorImportElement calibratorImportElement = (CalibratorImportElement)importElement;

            // The snapshot's support element type id is looked up so that listeners get the
            // notification under the right element type.
            int calibratorDataSnapshotElementTypeId = this.DomainDataSet.SupportElementTypeID(calibratorImportElement.CalibrationFieldDataSnapshotId);

            // Capacity 1, because only the single snapshot created by this import is reported.
            Syrofen.Support.Support.HmIDCollection calibratorDataSnapshotIdCollection = new Syrofen.Support.Support.HmIDCollection(1);
            calibratorDataSnapshotIdCollection.Add(calibratorImportElement.CalibrationFieldDataSnapshotId);

            DomainApplicationModel.SupportElementEventChannel.NotifyElementsAdded(calibratorDataSnapshotElementTypeId, calibratorDataSnapshotIdCollection, (IDomainProject)this.AssociatedProject);
        }

        public CalibratorImportEditorModel CalibratorImportEditorModel
        {
            get
            { 
                return this.ImportEditorModel as CalibratorImportEditorModel;
            }
        }

        public CalibratorImportElement CalibratorImportElement
        {
            get
            {
                return this.ImportElement as CalibratorImportElement;
            }
        }

        public override string HelpId
        {
            get
            {
                return "80049";
            }
        }

        private int StudyId { get; set; }
    }
}
