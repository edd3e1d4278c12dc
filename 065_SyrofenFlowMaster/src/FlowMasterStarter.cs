/*
 * Program entry point. It first shows the splash form and pumps messages so the splash paints
 * before the slow setup runs. It then builds the application model, the parent form model and the
 * parent form, in that order, each taking the previous one. The first command-line argument, if
 * any, becomes the startup file. A one-shot Load handler closes the splash once the parent form
 * loads, and the model's exit code becomes the process exit code.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Support;
using Syrofen.Support.Library;

using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Forms;
using Syrofen.FlowMaster.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using TD.SandDock;

namespace Syrofen.FlowMaster
{
    public class FlowMasterStarter
    {
        /// <summary>
        /// This is static so that Form_Load, which only receives the loading form, can reach the
        /// splash.
        /// </summary>
        static FlowMasterSplashForm m_splashForm = null;

        [STAThread]
        static int Main(string[] args)
        {
            m_splashForm = new FlowMasterSplashForm();
            m_splashForm.Show();
            // DoEvents handles pending paint messages so the splash is drawn before the blocking
            // construction below.
            System.Windows.Forms.Application.DoEvents();

            SandDockManager.ActivateProduct(@"YOUR_SANDDOCK_LICENSE_KEY");
            System.Windows.Forms.Application.EnableVisualStyles();

            // Create the Model for the application and its primary form
            IApplicationModel amodelApplication = new FlowMasterApplicationModel(args);

            SyrofenParentFormModel formModel = new FlowMasterParentFormModel(amodelApplication);

            SyrofenParentForm fmParentForm = new FlowMasterParentForm(formModel);

            // Only the first argument is treated as a startup file, and the model still receives
            // the full array.
            if (args.Length > 0)
            {
                ((FlowMasterParentForm)fmParentForm).StartUpFile = args[0];
            }
            fmParentForm.Load += Form_Load;

            ((ApplicationModelBase)amodelApplication).WindowOwner = fmParentForm.Handle.ToInt32();
            // Each time ApplicationStarted is raised, the owner is reset from the form's handle,
            // so the model holds the handle as of that moment.
            ApplicationModelBase.ApplicationStarted += (sender, e) => { ((ApplicationModelBase)amodelApplication).WindowOwner = fmParentForm.Handle.ToInt32(); };

            // Start the application
            fmParentForm.StartApplication(ApplicationMode.Run);

            // The exit code is read from the model after StartApplication returns.
            return (amodelApplication.ExitCode);
        }

        static void Form_Load(object sender, EventArgs e)
        {
            // The null and Visible checks skip a splash that is already gone. The handler then
            // removes itself so later Load events do nothing.
            if (m_splashForm != null && m_splashForm.Visible)
            {
                m_splashForm.Close();
            }
            ((Form)sender).Load -= Form_Load;
        }
    }
}
