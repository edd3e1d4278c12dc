// Stand-in for the maker's recommendation/CONNECT project API (outside code, no registry serves it).
// Choosing or looking up a CONNECT project needs a signed-in user; nobody is ever signed in here, so
// both answer the empty project (ID Guid.Empty), which callers read as "no project".
using System;
using System.Threading.Tasks;

namespace Bentley.Recommendation.API.V1
{
    /// <summary>A CONNECT project: its id and name.</summary>
    public struct ProjectInfo
    {
        public Guid ID { get; set; }

        public string Name { get; set; }
    }

    /// <summary>The project calls; only the members that callers use.</summary>
    public static class Service
    {
        /// <summary>Shows the project chooser: signed out, it closes as if cancelled.</summary>
        public static ProjectInfo RunProjectChooser(int productId, Guid currentProject, IntPtr parentWindow, string culture, string windowTitle, string prompt, object reserved)
        {
            return default(ProjectInfo);
        }

        /// <summary>Looks a project up: signed out, no project is found.</summary>
        public static Task<ProjectInfo> GetProjectInfoAsync(Guid projectId, string culture)
        {
            return Task.FromResult(default(ProjectInfo));
        }
    }
}
