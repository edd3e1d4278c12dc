namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Values are explicit. 23 to 29 are unused and Arch is 30, so new members need a value checked
    /// against both ranges.
    /// </summary>
    public enum ConduitShapeType
    {
        IrregularChannelType = 0,
        TrapezoidalChannel = 1,
        CircularPipeType = 2,
        BoxPipeType = 3,
        BasketHandlePipeType = 4,
        EllipticalPipeType = 5,
        HorseshoePipeType = 6,
        EggPipeType = 7,
        SemiEllipsePipeType = 8,
        CatalogPipeType = 9,
        PipeArchType = 10,
        VirtualType = 11,
        SemiCircularPipeType = 12,
        CatenaryPipeType = 13,
        GothicPipeType = 14,
        ModBasketHandlePipeType = 15,
        RectRoundChannelType = 16,
        RectTriangleChannelType = 17,
        PowerChannelType = 18,
        ParabolicChannel = 19,
        TriangularChannel = 20,
        RectangularChannel = 21,
        IrregularClosedSectionType = 22,
        Arch = 30,
        // The riser conduit of the SUE MX import (181), a shape no member above is.
        Riser = 31,
        // A diversion link that the InRoads drainage export (163) writes as a zero-sized conduit; no member above is it.
        Diversion = 16301,
    };
}
