/*
 * Draws a manhole as an upright cylinder: two vertical sides, a short horizontal stub to the left,
 * two lines tapering up to a full ellipse, and half-ellipses at the lower and middle rims. It has
 * DXF block HAMMERMANHOLE and an empty image key list.
 */
using System;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class HAMMERManholeDrawingSymbol : DrawingSymbolBase
	{
		public HAMMERManholeDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.HAMMERManhole; }
		}
		
		protected override string DXFBlockName
		{
			get { return "HAMMERMANHOLE"; }
		}
		
		protected override string[] ImageKeys
		{
			get { return new string[] { }; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{	
			// The rim x radius is the mean of HalfWidth and HalfWidth/4, which is 5/8 of
			// HalfWidth. With HalfWidth 8 this gives 5, and with rim centre x = 3 the rim spans -2
			// to 8, meeting the sides at -HalfWidth/4 and HalfWidth.
			double radiusX = (HalfWidth + (HalfWidth/4))/2;
			// The rim y radius is one eighth of HalfHeight. It is also used as the vertical offset
			// of the last ellipse from the top.
			double radiusY = (HalfHeight/8);
			// This value serves as both the centre x and the x radius of the ellipse drawn last.
			// With HalfWidth 8 it is 3.5, so that ellipse spans x from 0 to 7, matching where the
			// two tapering lines end.
			double centerOfBottomEllipseX = ((HalfWidth-(HalfWidth/8))/2);
			double centerOfBottomEllipseY = radiusY;
			
			// The right side runs from just above the box bottom up to HalfHeight/3, which is
			// where the middle rim is drawn.
			recorder.DrawLine( HalfWidth, -HalfHeight + (HalfHeight/8), 
				HalfWidth, HalfHeight/3);
				
			recorder.DrawLine( -HalfWidth/4, -HalfHeight + (HalfHeight/8), 
				-HalfWidth/4, HalfHeight/3);
				
			// A horizontal stub runs out to the left edge at y = -HalfHeight + HalfHeight/4.
			recorder.DrawLine( -HalfWidth/4, -HalfHeight + (HalfHeight/4),
				-HalfWidth, -HalfHeight + (HalfHeight/4));
				
			// The left taper goes from the top of the left side to x = 0 at the centre height of
			// the ellipse drawn last.
			recorder.DrawLine( -HalfWidth/4, HalfHeight/3, 0, 
				HalfHeight - centerOfBottomEllipseY);
				
			recorder.DrawLine( HalfWidth, HalfHeight/3, 
				HalfWidth - (HalfWidth/8), HalfHeight - centerOfBottomEllipseY);
				
			// Top Ellipse
			recorder.DrawOutlinePartialEllipse(((3*HalfWidth)/8), 
				(-HalfHeight + (HalfHeight/8)), radiusX, radiusY, Math.PI, Math.PI, 20);
				
			// Middle Ellipse
			recorder.DrawOutlinePartialEllipse(((3*HalfWidth)/8),
				HalfHeight/3, radiusX, radiusY, Math.PI, Math.PI, 20);
				
			//Bottom Ellipse
			recorder.DrawOutlineEllipse(centerOfBottomEllipseX,
				HalfHeight - centerOfBottomEllipseY, centerOfBottomEllipseX,
				centerOfBottomEllipseY, 40);
	        
		}
	}
}
