/*
 * Rectangular channel with a rounded bottom, built from rise, span and bottom radius in feet; the
 * constructor creates the section itself. The table starts at (0,0), samples three widths inside
 * the curved part, gives the full span at the top of the curve, and ends 0.1 wider at the curve
 * height plus the rise. RiseInWorking returns the constructor rise, so area-perimeter sampling
 * uses that value.
 */
using System.Collections.Generic;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public class RectangularRoundChannelFacade : MDHydraulicSectionFromDepthWidthFacade
    {
        #region Fields
        private double _RiseInFt;
		private double _SpanInFt;
		private double _BottomRadiusInFt;
        #endregion

        #region Construction
        public RectangularRoundChannelFacade(double riseInFt, double spanInFt, double bottomRadiusInFt)
			: base(new RectangularRoundBottomSection(riseInFt, spanInFt, bottomRadiusInFt))
		{
			_RiseInFt = riseInFt;
			_SpanInFt = spanInFt;
			_BottomRadiusInFt = bottomRadiusInFt;
		}
        #endregion

        #region Public Members
        public override bool IsOpen
		{
			get { return true; }
		}

		public override string Symbol
		{
			get { return "-_-"; }
		}

		protected override double RiseInWorking
		{
			get { return _RiseInFt; }
        }
        #endregion
        
        #region Private Properties
        private RectangularRoundBottomSection RectRoundSect
		{
			get { return (RectangularRoundBottomSection)Section; }
		}
		#endregion

		#region Overload Support
		protected override GeometryPoint[] ComputeDepthWidths()
		{
			double unitFactor = ConvertFromWorkingLengthUnit(1, Unit.Centimeters);

			var circleRise = RectRoundSect.ComputeCircleHeight(_RiseInFt, _SpanInFt, _BottomRadiusInFt);
			List<GeometryPoint> points = new List<GeometryPoint>(6){new GeometryPoint(0,0)};
			// A count of 4 yields indices 1 to 3, so a curve height of 0.8 ft samples depths 0.2,
			// 0.4 and 0.6. The table totals six rows, matching the list capacity.
			points.AddRange(GetWidthsForRangeOfDepths(0, circleRise, 4));
			points.Add(new GeometryPoint(circleRise, _SpanInFt));
			points.Add(new GeometryPoint(circleRise + _RiseInFt, _SpanInFt + 0.1));
			
			return points.ToArray();
        }
        #endregion
    }
}
