/*
 * Supplies project paths for external tools: the directory, file and store file, plus the work and
 * working directories and working files.
 */
namespace Syrofen.Framework.Support
{
    public interface IExternalToolApplicationPathModel
    {
        string GetProjectDirectory();
        string GetProjectFileName();
        string GetProjectStoreFileName();
        string GetProjectWorkDir();
        string GetProjectWorkingDir();
        string GetProjectWorkingFilename();
        string GetProjectWorkingStoreFilename();
    }
}
