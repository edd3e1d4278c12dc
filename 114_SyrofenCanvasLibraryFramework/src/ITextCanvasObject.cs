/*
 * A point canvas object that shows text with justification and an offset. It can align with a
 * polyline named by a CanvasObjectIdentifier.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface ITextCanvasObject : IPointCanvasObject
    {
        string Text { get; }
        HorizontalJustification HorizontalJustification { get; }
        VerticalJustification VerticalJustification { get; }
        bool PreventVerticalExaggerationOnOffset { get; }
        GeometryPoint Offset { get; }
        bool AlignTextWithPolyline { get; }
        CanvasObjectIdentifier PolylineCanvasObjectIdentifier { get; }
        bool IsRotationValid { get; } 
       
        void UpdateText(string text);
        /// <summary>
        /// Sets both justifications in one call.
        /// </summary>
        void UpdateJustification(HorizontalJustification horizontalJustification, VerticalJustification verticalJustification);
        void UpdatePreventVerticalExaggerationOnOffset(bool preventVerticalExaggerationOnOffset);
        void UpdateOffset(GeometryPoint offset);
        void UpdateAlignTextWithPolyline(bool alignTextWithPolyline);
        void UpdatePolylineCanvasObjectIdentifier(CanvasObjectIdentifier polylineCanvasObjectIdentifier);
        GeometryPoint GetAbsoluteLocation();
        /// <summary>
        /// Takes a driver, whereas GetAbsoluteLocation works without one.
        /// </summary>
        double CalculateValidRotation(ICanvasDriver canvasDriver);
    }
}
