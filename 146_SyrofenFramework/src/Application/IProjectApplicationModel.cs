using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Adapting;
using Syrofen.LicensingFacade;
using System.Security.Cryptography;
using Syrofen.Framework.Support;
using Microsoft.Win32;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.ConnectClientIntegration;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Application model that owns the project manager and the user options.
    /// </summary>
    public interface IProjectApplicationModel : IApplicationModel
    {
        /// <summary>
        /// Unit system used by default.
        /// </summary>
        Syrofen.Support.Units.UnitSystem DefaultUnitSystem { get; set; }

        /// <summary>
        /// Gets the project manager.
        /// </summary>
        /// <value>The project manager.</value>
        IProjectManager ProjectManager { get; }

        /// <summary>
        /// Gets or sets the project mode.
        /// </summary>
        /// <value>The database or file mode.</value>
        ProjectMode ProjectMode { get; set; }

        /// <summary>
        /// Gets the user options.
        /// </summary>
        /// <value>The user options.</value>
        IGlobalUserOptions UserOptions { get; }

        /// <summary>
        /// Stops the specified app.
        /// </summary>
        /// <param name="app">The app.</param>
        void Stop(ProjectProperties app);

        /// <summary>
        /// Builds the prompt shown when a document-management project is closing.
        /// </summary>
        IProjectCloseQuestionHandler CreateProjectWiseClosePrompt();

        /// <summary>
        /// Integration options for the document-management system.
        /// </summary>
        IProjectWiseIntegrationOptions ProjectWiseIntegrationOptions { get; }
        /// <summary>
        /// Engine options, kept apart from UserOptions.
        /// </summary>
        IEngineGlobalUserOptions EngineOptions { get; }
    }
}
