/*
 * Draws one filled polygon from fixed coordinates rather than from Size. Its extent stays within
 * ±3.5 horizontally and ±3.25 vertically at any configured size, and it has no texture levels.
 */
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public class CustomerDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        public CustomerDrawingSymbol() { }

        #endregion // Constructors

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.Customer;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            // There are twelve points, with x and y in parallel arrays. The last point repeats the
            // first, (-3.5, about -0.416), which closes the outline explicitly. The x value near
            // -4.4E-16 is effectively zero.
            recorder.DrawSolidTessellatedPolygon(
                new double[] { -3.5, -2.8642125715989727, -2.8642125715989722, 2.8642125715990138, 2.8642125715990133, 3.5, -4.4408920985006271E-16, -1.32484963526635, -1.32484963526635, -2.4866329834419, -2.4866329834419, -3.5 },
                new double[] { -0.41636350124031173, -0.41636350124031173, -3.25, -3.25, -0.41636350124031173, -0.41636350124031173, 3.25, 1.86217704360794, 2.7272258088237103, 2.7272258088237103, 0.64517131100805659, -0.41636350124031173 });
        }

        protected override string DXFBlockName => @"CUSTOMER";

        protected override string[] ImageKeys => new string[0];

        #endregion // DrawingSymbolBase Members
    }
}
