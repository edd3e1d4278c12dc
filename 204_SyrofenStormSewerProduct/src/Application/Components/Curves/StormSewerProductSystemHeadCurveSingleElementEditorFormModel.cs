/*
 * Supplies a single-element system head curve editor form model whose numerical engine comes from
 * the active scenario. Each time the engine is read, the current project's composite engine is
 * looked up by type name and asked for the engine of the active scenario.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Mapping.Support;

namespace Syrofen.StormSewerProduct.Application.Components.Curves
{
    public class StormSewerProductSystemHeadCurveSingleElementEditorFormModel : SystemHeadCurveSingleElementEditorFormModel
    {
        public StormSewerProductSystemHeadCurveSingleElementEditorFormModel(IApplicationModel aapplicationModel, GeneralCurveElementBase currentElement, IFeatureManager featureManager) : base(aapplicationModel, currentElement, featureManager)
        {
        }

        public override INumericalEngine NumericalEngine
        {
            get
            {
                // The direct cast throws InvalidCastException if the engine registered under this
                // type name is not composite.
                ICompositeNumericalEngine compositeNumericalEngine = (ICompositeNumericalEngine)((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.NumericalEngine(NumericalEngineTypeName);
                // Nothing is cached, so a change of active scenario shows up on the next read.
                return compositeNumericalEngine.GetActiveNumericalEngine(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
        }
    }
}
