/*
 * Contract for a drawing that can render to GDI+ Graphics or to a TeeChart chart. Callers can read
 * its scales, translations and aspect ratio, and ask it to refresh its base diagram or bounding
 * box.
 */
using System.Drawing;
using Steema.TeeChart;

namespace Syrofen.FlowMaster.Forms.Drawing
{
    public interface IDrawing
    {
        #region Methods .................................................................

        void Draw(Graphics aGraphics);
        void Draw(TChart aTChart);

        /// <summary>
        /// Takes the four margins and the window size as integers that bound the drawable area.
        /// </summary>
        void SetDrawingPane(int aTopMargin, int aBottomMargin, int aLeftMargin,
            int aRightMargin, int aWinWidth, int aWinHeight);

        /// <summary>
        /// Updates the BaseDiagram of a chart drawing.
        /// </summary>
        void RefreshBaseDiagram();

        /// <summary>
        /// Updates the propertity sheet for the basegraph page sizes if needed.
        /// </summary>
        void RefreshBoundingBox();

        #endregion

        #region Properties ..............................................................

        float DrawingScaleHorizontal { get; }

        float DrawingScaleVertical { get; }

        float VerticalTranslate { get; }

        float HorizontalTranslate { get; }

        bool IsChartDrawing { get; }

        bool IsProfileDrawing { get; }

        float AspectRatio { get; }

        #endregion
    }

    #region Enumerations

    /// <summary>
    /// Declared alongside the interface, but none of its members refer to it.
    /// </summary>
    public enum TextAlign { Left, Right, Center }

    #endregion
}
