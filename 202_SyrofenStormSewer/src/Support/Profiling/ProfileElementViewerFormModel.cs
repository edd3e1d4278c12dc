/*
 * Form model behind the profile viewer, holding the list view editor model and parent form UI
 * model given at construction. Profile builders come from the storm sewer editor form model
 * factory and use the current project's profile settings manager. A rendered profile image can be
 * wrapped in a one-section report bound to the current project. The feature manager and EGL
 * support are read through the parent form UI model.
 */
#region Using Directives

using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.CanvasLibrary.Framework;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewer.Support.Actions.Tools;
using Syrofen.Support.Support;

using Steema.TeeChart;

using ElementIDList = Syrofen.Support.Support.HmIDCollection;

#endregion

namespace Syrofen.StormSewer.Support.Profiling
{
    public class ProfileElementViewerFormModel : Syrofen.Framework.Application.SyrofenFormModel
    {
        /// <summary>
        /// The list model whose current profile this form shows.
        /// </summary>
        private ProfileElementListViewEditorModel m_ProfileElementListViewEditorModel = null;
        private StormSewerParentFormUIModelBase m_ParentFormUIModel = null;

        public ProfileElementViewerFormModel(IApplicationModel applicationModel, StormSewerParentFormUIModelBase parentFormUIModel, ProfileElementListViewEditorModel editorModel)
            : base("ProfileElementViewerFormModel", applicationModel)
        {
            m_ProfileElementListViewEditorModel = editorModel;
            m_ParentFormUIModel = parentFormUIModel;
        }

        /// <summary>
        /// Passes the unit and decimal-digit pairs through unchanged, in order station, elevation,
        /// discharge, slope and rise, and adds the current project's profile settings manager.
        /// </summary>
        public virtual ProfileBuilder NewProfileBuilder(IDomainProject adomainProject, TChart ateeChart, ArrayList elementList,
            Syrofen.Support.Units.Unit astationUnit, int astationDecimalDigits, Syrofen.Support.Units.Unit aelevationUnit, int aelevationDecimalDigits, Syrofen.Support.Units.Unit adischargeUnit, int adischargeDecimalDigits,
            Syrofen.Support.Units.Unit aslopeUnit, int aslopeDecimalDigits, Syrofen.Support.Units.Unit ariseUnit, int ariseDecimalDigits)
        {
            // Requires the domain application model to be a GraphicalApplicationModel whose form
            // factory is a StormSewerEditorFormModelFactory; any other type fails the cast.
            StormSewerEditorFormModelFactory ssEditorFormModelFactory = ( StormSewerEditorFormModelFactory )( ( GraphicalApplicationModel )DomainApplicationModel ).EditorFormModelFactory;

            return ssEditorFormModelFactory.NewProfileBuilder(adomainProject, ateeChart, elementList, CurrentProject.ProfileSettingsElementManager,
                astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits,
                aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
        }

        public IReportModel NewReportModel(Image profileImage, bool fitToPage, string title)
        {
            // The report title is the ProfileReport text looked up with the given title as its
            // argument.
            IReportGenerator reportGenerator = new XtraReportGenerator("ProfileReport", TextManager.Current["ProfileReport", title]);
            // A single image section holds the profile image and scales it to the page when
            // fitToPage is set.
            IReportSection section = new XtraReportImageSection("ProfileImage", TextManager.Current["ProfileImage"], reportGenerator, profileImage, fitToPage);
            reportGenerator.ReportSections.Add(section);

            // The report is bound to the project manager's current project.
            return new Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, new ReportGeneratorCollection(new IReportGenerator[] { reportGenerator }));
        }

        public ProfileElementListViewEditorModel ProfileElementListViewEditorModel
        {
            get
            {
                return m_ProfileElementListViewEditorModel;
            }
        }

        public StormSewerParentFormUIModelBase ParentFormUIModel
        {
            get
            {
                return m_ParentFormUIModel;
            }
        }

        public IFeatureManager FeatureManager
        {
            get
            {
                // Taken from the parent form's layout controller.
                return ParentFormUIModel.LayoutController.FeatureManager;
            }
        }

        public bool SupportsEGLInProfiles
        {
            get
            {
                return ParentFormUIModel.SupportsEGLInProfiles;
            }
        }

        protected IStormSewerProject CurrentProject
        {
            get
            {
                // Assumes the current project is a storm sewer project; a null current project
                // gives null.
                return ( IStormSewerProject )DomainApplicationModel.ProjectManager.CurrentProject;
            }
        }
    }
}
