using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Library;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Tests
{
    /// <summary>
    /// Runs the H&amp;H solver on a scenario the way the numerical engine (088, not yet built) does:
    /// the scenario as a modeling element of the whole network, engine input on the data set, then
    /// the adapter's Load and Run. Nobody watches the run.
    /// </summary>
    internal sealed class EngineRun : IHHModelingElement, IEngineFeedback
    {
        private readonly IDomainDataSet m_dataSet;

        public EngineRun(IDomainDataSet dataSet, int scenarioID)
        {
            m_dataSet = dataSet;
            Id = scenarioID;
            Label = "Scenario";
            Tag = string.Empty;
        }

        /// <summary>Loads and runs the engine, and returns the results file it wrote.</summary>
        public string Run()
        {
            INumericalEngineInput input = new GenericNumericalEngineInput(m_dataSet, true);
            input.SetActiveScenario(Id, null);
            IHHSolverEngineAdapter adapter = new HHSolverEngineAdapter(m_dataSet, this, input, this);
            long ticks = DateTime.Now.Ticks;
            try
            {
                adapter.Load(false);
                adapter.Run(ticks);
            }
            catch (EngineWarningsException)
            {
                // A run with warnings ends this way; the numerical engine keeps them and goes on
                // (they are in the results file too).
            }
            finally
            {
                adapter.Close();
            }
            return OutputFilenameLibrary.ResultFileName(m_dataSet, Id, Id, "out");
        }

        #region IHHModelingElement (the scenario, computed as a network)

        public int Id { get; private set; }
        public int OwnerId { get { return Id; } }
        // A scenario is named (2, 2), as the network loader names its compute header.
        public int ElementTypeID { get { return (int)ModelingElementType.Scenario; } }
        public DataType fType { get { return DataType.FRMCOMPUTE; } }
        public string Tag { get; set; }
        public bool UseScenarioID { get; set; }
        public int ScenarioID { get; set; }
        public string Label { get; set; }
        public string Notes { get; set; }
        public ModelingElementType ModelingElementType { get { return m_dataSet.ModelingElementType(Id); } }
        public IModelingElementManager Manager { get { return m_dataSet.ScenarioManager; } }
        public FieldCollection SupportedFields() { return Manager.SupportedFields(); }

        public IDataHeader NewDataHeader()
        {
            return new DataHeader(fType, (int)ModelingElementType, ElementTypeID, OwnerId, Id, Label, Tag);
        }

        #endregion

        #region IEngineFeedback

        public bool IsCanceled { get { return false; } }
        public IProcessInProgress ProcessInProgress { get { return null; } }
        public void OnEngineLoadStarted() { }
        public bool OnEngineLoadStepStarted(string description) { return true; }
        public void OnEngineLoadProgress(int progress) { }
        public void OnEngineLoadFinished() { }
        public void OnEngineSimulationStarted() { }
        public void OnCalculationStarted() { }
        public void OnCalculationStepStarted() { }
        public void OnCalculationProgress(CalculationStepProgressEventArgs args) { }
        public void OnCalculationStepFinished() { }
        public void OnCalculationFinished() { }
        public void OnEngineSimulationFinished() { }
        public void OnEngineResultsPersistStarted() { }
        public void OnEngineResultsPersistFinished() { }

        #endregion
    }
}
