using System;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class HydropneumaticTankDrawingSymbol : DrawingSymbolBase
	{
		public HydropneumaticTankDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.HydropneumaticTank; }
		}
		
		protected override string DXFBlockName
		{
			get { return "HYDROPNEUMATICTANK"; }
		}
		
		protected override string[] ImageKeys
		{
			get { return new string[] { }; }
		}
		
		/// <summary>
		/// The full height is split into thirds. With HalfHeight 9, divedeAllSections is 6, the
		/// sides span ±4, the top arc is centred at y = 4, the divider is at y = 2 and the short
		/// line is at y = 1.6.
		/// </summary>
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{	
			//Hydropneumatic Tank is separated into three section : Top, Middle, Bottom
			
			//divide evenly to 3 sections
			double divedeAllSections = ((HalfHeight* 2) / 3);
			
			//left side
			recorder.DrawLine(-HalfWidth, (divedeAllSections * 2) / 3, -HalfWidth, -(divedeAllSections * 2) / 3);
			
			//right side
			recorder.DrawLine(HalfWidth, -(divedeAllSections * 2) / 3, HalfWidth,  (divedeAllSections * 2) / 3);
	        
	        //triangle: x-axis from -HalfWidth/3 to  +HalfWidth/3
	        recorder.DrawOutlineTriangle (-HalfWidth/3, divedeAllSections/3*2, HalfWidth/3, divedeAllSections/3*2, 0, divedeAllSections/3);
	        
	        //Middle Section
	        recorder.DrawLine(-HalfWidth, divedeAllSections/3, HalfWidth, divedeAllSections/3);
	        //short line parallel to x-axis
	        recorder.DrawLine(-HalfWidth/6, divedeAllSections/3.75, HalfWidth/6, divedeAllSections/3.75);
	      
	      	//top and bottom arcs
	        recorder.DrawOutlinePartialCircle (0, (divedeAllSections/3)*2, HalfWidth,0,  Math.PI, 20);
	        // Starts at PI and sweeps PI, so this arc is the lower half and closes the bottom.
	        recorder.DrawOutlinePartialCircle (0, -(divedeAllSections/3)*2, HalfWidth, Math.PI, Math.PI,20);
		}
	}
}
