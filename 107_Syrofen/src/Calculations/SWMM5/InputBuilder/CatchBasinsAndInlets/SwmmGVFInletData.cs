/*
 * Stores a fixed-size table of inlet results and turns it into two-column curves or
 * comma-separated text. Each point holds depth, total inflow, captured flow, bypassed flow and
 * spread. SwmmGVFInletData is sized once by its constructor, and points are written by index
 * through SetPoint or the indexer; AddPoint throws, so the table never grows. The curve builders
 * and ToString read every slot in array order, so every slot must be filled before they are
 * called, or a null entry throws NullReferenceException.
 */
using System;
using System.Linq;
using System.Text;

using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
    public class SwmmGVFInletData : IGvfInletData
    {
        /// <summary>
        /// The runtime element type of this array is SwmmGvfInletDataPoint, so through array
        /// covariance the indexer setter throws ArrayTypeMismatchException for any other
        /// IGvfInletDataPoint implementation.
        /// </summary>
        IGvfInletDataPoint[] _DataPoints;

        /// <summary>
        /// pointCount fixes Count for the object's lifetime; a negative value makes the array
        /// allocation throw OverflowException.
        /// </summary>
        public SwmmGVFInletData(int pointCount)
        {
            _DataPoints = new SwmmGvfInletDataPoint[pointCount];
        }

        public int Count
        {
            get { return _DataPoints.Length; }
        }

        public IGvfInletDataPoint this[int index]
        {
            get
            {
                return _DataPoints[index];
            }
            set { _DataPoints[index] = value; }
        }

        /// <summary>
        /// Inflow is derived rather than passed in: captured 2.0 and bypassed 0.5 store an inflow
        /// of 2.5. The index must lie in 0..Count-1.
        /// </summary>
        public void SetPoint(int index, double depth, double capturedFlow, double bypassedFlow, double spread)
        {
            SwmmGvfInletDataPoint dp = new SwmmGvfInletDataPoint(spread, depth,
            capturedFlow + bypassedFlow, capturedFlow, bypassedFlow);
            _DataPoints[index] = dp;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(SwmmGvfInletDataPoint.HEADER);
            foreach (IGvfInletDataPoint dp in _DataPoints)
                sb.Append(dp.ToString());
            return sb.ToString();
        }

        public void AddPoint(double depth, double capturedFlow, double bypassedFlow, double spread)
        {
            // Points go in only through SetPoint or the indexer.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Points are added in array order with default unit indexes on both axes; no sorting by
        /// depth happens here.
        /// </summary>
        public Curve GetDepthCapturedFlowCurve()
        {
            Curve curve = new Curve(default(Syrofen.Support.Units.UnitConversionManager.UnitIndex), default(Syrofen.Support.Units.UnitConversionManager.UnitIndex));
            int count = Count;
            for (int i = 0; i < count; i++)
            {
                IGvfInletDataPoint p = _DataPoints[i];
                curve.AddPoint(p.Depth, p.CapturedFlow);
            }
            return curve;
        }

        /// <summary>
        /// Same traversal as the other curve builders, but with inflow on the x axis and depth on
        /// the y axis.
        /// </summary>
        public Curve GetInflowDepthCurve()
        {
            Curve curve = new Curve(default(Syrofen.Support.Units.UnitConversionManager.UnitIndex), default(Syrofen.Support.Units.UnitConversionManager.UnitIndex));
            int count = Count;
            for (int i = 0; i < count; i++)
            {
                IGvfInletDataPoint p = _DataPoints[i];
                curve.AddPoint(p.Inflow, p.Depth);
            }
            return curve;
        }

        public Curve GetInflowSpreadCurve()
        {
            Curve curve = new Curve(default(Syrofen.Support.Units.UnitConversionManager.UnitIndex), default(Syrofen.Support.Units.UnitConversionManager.UnitIndex));
            int count = Count;
            for (int i = 0; i < count; i++)
            {
                IGvfInletDataPoint p = _DataPoints[i];
                curve.AddPoint(p.Inflow, p.Spread);
            }
            return curve;
        }

        public Curve GetInflowCapturedFlowCurve()
        {
            Curve curve = new Curve(default(Syrofen.Support.Units.UnitConversionManager.UnitIndex), default(Syrofen.Support.Units.UnitConversionManager.UnitIndex));
            int count = Count;
            for (int i = 0; i < count; i++)
            {
                IGvfInletDataPoint p = _DataPoints[i];
                curve.AddPoint(p.Inflow, p.CapturedFlow);
            }
            return curve;
        }
    }

    /// <summary>
    /// Plain mutable record of one inlet result; ordering compares depth alone.
    /// </summary>
    public class SwmmGvfInletDataPoint
        : IGvfInletDataPoint, IComparable<IGvfInletDataPoint>
    {
        double _Depth;
        double _CapturedFlow;
        double _Inflow;
        double _BypassedFlow;
        double _Spread;

        public SwmmGvfInletDataPoint(double spread, double depth, double inflow, double capturedFlow, double bypassedFlow)
        {
            _Spread = spread;
            _Depth = depth;
            _Inflow = inflow;
            _CapturedFlow = capturedFlow;
            _BypassedFlow = bypassedFlow;

        }

        public double Spread
        {
            get { return _Spread; }
            set { _Spread = value; }
        }

        public double Depth
        {
            get { return _Depth; }
            set { _Depth = value; }
        }

        public double Inflow
        {
            get { return _Inflow; }
            set { _Inflow = value; }
        }

        public double CapturedFlow
        {
            get { return _CapturedFlow; }
            set { _CapturedFlow = value; }
        }

        public double BypassedFlow
        {
            get { return _BypassedFlow; }
            set { _BypassedFlow = value; }
        }

        /// <summary>
        /// Column order matches the one ToString writes, with inflow under Q, captured flow under
        /// CapQ and bypass under BypQ.
        /// </summary>
        public const string HEADER = "Depth,Q,CapQ,BypQ,Spread\n";

        public override string ToString()
        {
            // No format provider is given, so the numbers follow the current culture's formatting.
            return string.Format("{0},{1},{2},{3},{4}\n",
                Depth, Inflow, CapturedFlow, BypassedFlow, Spread);
        }
        #region IComparable<IGvfInletDataPoint> Members

        public int CompareTo(IGvfInletDataPoint other)
        {
            // Other fields are ignored, so points with equal depth compare as equal; a null other
            // throws NullReferenceException.
            return _Depth.CompareTo(other.Depth);
        }

        #endregion
    }

}
