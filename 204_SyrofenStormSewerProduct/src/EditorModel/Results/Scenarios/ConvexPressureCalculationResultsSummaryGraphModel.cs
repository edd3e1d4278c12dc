/*
 * Specializes the base pressure results summary graph model so it looks up its calculation options
 * under one fixed engine type name, passing every constructor argument to the base unchanged.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

using Syrofen.Calculations.Support;
using Syrofen.Calculations.GravityDerived;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    public class ConvexPressureCalculationResultsSummaryGraphModel : Syrofen.Water.Forms.EditorModel.Scenarios.PressureCalculationResultsSummaryGraphModel
    {
        public ConvexPressureCalculationResultsSummaryGraphModel(IDomainApplicationModel domainApplicationModel,
            IDomainDataSet domainDataSet, GraphElement graphElement, NumericPresentationManager numericPresentationManager,
            FieldCollection availableFieldCollection, int subnetworkID) :
            base(domainApplicationModel, domainDataSet, graphElement, numericPresentationManager, availableFieldCollection, subnetworkID) { }

        /// <summary>
        /// Fixed engine key; the CalculationOptionsManager getter below reads it, so changing this
        /// name also changes which options manager is looked up.
        /// </summary>
        protected override string NumericalEngineTypeName { get { return "IxsalioProductEngine"; } }

        protected override ICalculationOptionsManager CalculationOptionsManager
        {
            // Fetched from the scenario manager on each access rather than cached, so it reflects
            // the dataset's state when called.
            get { return DomainDataSet.ScenarioManager.CalculationOptionsManager(NumericalEngineTypeName); }
        }
    }
}
