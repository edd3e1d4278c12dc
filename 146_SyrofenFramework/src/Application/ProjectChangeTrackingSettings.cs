/*
 * Choices for change tracking on new and on opened projects. Opened projects add a prompt-once
 * case for older models.
 */
namespace Syrofen.Framework.Application
{
    public enum NewProjectChangeTracking
    {
        Track = 0,
        DoNotTrack = 1,
        Prompt = 2
    }

    public enum OpenProjectChangeTracking
    {
        Track = 0,
        DoNotTrack = 1,
        AlwaysPrompt = 2,
        PromptOnceOlderModels = 3,

    }
}
