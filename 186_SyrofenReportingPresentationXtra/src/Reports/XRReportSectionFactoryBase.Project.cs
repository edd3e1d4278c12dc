using Syrofen.Framework.Application;

namespace Syrofen.Reporting.Presentation.XtraReports.Reports
{
   /// <summary>
   /// The rest of the section factory: the open project of its application.
   /// </summary>
   public abstract partial class XRReportSectionFactoryBase
   {
      private IDomainProject GetDomainProject()
      {
         return (IDomainProject)((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject;
      }
   }
}
