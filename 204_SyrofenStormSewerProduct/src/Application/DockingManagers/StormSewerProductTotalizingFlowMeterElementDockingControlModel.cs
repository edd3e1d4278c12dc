/*
 * Supplies storm sewer product editor forms for totalizing flow meters and reports whether the
 * active solver supports them. Both factory overloads build the same form type from the domain
 * application model, feature manager and lock context. They differ only in the element passed: one
 * is looked up by list position, the other is the list's current element. IsCurrentSolverSupported
 * finds the active scenario of the current project and compares that scenario's numerical engine
 * name with one fixed name.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Application.Components.Curves;
using Syrofen.Water.Forms.Application.Components.Curves;

namespace Syrofen.StormSewerProduct.Application.DockingManagers
{
    public class StormSewerProductTotalizingFlowMeterElementDockingControlModel : TotalizingFlowMeterElementDockingControlModel
    {
        #region Constructors
        public StormSewerProductTotalizingFlowMeterElementDockingControlModel(IDomainApplicationModel adomainApplicationModel, IFeatureManager afeatureManager)
            : base(adomainApplicationModel, afeatureManager)
        {
        }
        #endregion Constructors

        #region Methods
        public override TotalizingFlowMeterSingleElementEditorFormModel NewTotalizingFlowMeterSingleElementEditorFormModel(int position, bool allowSave)
        {
            return new StormSewerProductTotalizingFlowMeterSingleElementEditorFormModel(allowSave, TotalizingFlowMeterListViewModel.TotalizingFlowMeterElementAt(position), DomainApplicationModel, FeatureManager, ApplicationLockContext);
        }

        public override TotalizingFlowMeterSingleElementEditorFormModel NewTotalizingFlowMeterSingleElementEditorFormModel(bool allowSave)
        {
            return new StormSewerProductTotalizingFlowMeterSingleElementEditorFormModel(allowSave, TotalizingFlowMeterListViewModel.CurrentElement, DomainApplicationModel, FeatureManager, ApplicationLockContext);
        }

        public override bool IsCurrentSolverSupported()
        {
            const string GVFPressureEngine = "GVFPressureEngine";
            // The 'as' cast yields null for a non-domain project, and reading DomainDataSet then
            // throws NullReferenceException.
            var domainDataSet = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            int scenarioId = domainDataSet.ScenarioManager.ActiveScenarioID;
            string solverEngineName = ActiveEngineLibrary.GetActiveNumericalEngineName(domainDataSet, scenarioId);
            
            // The string comparison is ordinal and case-sensitive, so any other engine name, or
            // null, gives false.
            return solverEngineName == GVFPressureEngine;
        }
            
        #endregion Methods
    }
    // end StormSewerProductTotalizingFlowMeterElementDockingControlModel
}
