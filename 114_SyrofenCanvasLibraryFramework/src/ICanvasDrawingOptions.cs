/*
 * Declares storable canvas drawing options: a text height multiplier, a background color, and line
 * widths for the ground elevation, structure, hydraulic grade and energy grade lines.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface ICanvasDrawingOptions : IStorageAtom, INamable, ICloneable
    {
        double TextHeightMultiplier { get; set; }
        DrawingColor BackgroundColor { get; set; }

        double GroundElevationLineWidth { get; set; }
        double StructureLineWidth { get; set; }
        double HydraulicGradeLineWidth { get; set; }
        double EnergyGradeLineWidth { get; set; }

        void CopyFrom(object drawingOptions);
    }
}
