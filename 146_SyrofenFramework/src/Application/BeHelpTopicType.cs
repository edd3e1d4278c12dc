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
        AutomatedDesign
    }
}
