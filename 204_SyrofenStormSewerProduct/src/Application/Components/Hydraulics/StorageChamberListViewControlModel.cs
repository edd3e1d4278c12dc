/*
 * Drives the storage chamber list view. It builds list and property grid editor models over the
 * project's storage chamber support elements, and it opens the storm sewer engineering library
 * dialog for the storage chamber library. It also produces a detailed report for one row. The
 * report path creates a report generator for the chosen position and adds a fixed-size graph
 * section when a graph is active. It then wraps the generator in a collection and runs it through
 * a generic report model while a progress form is shown.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewerProduct.Application.Components.Hydraulics
{
    public class StorageChamberListViewControlModel : StormSewerProductListViewControlModelBase
    {
        #region Constructors
        public StorageChamberListViewControlModel(IApplicationModel aapplicationModel)
            : base("StorageChamberListViewControlModel", aapplicationModel)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Builds a new grid editor model on every call, using the same manager, undo manager and
        /// event channel as the list editor model.
        /// </summary>
        public StorageChamberPropertyGridEditorModel GetPropertyGridEditorModel()
        {
            IDomainProject project = ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            return new StorageChamberPropertyGridEditorModel(project.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.StorageChamber),
                 project.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, project.UndoManager, DomainApplicationModel, project);
        }

        /// <summary>
        /// Builds the library form model with the storage chamber library name, the same name that
        /// StandardEngineeringLibraryTypes returns. It shows the form as a modal dialog over the
        /// application's owner window.
        /// </summary>
        public override void BrowseEngineeringLibrary()
        {
            Syrofen.StormSewer.Application.EngineeringLibrary.StormSewerEngineeringLibraryEditorFormModel libraryEditorFormModel;
            Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm form;
            libraryEditorFormModel = new StormSewer.Application.EngineeringLibrary.StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, false, "StorageChamberLibrary", false);
            form = new Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(libraryEditorFormModel);
            FormLibrary.ShowDialog(form, DomainApplicationModel.UserInterface.OwnerWindow, true);
        }

        public override void ShowDetailedReport(int aintPosition)
        {
            //Create reportpackets
            IReportGenerator reportGenerator = NewReportGenerator(aintPosition);

            // Create active graph
            if ( ActiveGraphModel != null )
            {
                IGraphReportSection graphSection
                    = new XtraReportGraphSection("GraphSection",
                                                    String.Empty,
                                                    reportGenerator,
                                                    ChartType.None,
                                                    ActiveGraphModel,
                                                    false);
                // Scaling is turned off and custom sizing turned on so that the explicit 400 by
                // 400 width and height set below apply to the graph.
                graphSection.Scale = false;
                graphSection.CustomSize = true;
                graphSection.GraphWidth = 400;
                graphSection.GraphHeight = 400;
                reportGenerator.ReportSections.Add(graphSection);
            }

            // The report model takes a collection of generators, so the single generator is
            // wrapped in one.
            ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
            reportGeneratorCollection.Add(reportGenerator);

            using ( XtraGenericReportModel reportModel = new XtraGenericReportModel(ProjectApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection) )
            {
                try
                {
                    // The progress form is tied to the report model while it runs. The finally
                    // block closes every form held by FormManager, whether the report succeeds,
                    // returns false or throws.
                    EyeCandyProgressForm pif = new EyeCandyProgressForm(reportModel, ApplicationModel.UserInterface.OwnerWindow);
                    reportModel.MeasureStringDelegate = MeasureStringDelegate;
                    // The report is opened only when RunReport returns true.
                    if ( reportModel.RunReport() )
                        reportModel.OpenReport();
                }
                finally
                {
                    FormManager.Current.CloseAll();
                }
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Names the single library type, the same one BrowseEngineeringLibrary opens.
        /// </summary>
        public override string[] StandardEngineeringLibraryTypes
        {
            get
            {
                return new string[] {"StorageChamberLibrary"};
            }
        }

        /// <summary>
        /// Override that creates the list editor model over the storage chamber support element
        /// manager of the current project.
        /// </summary>
        protected override IListViewEditorModel GetListViewEditorModel()
        {
            IDomainProject project = ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            return new StorageChamberListViewEditorModel(project.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.StorageChamber),
                project.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, project.UndoManager, DomainApplicationModel, project);
        }
        #endregion

        #region Properties
        public StorageChamberListViewEditorModel StorageChamberListViewEditorModel
        {
            get
            {
                // Gives null if the base list editor model is not a
                // StorageChamberListViewEditorModel.
                return ListViewEditorModel as StorageChamberListViewEditorModel;
            }
        }
        #endregion
    }
}
