/*
 * Records a surge tank symbol. It draws two side walls, a top line, a triangle with horizontal
 * lines, and a half circle at the foot of the walls. Heights are keyed to yCutOff, which is two
 * thirds of HalfHeight, and the top is raised by xLineStub.
 */
using System;

using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
   public class SurgeTankDrawingSymbol : DrawingSymbolBase
   {
      public SurgeTankDrawingSymbol() 
      { // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.SurgeTank;}
      }

      protected override string DXFBlockName
      {
         get { return "SURGETANK"; }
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
         // xLineStub is half of HalfWidth and lifts the wall tops and the top line. With HalfWidth
         // 6 and HalfHeight 9, yCutOff is 6, so the walls run from y = -4 to 4 + 3 = 7.
         double xLineStub = HalfWidth/2;
         double yCutOff = 2*HalfHeight/3;
         recorder.DrawLine( -HalfWidth, 2.0*yCutOff/3.0+xLineStub, -HalfWidth, -2*yCutOff/3);
         recorder.DrawLine( HalfWidth, -2*yCutOff/3, HalfWidth, 2.0*yCutOff/3+xLineStub);

         recorder.DrawOutlineTriangle(-HalfWidth/3, 2.0*yCutOff/3, HalfWidth/3,2.0*yCutOff/3,
            0,yCutOff/3);
         recorder.DrawLine(-HalfWidth, yCutOff/3, HalfWidth,yCutOff/3);
         recorder.DrawLine(-HalfWidth/6, yCutOff/3.75, HalfWidth/6,yCutOff/3.75);
         recorder.DrawLine(-HalfWidth, 2.0*yCutOff/3+xLineStub, HalfWidth,2.0*yCutOff/3+xLineStub);

         // The arc is centred at the wall feet with radius HalfWidth, so the points at angles π
         // and 0 land on the bottoms of the two walls.
         recorder.DrawOutlinePartialCircle(0,-2*yCutOff/3,HalfWidth,Math.PI,Math.PI,20);
      }
   }
}
