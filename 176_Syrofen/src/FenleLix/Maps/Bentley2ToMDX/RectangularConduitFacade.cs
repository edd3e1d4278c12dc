/*
 * Rectangular conduit that is open or closed according to the constructor flag. The depth-width
 * table has only two rows: a bottom 2 mm narrower than the span, and the full span at the rise.
 * Area and perimeter are computed directly rather than by the section.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public class RectangularConduitFacade : MDHydraulicSectionFromDepthWidthFacade
    {
        #region Fields
        private bool _IsOpen;
		#endregion
        
        #region Construction
        public RectangularConduitFacade(Hydraulics.UniformFlowSections.FreeSurfaceSection section, bool isOpen)
			:base(section)
		{
			_IsOpen = isOpen;
        }
        #endregion

        #region Overrides
        public override bool IsOpen
		{
			get { return _IsOpen; }
		}

		public override string Symbol
		{
			get 
			{
					if( !IsOpen ) 
					{
						return "[] ";
					}
					return "|_|";
            }
        }

		protected override GeometryPoint[] ComputeDepthWidths()
		{
			// Two millimetres expressed in working feet.
			var inset = ConvertToWorkingLengthUnit(2.0, Unit.Millimeters);
			
			return
				(new []
					{
						new GeometryPoint(0, SpanInWorking-inset),
						new GeometryPoint(RiseInWorking, SpanInWorking)
					});
		}

		protected override GeometryPoint ComputeAreaPerimeterForDepth(double depth)
		{
			var flowArea = depth * SpanInWorking;
			var wettedPerimeter = SpanInWorking + 2 * depth;
			// A closed conduit adds its roof only within 0.001 ft of full depth. With span 4 and
			// rise 3, full depth gives area 12 and perimeter 4+6+4=14. At depth 2.7 the perimeter
			// is 9.4.
			if(!IsOpen && Math.Abs(depth-RiseInWorking)<0.001)
			{
				wettedPerimeter += SpanInWorking;
			}
			return new GeometryPoint(flowArea, wettedPerimeter);
        }
        #endregion
    }
}
