using System;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

// The model that ties the criticality form to the drawing, which OpenCriticalityAction builds:
// the action hands it the feature manager and layout controller, then the form
// (SetCriticalityUserInterface); a segment chosen in the form is selected in the drawing.
namespace Syrofen.Water.Forms.Support.Actions.Analysis
{
    public class CriticalityComponentModel
    {
        public CriticalityComponentModel(ICriticalitySegmentationModel criticalitySegmentationModel, IDomainApplicationModel applicationModel,
            IFeatureManager featureManager, LayoutControllerBase layoutController)
        {
            CriticalitySegmentationModel = criticalitySegmentationModel;
            ApplicationModel = applicationModel;
            FeatureManager = featureManager;
            LayoutController = layoutController;
        }

        #region Properties

        public ICriticalitySegmentationModel CriticalitySegmentationModel { get; private set; }

        public IDomainApplicationModel ApplicationModel { get; private set; }

        public IFeatureManager FeatureManager { get; private set; }

        public LayoutControllerBase LayoutController { get; private set; }

        public CriticalityParentForm CriticalityUserInterface { get; private set; }

        /// <summary>
        /// The segment last selected in the drawing; 0 when none.
        /// </summary>
        public int HighlightedSegmentID { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Hands the form to this model once both exist; the segment the form selects is then
        /// selected in the drawing. A form handed before is let go.
        /// </summary>
        public void SetCriticalityUserInterface(CriticalityParentForm form)
        {
            if (CriticalityUserInterface != null)
            {
                CriticalityUserInterface.SegmentSelected -= HandleSegmentSelected;
            }
            CriticalityUserInterface = form;
            if (form != null)
            {
                form.SegmentSelected += HandleSegmentSelected;
            }
        }

        /// <summary>
        /// Selects the segment's elements in the drawing (replacing the selection) and redraws.
        /// </summary>
        public void HighlightSegment(int segmentID)
        {
            HighlightedSegmentID = segmentID;
            IDomainProject project = ApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            if (FeatureManager == null || project == null)
            {
                return;
            }

            FeatureManager.CreateSelection(new SelectionSetItemCollection(), project);
            FeatureManager.AddToSelection(CriticalitySegmentationModel.SegmentElementIDs(segmentID), project);

            if (LayoutController != null)
            {
                LayoutController.RefreshDrawing();
            }
        }

        #endregion

        #region Private Methods

        private void HandleSegmentSelected(object sender, CriticalitySegmentEventArgs e)
        {
            HighlightSegment(e.SegmentID);
        }

        #endregion
    }
}
