/*
 * Builds a fake host for panel models: an application model, project manager, project and user
 * interface. Each fake's getters return the others, so any one of them can be reached from
 * another. Subscriptions to ProjectOpened are collected, and OpenProject raises them. Build this
 * object first, hand Model to the models under test so they can subscribe, then call OpenProject.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Mapping.Tests
{
    /// <summary>
    /// The host's side of a mapping panel: an application model whose project manager holds one
    /// project over the model (a domain project that is also a mapping project), and that raises
    /// the project's opening to whoever subscribed.
    /// </summary>
    internal sealed class MappingApplication
    {
        public readonly Fake<IDomainApplicationModel> Application = new Fake<IDomainApplicationModel>();
        public readonly Fake<IProjectManager> Projects = new Fake<IProjectManager>();
        public readonly Fake<IDomainProject> Project = new Fake<IDomainProject>();
        public readonly Fake<IUserInterface> UserInterface = new Fake<IUserInterface>();
        public readonly NumericPresentationManager Formats = new NumericPresentationManager();
        /// <summary>
        /// Collects the handlers added through add_ProjectOpened. It stays null until one is added,
        /// and OpenProject then throws a NullReferenceException.
        /// </summary>
        private ProjectEventHandler m_opened;

        public MappingApplication(MappingModel model, ContourDefinitionManager contours)
        {
            // The project's number formats: the model's elevation and the standard coefficient.
            Formats.AddFormatter(new NumericFormatter(1, MappingModel.ElevationFormatter, Unit.Feet, "f", 1));
            // Formatter 2 is unitless and shows three decimals in fixed-point format.
            Formats.AddFormatter(new NumericFormatter(2, "coefficient", Unit.FromIndex(UnitConversionManager.UnitIndex.None), "f", 3));
            // The contour manager may be null, as the callers that pass null show. Its getter then
            // returns null.
            Project.Returns("get_DomainDataSet", model.DataSet)
                .Returns("get_ScenarioManager", model.DataSet.ScenarioManager)
                .Returns("get_NumericPresentationManager", Formats)
                .Returns("get_ContourDefinitionManager", contours)
                .Returns("get_IsOpen", true)
                .Returns("get_ProjectManager", Projects.Object);
            // Adding to the event reaches the fake as an add_ProjectOpened call, with the delegate
            // as its only argument.
            Projects.Returns("get_CurrentProject", Project.Object)
                .Returns("get_ApplicationModel", Application.Object)
                .On("add_ProjectOpened", args => { m_opened += (ProjectEventHandler)args[0]; return null; });
            // Each value is created once here, so every get returns the same channel instance.
            Application.Returns("get_ApplicationEventChannel", new ApplicationEventChannel())
                .Returns("get_ScenarioEventChannel", new ScenarioEventChannel())
                .Returns("get_ProjectManager", Projects.Object)
                .Returns("get_UserInterface", UserInterface.Object)
                .Returns("get_Description", new Fake<IApplicationDescription>().Object)
                .Returns("get_LicensedFeatureSet", new Fake<ILicensedFeatureSet>().Object);
        }

        public IDomainApplicationModel Model
        {
            get { return Application.Object; }
        }

        /// <summary>
        /// Raises ProjectOpened with the project manager as sender and the one fake project as the
        /// argument.
        /// </summary>
        public void OpenProject()
        {
            m_opened(Projects.Object, new ProjectEventArgs(Project.Object));
        }
    }
}
