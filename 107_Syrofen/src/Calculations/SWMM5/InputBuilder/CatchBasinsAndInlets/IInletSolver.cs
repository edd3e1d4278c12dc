/*
 * Contracts for inlet solving. A solver returns inlet data, which is an indexed collection of
 * points, each holding spread, depth, inflow, captured flow and bypassed flow. The data can be set
 * or extended point by point and turned into curves of captured flow, depth or spread.
 */
using System;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
    public interface IInletSolver 
    {

        IGvfInletData Solve();

    }
    
    /// <summary>
    /// Points compare with one another, so a collection of them can be sorted.
    /// </summary>
    public interface IGvfInletDataPoint : IComparable<IGvfInletDataPoint>
    {
        double Spread { get; set; }
        double Depth { get; set; }
        double Inflow { get; set; }
        double CapturedFlow { get; set; }
        double BypassedFlow { get; set; }
    }

    public interface IGvfInletData
    {
        int Count { get; }
        IGvfInletDataPoint this[int index] { get; }

        Curve GetDepthCapturedFlowCurve();

        Curve GetInflowCapturedFlowCurve();
        
        Curve GetInflowDepthCurve();
        
        Curve GetInflowSpreadCurve();

        void SetPoint(int index, double depth, double capturedFlow, double bypassedFlow, double spread);
        void AddPoint(double depth, double capturedFlow, double bypassedFlow, double spread);
    }
}
