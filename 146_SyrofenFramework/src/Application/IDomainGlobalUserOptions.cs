/*
 * Read-write options for prompting a compaction between opens and for forcing compaction on open.
 */
namespace Syrofen.Framework.Application
{
    public interface IDomainGlobalUserOptions
    {
        #region Properties
        int OpensBetweenCompactPrompt { get; set; }

        bool OpensBetweenCompactPromptEnabled { get; set; }

        bool ForceCompactOnOpen { get; set; }
        #endregion
    }
}
