namespace Syrofen.IModel.RemoteSupport.Diagram
{
    /// <summary>
    /// Cross-section shapes of a channel or conduit as the geometry transformations read them from
    /// a conduit's shape field and its catalog. The values are the numbers the transformations
    /// give: -1 unknown, 0 irregular, 1 trapezoidal (cross sections and gutters), 19 parabolic and
    /// 20 triangular right-angle (gutters).
    /// </summary>
    public enum ChannelShapeType
    {
        Undefined = -1,
        Irregular = 0,
        Trapezoidal = 1,
        Rectangular = 2,
        RectangularClosed = 3,
        Circular = 4,
        Arch = 5,
        U = 6,
        InvertedArch = 7,
        Catenary = 8,
        GOST = 9,
        HorseShoe = 10,
        PowerLine = 11,
        Chilindro = 12,
        TriangularSymmetric = 13,
        Egg = 14,
        HorseShoe2 = 15,
        Parabolic = 19,
        TriangularRightAngle = 20
    }
}
