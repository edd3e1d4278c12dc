/*
 * Collects taps into one TapScenario and runs the "GravityDerivedEngine" numerical engine with
 * that scenario as its only element, so LoadTap calls must come before RunUpdate.
 */
namespace Syrofen.Domain.StormSewer.Library.TapNode
{

    public class DerivedTapEngineRunner
    {
        private IDomainDataSet _DataSet;
        private int _ScenarioID;
        private TapScenario _TapScenario;

        
        /// <summary>
        /// The active scenario ID is read once here, so a later change of active scenario does not
        /// affect this runner.
        /// </summary>
        public DerivedTapEngineRunner(IDomainDataSet dataSet, TapScenario.TapScenarioUpdateType updateType)
            :this(dataSet.ScenarioManager.ActiveScenarioID, dataSet, updateType)
        {
        }


        public DerivedTapEngineRunner(int scenarioID, IDomainDataSet dataSet, TapScenario.TapScenarioUpdateType updateType)
        {
            _ScenarioID = scenarioID;
            _DataSet = dataSet;
            _TapScenario = new TapScenario(scenarioID, updateType);
        }

        public void LoadTap(int tapID, double elevation)
        {
            _TapScenario.AddTapToUpdate(tapID, elevation);
        }

        public void LoadTap(int tapID)
        {
            _TapScenario.AddTapToUpdate(tapID);
        }


        public void RunUpdate()
        {
            // Taps loaded earlier stay in the scenario, because this class never empties its list
            // between runs.
            var col = new ModelingElementCollection(1);
            col.Add(_TapScenario);
            GetGravityEngine().Run(col);
        }

        private INumericalEngine GetGravityEngine()
        {
            return _DataSet.NumericalEngine("GravityDerivedEngine");
        }
    }
}
