/*
 * Backs a cross-section user control whose collaborators are supplied by its creator: a plot
 * generator, a numeric presentation manager and a scenario animation options model, each stored as
 * given in the constructor. GetPlotAtPosition asks the plotter for one section's plot and turns
 * any failure into null. The project properties forward to the domain application model.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Application
{
    public class CrossSectionUserControlModel : SyrofenFormModel
    {

        private ICrossSectionPlotter _Plotter;
        private Syrofen.Framework.Application.ScenarioAnimationOptionsControlModel m_animationControlModel;

        public CrossSectionUserControlModel(
            IApplicationModel aapplicationModel,
            ICrossSectionPlotter sectionPlotter, 
            Syrofen.Framework.Manager.NumericPresentationManager npm,
            Syrofen.Framework.Application.ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel)
            :
            base("CrossSectionFormModel", aapplicationModel)
        {
            _Plotter = sectionPlotter;
            NPM = npm;
            m_animationControlModel = scenarioAnimationOptionsControlModel;
        }


        public Syrofen.Framework.Application.ScenarioAnimationOptionsControlModel ScenarioAnimationOptionsControlModel
        {
            get
            {
                return m_animationControlModel;
            }
        }

        public IProjectEventChannel ProjectEventChannel
        {
            get
            {
                return DomainApplicationModel.ProjectManager;
            }
        }

        public IDomainProject CurrentProject
        {
            get
            {
                return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            }
        }



        public ICrossSectionPlot GetPlotAtPosition(int sectionID)
        {
            try
            {
                // GetTimeStep returns 0, so the plot is always requested for time step 0.
                return _Plotter.GeneratePlot(sectionID, GetTimeStep());
            }
            catch
            {
                // The bare catch swallows every exception, including one from a null plotter, so
                // callers must handle a null plot.
                return null;
            }
        }

        private int GetTimeStep()
        {
            return 0;
        }

        public NumericPresentationManager NPM { get; private set; }



    }



}
