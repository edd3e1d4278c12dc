using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Support.User;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Specifies the contract for a generic report model.
    /// </summary>
    public interface IReportModel : IProcessInProgress, INamable, ILabeled, IDisposable
    {
        /// <summary>
        /// Builds the report and returns whether it succeeded.
        /// </summary>
        bool RunReport();
        
        /// <summary>
        /// Update the report information and regenerate the report using that information.
        /// </summary>
        /// <returns></returns>
        bool RegenerateReport();

        /// <summary>
        /// Description of the application shown in the report.
        /// </summary>
        IApplicationDescription ApplicationDescription { get; set; }
        String ReportName { get; set; }
        bool SupportsSortedCategories { get; set; }
        /// <summary>
        /// ProjectTitle, ProjectEngineer and Filename are read-only and come from the project.
        /// </summary>
        String ProjectTitle { get; }
        String ProjectEngineer { get; }
        String Filename { get; }
        /// <summary>
        /// Whether sections start on a new page.
        /// </summary>
        bool UsePageBreak { get; set; }

        /// <summary>
        /// Arguments are passed as a params object array and are not typed.
        /// </summary>
        void OpenReport(params object[] args);
        void PrintReport(params object[] args);
        void RunAndOpenReport(params object[] args);
    }
}
