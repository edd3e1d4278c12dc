/*
 * Abstract base for wizard page models of a pump performance study. It holds the same application
 * model, project and study as the page control model base, and also the study's editor model. The
 * constructor sets every property once, and their private setters let subclasses read them but not
 * replace them.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpPerformances
{
   public abstract class PerformanceStudyPageModelBase : WizardPageModel
   {
      public PerformanceStudyPageModelBase(IApplicationModel applicationModel, IDomainProject project, PumpPerformanceStudyEditorModel performanceStudyEditorModel, PerformanceStudy performanceStudy)
      {         
         PerformanceStudy = performanceStudy;
         ApplicationModel = applicationModel;
         CurrentProject = project;
         PerformanceStudyEditorModel = performanceStudyEditorModel;
      }

    protected IApplicationModel ApplicationModel
    {
       get;
       private set;
    }

    protected IDomainProject CurrentProject
    {
       get;
       private set;
    }

    /// <summary>
    /// Read from CurrentProject on each access rather than cached, so a null project makes this
    /// throw NullReferenceException.
    /// </summary>
    protected NumericPresentationManager CurrentNumericPresentationManager
    {
       get
       {
          return CurrentProject.NumericPresentationManager;
       }
    }

    protected PerformanceStudy PerformanceStudy
    {
       get;
       private set;
    }

    protected PumpPerformanceStudyEditorModel PerformanceStudyEditorModel
    {
       get;
       private set;
    }
   }
}
