using Syrofen.Support.Support;
using System.Drawing;

namespace Syrofen.CanvasLibrary.Framework
{
    /// <summary>
    /// Connects canvas objects to a concrete renderer, giving scales, viewport size and sub-drivers
    /// for drawing, transforms, text and the camera.
    /// </summary>
    public interface ICanvasDriver
    {
        GeometryPoint BaseScale { get; }
        /// <summary>
        /// Export multiplies Y by HorizontalDrawingScale / VerticalDrawingScale, so the vertical
        /// scale must not be zero.
        /// </summary>
        double HorizontalDrawingScale { get; }
        double VerticalDrawingScale { get; }

        double BaseTextHeightInInches { get; }

        double ViewportWidth { get; }
        double ViewportHeight { get; }

        IDrawDriver DrawDriver { get; }
        ITransformDriver TransformDriver { get; }
        IStringDriver StringDriver { get; }
        ICameraDriver CameraDriver { get; }

        void SetupCoordinateSystem(GeometryRectangle extents, double viewportWidth,
            double viewportHeight, double horizontalDrawingScale, double verticalDrawingScale);
        /// <summary>
        /// Same parameters as SetupCoordinateSystem, used when the target is a metafile.
        /// </summary>
        void SetupCoordinateSystemForMetafile(GeometryRectangle extents, double viewportWidth,
            double viewportHeight, double horizontalDrawingScale, double verticalDrawingScale);

        /// <summary>
        /// This is the base height of text that we want for a given canvas.
        /// This value is not the final height of text that will be drawn to the graphics 
        /// device, it is simply the base height of text for each unique font registered in
        /// the string driver.  
        /// </summary>
        void SetBaseTextHeight(double baseTextHeightInInches);

        /// <summary>
        /// Fonts must be registered before text in them is measured or drawn;
        /// ICanvas.EnsureAllFontsAreRegistered covers every font the canvas uses.
        /// </summary>
        void RegisterFont(Font font);
        void UnregisterFont(Font font);
        bool IsFontRegistered(Font font);

        GeometryPoint GetBaseScaleForFont(Font font);
    }
}
