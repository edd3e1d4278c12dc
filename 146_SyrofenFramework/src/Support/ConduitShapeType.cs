/*
 * Numbers the conduit cross-section shapes with explicit values, so a shape keeps its number when
 * members are added or reordered. The core shapes run from 0 to 22, followed by Arch at 30 and
 * Riser at 31. The rest sit in five-digit blocks: Diversion alone at 16301, and a group from 20201
 * to 20226. These keep well clear of the core range.
 */
namespace Syrofen.Framework.Support
{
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
        /// <summary>
        /// Values 23 to 29 are unused; Arch and Riser take 30 and 31.
        /// </summary>
        Arch = 30,
        // The riser conduit of the SUE MX import (181).
        Riser = 31,
        // A diversion link that the InRoads drainage export (163) writes as a zero-sized conduit.
        Diversion = 16301,
        // Shapes that 202's conduit read-only handler tells apart.
        NoShape = 20201, ConcreteCurvedTop = 20202, BoxArch = 20203, ConcreteWinged = 20204, EggBased = 20205,
        HorizEggSemiEllip = 20206, VertEggSemiEllip = 20207, EggFactor = 20208, OvalFlat = 20209, OvalQuarterCircle = 20210,
        OvalFourCenter = 20211, OvalSuperellipse = 20212, ConcreteHorizontalElliptical = 20213, HorizEllipseFactor = 20214,
        VertEllipseFactor = 20215, VerticalEllipse = 20216, BoxTown = 20217, AppB_Concrete = 20218, AppB_Concrete25 = 20219,
        AppB_Concrete35 = 20220, AppB_Concrete41 = 20221, AppB_Concrete49 = 20222, AppB_Concrete66 = 20223, AppB_Concrete93 = 20224,
        /// <summary>
        /// The block ends at 20226, and C# would accept a duplicate value without complaint, so a
        /// new shape needs an unused number.
        /// </summary>
        AppB_CorrPipeArch = 20225, AppB_SmoothSteelPipeArch = 20226,
    };
}
