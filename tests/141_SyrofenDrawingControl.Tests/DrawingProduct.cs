/*
 * Test doubles that let a real drawing control be loaded outside the full application: an
 * application model whose settings live under a folder the test chooses, and a drawing control
 * model built on it. Tests create the application model with a fresh folder, wrap it in the
 * control model, and pass that to the control's LoadUserControl. Most overrides give false, null,
 * an empty table or do nothing. The only path that throws is the scenario list.
 */
using System;
using System.Collections;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Tests;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.Drawing.Control.Tests
{
    /// <summary>
    /// The graphical product's application model and drawing control model (as 202 gives them):
    /// the graphical user options in a folder of the test's own.
    /// </summary>
    internal sealed class DrawingApplicationModel : DomainApplicationModel
    {
        /// <summary>
        /// Backs the Description property, and also supplies the folder that the global user
        /// options settings file uses.
        /// </summary>
        private readonly TestApplicationDescription m_description;

        /// <summary>
        /// The base class gets an empty argument array. The description roots the model's files in
        /// the given directory.
        /// </summary>
        public DrawingApplicationModel(string directory)
            : base(new object[0])
        {
            m_description = new TestApplicationDescription(directory);
        }

        public override IApplicationDescription Description { get { return m_description; } }
        public override bool SupportsVariousDrawingStyles { get { return false; } }
        public override bool SupportsMultipleViewIndependence { get { return false; } }
        /// <summary>
        /// Projects come from a file-mode TestProject on the base class's project manager.
        /// </summary>
        public override IProject InstantiateProject() { return new TestProject(ProjectMode.File, ProjectManagerBase); }
        public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt() { return null; }
        public override IEditorModelFactory EditorModelFactory { get { return null; } }
        public override IReportFormModelFactory ReportFormModelFactory { get { return null; } }
        protected override Hashtable NewNumericFormatterMap() { return new Hashtable(); }
        protected override ReportSectionFactoryBase NewReportSectionFactory() { return null; }
        protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e) { }
        protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea) { }

        /// <summary>
        /// The directory argument is ignored. Options go under the description's AppFilesDirectory,
        /// so each test writes them inside its own folder.
        /// </summary>
        protected override GlobalUserOptionsSettingsFile NewGlobalUserOptionsSettingsFile(string astringDirectory)
        {
            return new GraphicalDomainGlobalUserOptionsSettingsFile(m_description.AppFilesDirectory);
        }
    }

    internal sealed class DrawingControlModel : GLDrawingControlModelBase
    {
        public DrawingControlModel(IDomainApplicationModel applicationModel)
            : base("DrawingControlModel", applicationModel)
        {
        }

        /// <summary>
        /// Any path in the control that asks for a scenario list ends the test with this exception.
        /// </summary>
        protected override IAvailableScenarioCollection NewAvailableScenarioCollection()
        {
            throw new InvalidOperationException("no scenario list in the drawing control");
        }
    }
}
