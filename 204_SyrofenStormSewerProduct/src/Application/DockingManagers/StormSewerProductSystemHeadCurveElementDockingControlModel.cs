/*
 * Swaps in the storm sewer product's single-element editor form for system head curves, and leaves
 * all other behaviour to the base docking control model. The form shares this model's domain
 * application model and feature manager.
 */
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Application.Components.Curves;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.EditorModel.Components.Curves;

namespace Syrofen.StormSewerProduct.Application.DockingManagers
{
    public class StormSewerProductSystemHeadCurveElementDockingControlModel : SystemHeadCurveElementDockingControlModel
    {
        #region Constructors
        public StormSewerProductSystemHeadCurveElementDockingControlModel(IDomainApplicationModel domainApplicationModel, IFeatureManager featureManager)
            : base(domainApplicationModel, featureManager)
        {
        }
        #endregion Constructors

        #region Methods
        public override SystemHeadCurveSingleElementEditorFormModel NewSystemHeadCurveSingleElementEditorFormModel()
        {
            // The current element is read at call time, so the form opens on whichever curve is
            // selected at that moment.
            return new StormSewerProductSystemHeadCurveSingleElementEditorFormModel(DomainApplicationModel, SystemHeadCurveListViewModel.CurrentElement, FeatureManager);
        }
        #endregion Methods
    }
    // end StormSewerProductSystemHeadCurveElementDockingControlModel
}
