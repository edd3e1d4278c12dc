/*
 * Loads cross-section data by element id, with one getter per shape.
 * GetIsCrossSectionShapeSupported lets a caller check a shape first, because each getter returns
 * that shape's own data type.
 */
using Syrofen.StormSewer.Support.CrossSections;

namespace Syrofen.StormSewer
{
    public interface ICrossSectionDataLoader
    {
        bool GetIsCrossSectionShapeSupported(CrossSectionShape crossSectionShape);
        RectangularCrossSectionData GetRectangularCrossSectionData(int id);
        TrapezoidalCrossSectionData GetTrapezoidalCrossSectionData(int id);
        ParabolicCrossSectionData GetParabolicCrossSectionData(int id);
        CircularCrossSectionData GetCircularCrossSectionData(int id);
        IrregularCrossSectionData GetIrregularCrossSectionData(int id);
    }
}
