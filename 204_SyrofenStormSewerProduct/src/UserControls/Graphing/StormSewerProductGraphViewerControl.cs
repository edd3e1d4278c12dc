/*
 * Feeds a graph viewer with scenario results from whichever sub-engine that scenario's calculation
 * options select. Both overrides first resolve the engine name through
 * GetActiveNumericalEngineName. One then asks the scenario for that engine's result manager; the
 * other asks the data set for the engine itself and returns its result data connection.
 */
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Drawing.Windows.Forms.Components;

namespace Syrofen.StormSewerProduct.UserControls.Graphing
{
    public class StormSewerProductGraphViewerControl : GraphViewerControl
    {
        public StormSewerProductGraphViewerControl() : base()
        {
        }

        protected override IResultManager GetResultManager(int scenarioID)
        {
            string subEngineName = GetActiveNumericalEngineName(scenarioID);
            IScenario currentScenario = (IScenario)Project.DomainDataSet.ScenarioManager.Element(scenarioID);
            // The result manager is keyed by engine name on the scenario, so each scenario yields
            // results of its own selected engine.
            return currentScenario.ResultManager(subEngineName);
        }

        protected override IResultDataConnection GetResultDataConnection(int scenarioID)
        {
            string subEngineName = GetActiveNumericalEngineName(scenarioID);

            IScenario currentScenario = (IScenario)Project.DomainDataSet.ScenarioManager.Element(scenarioID);
            // Unlike GetResultManager, the connection comes from the engine held by the data set,
            // not from the scenario.
            INumericalEngine stormCalculationEngine = Project.DomainDataSet.NumericalEngine(subEngineName);
            return stormCalculationEngine.ResultDataConnection;
        }

        /// <summary>
        /// Reads which sub-engine the scenario's "IxsalioProductEngine" calculation options select
        /// and maps its type id to an engine name. Any id that matches none of the three known
        /// engine types falls back to "CivilStormDynamicEngine".
        /// </summary>
        private string GetActiveNumericalEngineName( int scenarioID )
        {
            IScenario currentScenario = (IScenario)Project.DomainDataSet.ScenarioManager.Element( scenarioID );

            //Get option field 
            string engineName = "IxsalioProductEngine";
            // The scenario points at one options record of this engine; that id selects the row
            // whose field value is read below.
            int calcOptionsID = currentScenario.CalculationOptionsID( engineName );
            ICalculationOptionsManager engineManager = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager( engineName );
            IField field = engineManager.CalculationOptionsField( "HmiActiveSubNumericalEngine" );
            int subEngineID = (int)field.GetValue( calcOptionsID );

            string subEngineName = "CivilStormDynamicEngine";

            // The three type ids are looked up again on every call, not cached.
            int dynamicID = Project.DomainDataSet.DomainDataSetType( ).NumericalEngineType( "CivilStormDynamicEngine" ).Id;
            int pressureID = Project.DomainDataSet.DomainDataSetType( ).NumericalEngineType( "GVFPressureEngine" ).Id;
            int gvfID = Project.DomainDataSet.DomainDataSetType( ).NumericalEngineType( "GVFEngine" ).Id;

            // If subEngineID equals gvfID, the first two tests fail, the third matches, and
            // "GVFEngine" is returned.
            if ( subEngineID == dynamicID )
                subEngineName = "CivilStormDynamicEngine";
            else if ( subEngineID == pressureID )
                subEngineName = "GVFPressureEngine";
            else if ( subEngineID == gvfID )
                subEngineName = "GVFEngine";

            return subEngineName;
        }
    }
}
