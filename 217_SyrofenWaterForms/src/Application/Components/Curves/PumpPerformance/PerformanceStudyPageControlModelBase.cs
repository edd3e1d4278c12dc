/*
 * Abstract base for wizard page control models of a pump performance study. The constructor stores
 * the application model, project and study in properties with private setters, so subclasses can
 * read them but not replace them. CurrentNumericPresentationManager reads the project's manager on
 * each access, so CurrentProject must not be null when it is used.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpPerformance
{
   public abstract class PerformanceStudyPageControlModelBase : WizardPageControlModel
   {
      public PerformanceStudyPageControlModelBase(IApplicationModel applicationModel, IDomainProject project, PerformanceStudy performanceStudy)
      {         
         PerformanceStudy = performanceStudy;
         ApplicationModel = applicationModel;
         CurrentProject = project;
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
   }
}
