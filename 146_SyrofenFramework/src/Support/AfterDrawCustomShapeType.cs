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
        // The SCADA simulator's marks (217): filled shapes drawn on a pointer north of the element, the
        // shutdown marks and the power outage triangle.
        NORTHPOINTER_FILLED_CIRCLE = 21701, NORTHPOINTER_FILLED_X = 21702, NORTHPOINTER_FILLED_TRIANGLE = 21703, NORTHPOINTER_FILLED_LIGHTNINGBOLT = 21704,
        SHUTDOWN = 21705, SHUTDOWN_X = 21706, POWEROUTAGE_FILLED_TRIANGLE = 21707,
    }
}
