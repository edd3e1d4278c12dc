/*
 * Specializes the base trials list view model so its engine type name comes from whichever engine
 * the composite product engine has active for the current scenario, rather than from a fixed
 * string.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

using Syrofen.Calculations.Support;
using Syrofen.Calculations.GravityDerived;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    public class ConvexTrialsListViewEditorModel : Syrofen.Water.Forms.EditorModel.Scenarios.TrialsListViewEditorModel
    {
        public ConvexTrialsListViewEditorModel(IObjectListManager objectListManager, NumericPresentationManager npm, IDomainDataSet domainDataSet, int subnetworkID) :
            base(objectListManager, npm, domainDataSet, subnetworkID) { }

        protected override string NumericalEngineTypeName
        {
            get
            {
                // Read on every access, so switching the active scenario changes the engine name
                // reported.
                int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
                // The cast throws InvalidCastException unless the engine registered under this key
                // derives from CompositeNumericalEngineBase.
                return ((CompositeNumericalEngineBase)(DomainDataSet.NumericalEngine("IxsalioProductEngine"))).GetActiveNumericalEngine(
                    scenarioID).NumericalEngineTypeName;
            }
        }
    }
}
