/*
 * Canvas owner that redraws for an element's cross-section shape, or for no cross section.
 */
using Syrofen.CanvasLibrary.Framework;

namespace Syrofen.StormSewer
{
    public interface ICrossSectionCanvasManager
    {
        ICanvas Canvas { get; }

        void UpdateToCrossSectionShape(int id, CrossSectionShape crossSectionShape);
        void UpdateToNoCrossSection();
    }
}
