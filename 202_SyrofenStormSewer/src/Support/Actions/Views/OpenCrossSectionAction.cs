/*
 * Opens the cross-section viewer for one conduit or culvert element as a modeless window. On
 * execution it records the cross-section feature mark, builds a CrossSectionFormModel from the
 * application model, the parent form model and the element id given at construction, and asks
 * ModelessFormRegistry to show a CrossSectionViewerForm for the current project.
 */
using System;
using Syrofen.Framework.Support.Actions;
using Syrofen.Drawing.Control.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Support.Actions.Views
{
    class OpenCrossSectionAction : FeatureTrackingActionBase<bool,IQueryApplicationState>
    {
        #region Constructors

        public OpenCrossSectionAction(
            IQueryApplicationState queryApplicationState,
            StormSewerParentFormUIModelBase parentForm,
            int elementID)
            : base("OpenCrossSectionAction", queryApplicationState)
        {
            // Both values are only stored here; they are read when ExecuteImpl runs, which may be
            // later.
            ElementID = elementID;            
            ParentFormModel = parentForm;            
        }                
        #endregion

        #region  OpenCrossSectionAction Members


        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // The mark comes from the overridden FeatureTrackingMark property below.
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            Syrofen.StormSewer.Application.CrossSectionFormModel formModel = new CrossSectionFormModel(applicationModel,
               ParentFormModel, ElementID);

            // The form is created inside a delegate, so construction is left to the registry; the
            // project and form type are passed along with it, and the owner window parents the
            // form.
            ModelessFormRegistry.Current.ShowForm(project, typeof(CrossSectionViewerForm), () =>
                 {
                     return new CrossSectionViewerForm(formModel);
                 }, applicationModel.UserInterface.OwnerWindow);
                       

            // Returns true regardless of what the registry did with the form.
            return true;
        }


        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.CrossSection;}
        }
        #endregion
               
        #region Class Properties
        private int ElementID
        { get; set; }

        private StormSewerParentFormUIModelBase ParentFormModel
        { get; set; }
        #endregion
    }
}
