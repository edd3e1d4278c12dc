using System;

namespace Syrofen.StormSewer.EditorModel.ScenarioSetup
{
    /// <summary>
    /// Which development scenarios the scenario setup creates (the values
    /// are the ones ScenarioSetupCreator switches on, 0 both, 1 pre-development only, 2
    /// post-development only).
    /// </summary>
    public enum ScenarioCreationTypeEnum
    {
        PrePost = 0,
        PreOnly = 1,
        PostOnly = 2
    }
}
