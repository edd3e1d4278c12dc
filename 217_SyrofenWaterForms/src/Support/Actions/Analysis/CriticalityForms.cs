// Written for the build: the criticality form, its form model and its component model, which
// OpenCriticalityAction builds and which no file of the first commit declares (the criticality
// screens themselves are not in it). They hold only what the action hands them: the models and
// services it passes in, and the form the component model is given once both exist.
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Support;

namespace Syrofen.Water.Forms.Support.Actions.Analysis
{
    public class CriticalityComponentModel
    {
        public CriticalityComponentModel(ICriticalitySegmentationModel segmentationModel, IDomainApplicationModel applicationModel, IFeatureManager featureManager, LayoutControllerBase layoutController)
        {
            SegmentationModel = segmentationModel;
            ApplicationModel = applicationModel;
            FeatureManager = featureManager;
            LayoutController = layoutController;
        }

        public void SetCriticalityUserInterface(CriticalityParentForm userInterface)
        {
            UserInterface = userInterface;
        }

        public ICriticalitySegmentationModel SegmentationModel { get; private set; }
        public IDomainApplicationModel ApplicationModel { get; private set; }
        public IFeatureManager FeatureManager { get; private set; }
        public LayoutControllerBase LayoutController { get; private set; }
        public CriticalityParentForm UserInterface { get; private set; }
    }

    public class CriticalityParentFormModel : SyrofenFormModel
    {
        public CriticalityParentFormModel(ICriticalitySegmentationModel segmentationModel, IDomainApplicationModel applicationModel, CriticalityComponentModel componentModel)
            : base("CriticalityParentFormModel", applicationModel)
        {
            SegmentationModel = segmentationModel;
            ComponentModel = componentModel;
        }

        public ICriticalitySegmentationModel SegmentationModel { get; private set; }
        public CriticalityComponentModel ComponentModel { get; private set; }
    }

    public class CriticalityParentForm : SyrofenModelessForm
    {
        public CriticalityParentForm(CriticalityParentFormModel formModel)
            : base(formModel)
        {
        }
    }
}
