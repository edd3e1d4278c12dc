/*
 * Records a turbine symbol. It draws two opposite arcs with a radius equal to the smaller
 * half-extent, two hook-shaped polylines that mirror each other through the origin, and a small
 * filled dot at the centre.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.Support
{
   public class TurbineDrawingSymbol : DrawingSymbolBase
   {
      public TurbineDrawingSymbol() 
      {   // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.Turbine;}
      }

      protected override string DXFBlockName
      {
         get { return "TURBINE";}
      }

      protected override string[] ImageKeys
      {
         get
         {
            return new string [0];
         }
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         double greater = System.Math.Max(HalfWidth,HalfHeight);
         double smaller = System.Math.Min(HalfWidth,HalfHeight);

         // The arcs start at 150 and 330 degrees, half a turn apart, with the same 120-degree
         // second angle. This makes the two pieces mirror each other through the origin.
         recorder.DrawOutlinePartialCircle(0,0,smaller,
            150.0.DegreesToRadians(), 120.0.DegreesToRadians(),20 );

         recorder.DrawOutlinePartialCircle(0,0,smaller,
            330.0.DegreesToRadians(), 120.0.DegreesToRadians(),20 );
		

          // The upper hook starts at (0, smaller), runs left to -HalfWidth, drops to smaller/3,
          // then turns back in to 0.8055… of HalfWidth. The lower hook negates every coordinate.
          double[] x = { 0, -HalfWidth, -HalfWidth, -HalfWidth*0.8055555555555556};
          double[] y = { smaller, smaller, smaller/3.0, smaller/3.0 };
          recorder.DrawPolyline(x,y);

          double[] x2 = { 0, HalfWidth, HalfWidth, HalfWidth*0.8055555555555556 };
          double[] y2 = { -smaller, -smaller, -smaller/3.0, -smaller/3.0 };
          recorder.DrawPolyline(x2,y2);

         // The dot's radius is a tenth of smaller. For HalfWidth 6 and HalfHeight 4 it is 0.4.
         recorder.DrawSolidCircle(0,0,smaller/10,20);
      }
   }
}
