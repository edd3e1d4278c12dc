using Xunit;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Tests
{
    /// <summary>
    /// What the window's panels and drawing read of a new storm data set (the IxsalioDataSet, as the
    /// storm product's prototype store is made) while a project opens.
    /// </summary>
    public class StormDataSetWindowTests
    {
        // The alternatives tree (146's AlternativesTreeEditorModel) reads each alternative type as an
        // IAlternativeTypeUI; the data set type hides its geometry and topology types through it (136).
        [Fact]
        public void TheAlternativesTreeHidesTheGeometryAlternativeTypeAndShowsThePhysicalOne()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                IDomainDataSetType type = model.Create().DomainDataSetType();
                Assert.True(((IAlternativeTypeUI)type.AlternativeType("HmiDataSetGeometry")).GetHideInUI());
                Assert.False(((IAlternativeTypeUI)type.AlternativeType("Physical")).GetHideInUI());
            }
        }

        // The drawing's controlled-element decoration (142's PredefinedQueries) tells simple from
        // composite control actions and conditions (support types 55 and 56).
        [Fact]
        public void TheControlActionsAndConditionsHaveTheirKind()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                IDomainDataSet dataSet = model.Create();
                Assert.NotNull(dataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager).SupportElementField("ControlActionType"));
                Assert.NotNull(dataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager).SupportElementField("ConditionType"));
            }
        }

        // The drawing's flow arrows (142's DrawingSynchronizerBase) read the link flow direction at the
        // scenario's time step from the active engine's standard result record.
        [Fact]
        public void TheFlowDirectionIsReadPerTimeStep()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                IDomainDataSet dataSet = model.Create();
                int scenarioId = dataSet.ScenarioManager.ActiveScenarioID;
                if (scenarioId == 0)
                    dataSet.ScenarioManager.ActiveScenarioID = scenarioId = dataSet.ScenarioManager.Add();
                IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioId);
                IField flowDirection = dataSet.FieldManager.ResultField("LandaVioion",
                    scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"), "HMIStandardResultRecord");
                Assert.IsAssignableFrom<IResultTimeVariantField>(flowDirection);
            }
        }
    }
}
