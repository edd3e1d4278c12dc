/*
 * Registers the PreLoad command, which reads one string from the command line and uses it as the
 * product name for the whole load: it stores it in ACADLibrary.ProductName, switches the profile,
 * loads three product assemblies from this loader's folder, trusts that folder and queues the
 * product's startup commands.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Syrofen.Arx.Managed
{
    public class HLoader
    {
        [CommandMethod("PreLoad")]
        public void preLoad()
        {
            string hammerInstallationDirectory = Library.AssemblyDirectory;
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            PromptStringOptions pso = new PromptStringOptions("Installation Directory: ");
            PromptResult pr = ed.GetString(pso);
            // Cancelling the prompt returns before any state is changed.
            if (pr.Status != PromptStatus.OK)
            {
                return;
            }
            string strInstallDirectory = pr.StringResult;
            ACADLibrary.ProductName = strInstallDirectory;
            /// This function needs to be called before loading the assemblies
            /// Change the active profile to Bentley product
            try
            {
                // An exception in any step skips the rest; earlier steps, such as a profile
                // already copied into the registry, are not undone, and the error is only shown in
                // a message box.
                ACADLibrary.ChangeActiveProfile(strInstallDirectory);

                // Loads the product assemblies from this loader's folder, for example
                // "Syrofen.WaterCAD.ComClient.Controls.dll".
                Assembly.LoadFrom("file:///" + hammerInstallationDirectory + "\\\\Syrofen." + strInstallDirectory + ".ComClient.Controls.dll");
                Assembly.LoadFrom("file:///" + hammerInstallationDirectory + "\\\\Syrofen." + strInstallDirectory + ".ComClient.Manager.dll");
                Assembly.LoadFrom("file:///" + hammerInstallationDirectory + "\\\\Syrofen." + strInstallDirectory + ".ComClient.Interfaces.dll");

                Library.SetTrustedPath();
                ACADLibrary.LoadApplication(strInstallDirectory);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
    }
}
