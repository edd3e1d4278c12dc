/*
 * Records the variable speed pump battery symbol. A half-size pump arc and outlet polyline are
 * drawn inside a full outline rectangle that is drawn last. The class reports a DXF block name and
 * no image keys.
 */
using System;

using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.Support
{
   public class VariableSpeedPumpBatteryDrawingSymbol : DrawingSymbolBase
   {
      public VariableSpeedPumpBatteryDrawingSymbol() : base()
      {    // constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get {return DrawingSymbol.VariableSpeedPumpBattery; }
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         // scalingRatio halves the pump drawing so that it sits inside the surrounding rectangle.
         double scalingRatio = 0.5;

         // Compared with the pump symbol, the radius is multiplied by scalingRatio and the
         // centre's y offset is HalfHeight/12. With HalfWidth and HalfHeight both 6, the radius is
         // 2.5.
         recorder.DrawOutlinePartialCircle(
            -HalfWidth/6,HalfHeight/12,
            Math.Max(HalfWidth,HalfHeight)*scalingRatio*0.8333333333333333333333333333,
            90.0.DegreesToRadians(),300.0.DegreesToRadians(),20 );

         // The last x is a fixed 0.2352… of HalfWidth, while the other outlet points use
         // scalingRatio. x and y are paired by index.
         double[] x = { -HalfWidth/6, HalfWidth * scalingRatio,  HalfWidth*scalingRatio, HalfWidth*0.23529411764705882 };
         double[] y = { HalfHeight*scalingRatio, HalfHeight*scalingRatio, HalfHeight*scalingRatio/3, HalfHeight*scalingRatio/3 };
         recorder.DrawPolyline(x,y);

         // The corners go counter-clockwise from the bottom left and cover the full extent.
         recorder.DrawOutlineRectangle(-HalfWidth, -HalfHeight, 
                                        HalfWidth, -HalfHeight, 
                                        HalfWidth,  HalfHeight, 
                                        -HalfWidth, HalfHeight);
      }

      protected override string DXFBlockName
      {
         get { return "VARIABLE_SPEED_PUMP_BATTERY"; }
      }

      protected override string[] ImageKeys
      {
         get
         {
            return new string[0];
         }
      }
   }
}
