using System;

using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public class DrawingSymbolInfo
    {
        #region Constants

        private const double PIXELS_PER_FOOT_AT_100_PERCENT = 2.8;
        
        #endregion

        #region Constructors

        private DrawingSymbolInfo() { }

        #endregion

        #region Static functions to get symbol size

        /// <summary>
        /// Returns the symbol size for the specified symbol. This is the 'best guess' size matching the
        /// SymbolInfo.GetPixelSymbolSize() function.
        /// </summary>
        /// <param name="symbol">The drawing symbol to get the symbol size from. This should be a
        /// value from the DrawingSymbol enumeration.</param>
        public static GeometryPoint GetWorldSymbolSize(DrawingSymbol symbol)
        {
            switch (symbol)
            {
                case DrawingSymbol.CircleInSquare:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Square:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Triangle:
                    return new GeometryPoint(5, 5);
                case DrawingSymbol.TwoConcentricCircles:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.CrossWithSmallCircle:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.FlowArrow:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.FilledTriangle:
                    return new GeometryPoint(5, 5);
                case DrawingSymbol.FilledCircle:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.FilledDiamond:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.FilledSquare:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.FilledWatermark:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Cross:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Circle:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Diamond:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Watermark:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Pump:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.WetWell:
                    return new GeometryPoint(5, 6);
                case DrawingSymbol.LineSymbol:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.PolygonSymbol:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.SolidRing:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Reservoir:
                    return new GeometryPoint(9, 4.5);
                case DrawingSymbol.Headwall:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Tank:
                    return new GeometryPoint(5, 6);
                case DrawingSymbol.Valve:
                case DrawingSymbol.ValveFCV:
                case DrawingSymbol.ValveTCV:
                case DrawingSymbol.ValvePRV:
                case DrawingSymbol.ValvePSV:
                case DrawingSymbol.ValvePBV:
                case DrawingSymbol.ValveWithLinearAreaChange:
                case DrawingSymbol.TapNode:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.X:
                    return new GeometryPoint(5, 5);
                case DrawingSymbol.CheckValve:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.ConstituentSourceDecoration:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.ControlledElementDecoration:
                    return new GeometryPoint(14, 4);
                case DrawingSymbol.ClosedPipeDecoration:
                    return new GeometryPoint(2, 6);
                case DrawingSymbol.Hydrant:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.XInCircle:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.VariableSpeedPumpBattery:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Polyline:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Polygon:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Text:
                case DrawingSymbol.MultiLineText:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.DiversionLinkDecoration:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.AirValve:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.SAV_SRV:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.HydropneumaticTank:
                    return new GeometryPoint(5, 9);
                case DrawingSymbol.RuptureDisk:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Turbine:
                    return new GeometryPoint(6, 5);
                case DrawingSymbol.Periodic:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.HAMMERManhole:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Orifice:
                    return new GeometryPoint(5, 6);
                case DrawingSymbol.HAMMERValveToAtmosphere:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.HAMMERCheckValve:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.SurgeTank:
                    return new GeometryPoint(5, 9);
                case DrawingSymbol.Customer:
                    return new GeometryPoint(7, 6.5);
                case DrawingSymbol.ScadaElement:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.Fire:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.PipeBreak:
                        return new GeometryPoint(6, 6);
                case DrawingSymbol.IsolateBreak:
                    return new GeometryPoint(6, 6);
                case DrawingSymbol.FilledLightningBolt:
                    return new GeometryPoint(6, 6);
                default:
#if DEBUG
                    System.Diagnostics.Debug.Assert(false, "DrawingSymbol Invalid Value :" + symbol.ToString());
#endif
                    return new GeometryPoint(1, 1);
            }
        }

        /// <summary>
        /// Returns the symbol size for the specified symbol based on a zoom factor of 100%.
        /// </summary>
        /// <param name="symbol">The drawing symbol to get the symbol size from. This should be a
        /// value from the DrawingSymbol enumeration.</param>
        public static GeometryPoint GetPixelSymbolSize(DrawingSymbol symbol)
        {
            GeometryPoint gptSymbolSize = GetWorldSymbolSize(symbol);  // Gets the point for the size of the symbol itself
            
            // Convert between feet and pixels
            gptSymbolSize.X *= PIXELS_PER_FOOT_AT_100_PERCENT;
            gptSymbolSize.Y *= PIXELS_PER_FOOT_AT_100_PERCENT;

            return gptSymbolSize;
        }

        #endregion
    }
}
