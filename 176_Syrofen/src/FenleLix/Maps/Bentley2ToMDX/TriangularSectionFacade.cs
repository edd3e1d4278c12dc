/*
 * Triangular open channel whose table runs straight from (0,0) to (rise, span). Area and perimeter
 * come from a fresh TriangularSection using equal side slopes derived from the span and rise.
 */
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public class TriangularSectionFacade : MDHydraulicSectionFromDepthWidthFacade
    {
        #region Construction
        public TriangularSectionFacade(TriangularSection section)
			: base(section)
        { }
        #endregion

        #region Overrides
        public override bool IsOpen
		{
			get { return true; }
		}
        
        public override string Symbol
		{
			get { return @"\/ "; }
        }
        #endregion

        #region Member Properties
        private double SideSlope
		{
			// Horizontal run per unit depth of each side; a span of 4 and rise of 1 give a slope
			// of 2.
			get { return SpanInWorking / 2.0 / RiseInWorking; }
        }
        #endregion

        #region Subclass Contract Overrides
		protected override GeometryPoint[] ComputeDepthWidths()
		{
			return 
				(new []
					{
						new GeometryPoint(0, 0),
						new GeometryPoint(RiseInWorking, SpanInWorking)
					});
		}

		protected override GeometryPoint ComputeAreaPerimeterForDepth(double depth)
		{
			// The fresh instance is used only for its calculations, so the shared section's
			// FlowDepth is left untouched here.
			var triangularSection = new TriangularSection();
			var flowArea = triangularSection.CalculateFlowArea(depth, SideSlope, SideSlope);
			var wettedPerimeter = triangularSection.CalculateWettedPerimeter(depth, SideSlope, SideSlope);
			
			return new GeometryPoint(flowArea, wettedPerimeter);
        }
        #endregion
    }
}
