/*
 * Contracts for pump definition calculators, one sub-interface for each way a pump curve is given:
 * constant power, design point (three-point and extended), and multiple points. They share the
 * base flow: a Compute overload builds the curve for an id, the Computed flags and ErrorMessage
 * report the outcome, and the Get field methods return the head, flow, affinity and efficiency
 * graphs. ComputeAffinity scales a curve either by a single relative speed factor or by arrays
 * that are paired with counts of lag pumps on over time.
 */
using Syrofen.Domain;
using Syrofen.Support.NumericalMethods;
namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
    public interface IPumpDefinitionCalculator
    {
        bool Compute(int id, ICollectionFieldListManager cflm);
        bool Compute(int id, bool invert, ICollectionFieldListManager cflm);
        /// <summary>
        /// Only this overload takes minHead and maxHead bounds; invert is shared with the
        /// three-argument overload.
        /// </summary>
        bool Compute(int id, bool invert, double minHead, double maxHead, ICollectionFieldListManager cflm);
        double ComputeMaximumBEPFlow(int id);
        /// <summary>
        /// Unlike the single-factor overload, this one also needs a domain element id and the
        /// active scenario.
        /// </summary>
        bool ComputeAffinity(int id, int domainElementId, double[] relativeSpeedFacor,
                             int[] numLagPumpsOnOverTime, IScenario activeScenario);

        bool ComputeAffinity(int id, double relativeSpeedFactor, bool invert);
        bool PumpCurveComputed { get; }

        int NumberOfPoints { get; set; }

        double a { get; }
        double b { get; }
        double c { get; }
        bool CoefficientsComputed { get; }

        bool ComputeEfficiencyCurve(int id);

        bool EfficiencyCurveComputed { get; }
        
        /// <summary>
        /// AutoComputeFields is the only settable flag here; the other flags are read-only results.
        /// </summary>
        bool AutoComputeFields { get; set; }

        PumpDefinitionHeadGraphField GetHeadField();
        PumpDefinitionFlowGraphField GetFlowField();

        PumpCurveHeadGraphField GetHeadAffinityField();
        PumpCurveFlowGraphField GetFlowAffinityField();

        EfficiencyFlowGraphField GetEfficiencyFlowField();
        EfficiencyGraphField GetEfficiencyField();

        string ErrorMessage { get; }

    }
    
    /// <summary>
    /// Adds read-only ConstantPower and SpecificGravity values to the base calculator contract.
    /// </summary>
    public interface IPumpDefinitionConstantPowerCalculator : IPumpDefinitionCalculator 
    {

        double ConstantPower { get; }
        double SpecificGravity { get; }

    }

    /// <summary>
    /// Exposes the head and flow of the design and maximum operating points, but only a head for
    /// the shutoff point.
    /// </summary>
    public interface IPumpDefinitionDesignPointCalculator : IPumpDefinitionCalculator
    {
        double ShutoffHead { get; }
        double DesignHead { get; }
        double DesignFlow { get; }
        double MaxOperatingHead { get; }
        double MaxOperatingFlow { get; }

    }
    /// <summary>
    /// The design point calculator for a curve given by three points (shutoff, design and maximum
    /// operating).
    /// </summary>
    public interface IPumpDefinitionDesignPointThreeCalculator : IPumpDefinitionDesignPointCalculator
    {
    }
    /// <summary>
    /// Extends the three-point contract with an extended maximum operating flow. It can be computed
    /// either from three design point elements or from five unitized fields read for an id.
    /// </summary>
    public interface IPumpDefinitionDesignPointExtendedCalculator : IPumpDefinitionDesignPointThreeCalculator
    {
        double ExtMaxOperatingFlow { get; }

        double ComputeMaxExtendedFlow(PumpDesignPointElement shutoffPoint,
                              PumpDesignPointElement designPoint,
                              PumpDesignPointElement maxOperatingPoint);

        double ComputeMaxExtendedFlow(int id,
            IUnitizedField shutoffHead,
            IUnitizedField designHead,
            IUnitizedField designFlow,
            IUnitizedField maxOperatingHead,
            IUnitizedField maxOperatingFlow);
    }
    /// <summary>
    /// Exposes the Heads and Flows arrays of a multiple-point curve.
    /// </summary>
    public interface IPumpDefinitionMultiplePointCalculator : IPumpDefinitionCalculator
    {
        double[] Heads { get; }
        double[] Flows { get; }
        double iA { get; }
        double iB { get; }
        double iC { get; }

    }
}
