namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Help topics that can be opened directly.
    /// </summary>
    public enum BeHelpTopicType
    {
        ModelBuilder,
        DarwinCalibrator,
        ScenarioManagement,
        SystemHeadCurves,
        AutomatedFireFlow,
        ArcGISIntegration,
        Licensing,
        AutomatedDesign,
        // The pump index topic the combination pump curve editor (217) opens.
        PumpIndex = 21721
    }
}
