/*
 * Contracts for computing pump efficiency curves for an id over a flow range, and for reading the
 * results as graph fields. The two Computed flags report, separately for the plain efficiency
 * curve and the pump curve efficiency, whether a curve is available before the matching Get field
 * methods are used.
 */
using Syrofen.Domain;
namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
    public interface IEfficiencyCurveCalculator
    {
        bool Compute(int id, double minFlow, double maxFlow);
        /// <summary>
        /// This overload also takes one efficiency and one flow value besides the flow bounds.
        /// </summary>
        bool Compute(int id, double minFlow, double maxFlow, double efficiency, double flow);
        bool ComputePumpCurveEfficiency(int id, double[] relativeSpeed, double[] flow, double minFlow, double maxFlow);

        bool EfficiencyCurveComputed{get;}

        bool PumpCurveEfficiencyComputed { get; }

        EfficiencyFlowGraphField GetEfficiencyFlowField();
        EfficiencyGraphField GetEfficiencyField();

        EfficiencyGraphField GetPumpCurveEfficiencyField();
        EfficiencyFlowGraphField GetPumpCurveEfficiencyFlowField();
        int NumberOfPoints { get; set; }


    }

    /// <summary>
    /// Unitized field whose values are read as an array per time step and written per id.
    /// </summary>
    public interface IPumpCurveEfficiencyGraphField : 
        IUnitizedField
    {
        double[] GetValuesAtTimeStep(int timeStep);
        int Count { get; }
        // The pump curve graph (217) fills each time step's values through this.
        void SetValue(int id, object value);

    }
}
