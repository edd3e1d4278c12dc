/*
 * Rectangular channel over a triangular bottom, built from rise, span and triangle height in feet.
 * The table has three rows: zero width at depth 0, one centimetre less than the span at the
 * triangle's top, and the full span at the triangle height plus the rise. Area and perimeter come
 * from the base class's section queries.
 */
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public class RectangularTriangleChannelFacade : MDHydraulicSectionFromDepthWidthFacade
    {
        #region Fields
        private double _riseInFt;
		private double _spanInFt;
		private double _triangHeightInFt;
        #endregion
        
        #region Construction
        public RectangularTriangleChannelFacade(double riseInFt, double spanInFt, double triangHeightInFt)
			: base(new RectangularTriangularBottomSection(riseInFt, spanInFt, triangHeightInFt))
		{
			_riseInFt = riseInFt;
			_spanInFt = spanInFt;
			_triangHeightInFt = triangHeightInFt;
		}
        #endregion

        #region Public Members
        public override bool IsOpen
		{
			get { return true; }
		}

		public override string Symbol
		{
			get { return @"\/"; }
		}
        #endregion

        #region Overrides
        protected override GeometryPoint[] ComputeDepthWidths()
		{
			// One centimetre in feet, about 0.0328. A 0.5 ft triangle, 2 ft rise and 3 ft span
			// give rows (0,0), (0.5, 2.967) and (2.5, 3).
			double unitFactor = ConvertFromWorkingLengthUnit(1, Unit.Centimeters);
			return
				(new []
					{
						new GeometryPoint(0,0),
						new GeometryPoint(_triangHeightInFt, _spanInFt-unitFactor),
						new GeometryPoint(_triangHeightInFt+_riseInFt, _spanInFt)
					});
        }        
        #endregion
    }
}
