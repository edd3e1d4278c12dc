namespace Syrofen.Framework.Support
{
    /// <summary>
    /// One manager for both view association modes: the scenario mode and the symbology
    /// definition mode.
    /// </summary>
    public interface IViewAssociationsModeManager : IViewAssociationsScenarioModeManager, IViewAssociationsSymbologyModeManager
    {
    }
}
