namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Shapes drawn over elements after the main draw. Values are implicit from 0.
    /// </summary>
    public enum AfterDrawCustomShapeType
    {
        Circle,
        XInCircle,
        Hydrant,
        Fire,
        PipeBreak,
        IsolateBreak,
        FilledCircle,
        X,
        FilledTriangle,
        FilledLightningBolt,
        // No custom shape (the drawing part, 140).
        NONE = -1,
        // Other names the drawing domain (142) uses.
        Simple = Circle,
        ChannelA = 10,
        ChannelTotalDepth = 11,
        DefaultConduit = 12,
        FlowRate = 13,
        HydraulicRadiusLength = 14,
        Line = 15,
        Pump = 16,
        RoughnessWidthScale = 17,
        ThermalConductionCoefficient = 18,
        UtilityFeature = 19,
    }
}
