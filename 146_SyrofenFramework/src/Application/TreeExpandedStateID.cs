namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Storage ids of the tree expanded-state managers in a project's settings file; each is the
    /// id that SettingsFileId gives that manager.
    /// </summary>
    public static class TreeExpandedStateID
    {
        public const int Scenarios = (int)SettingsFileId.ScenarioTreeExpandedStateManager;
        public const int Alternatives = (int)SettingsFileId.AlternativesTreeExpandedStateManager;
        public const int Prototypes = (int)SettingsFileId.PrototypeTreeExpandedStateManager;
        public const int NamedViews = (int)SettingsFileId.NamedViewTreeExpandedStateManager;
        public const int Libraries = (int)SettingsFileId.EngineeringLibraryTreeExpandedStateManager;
    }
}
