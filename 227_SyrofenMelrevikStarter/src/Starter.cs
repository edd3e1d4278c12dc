/*
 * Starts the desktop application. It shows the splash form, prepares resources and the native DLL
 * search path, and builds the application model along with its parent-form and ribbon models. It
 * then applies the command-line start-up options and runs the ribbon parent form, returning the
 * application model's exit code afterwards. The splash stays visible during this set-up, and
 * Form_Load closes it when the main form first loads. m_splashForm is the only state that Main and
 * that handler share.
 */
#region Using Directives

using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Application = System.Windows.Forms.Application;
using Telerik.Windows.Controls;

using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Framework.Application;
using Syrofen.Melrevik.Application;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Win32Api;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Syrofen.StormSewerProduct.UI.Integration.Application;
using Syrofen.Melrevik.Starter.Forms;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

#endregion

namespace Syrofen.Melrevik.Starter
{
   public static class Starter
   {
      /// <summary>
      /// Held statically so that Form_Load can close the splash form that Main creates.
      /// </summary>
      private static Form m_splashForm;

      /// <summary>
      /// The main entry point for the application.
      /// </summary>
      [STAThread]
      static int Main(string[] args)
      {
         m_splashForm = new SplashForm();
         m_splashForm.Show();
         // Pumps pending messages so the splash paints before the start-up work below occupies the
         // UI thread.
         System.Windows.Forms.Application.DoEvents();

         TD.SandDock.SandDockManager.ActivateProduct("YOUR-SANDDOCK-LICENSE-KEY");

         App.EnsureApplicationResources();

         // Adds the RealDwg folder next to the executable to the native DLL search path, so DLLs
         // loaded from there later can be found.
         Kernel32Dll.SetDllDirectory(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "RealDwg"));
         // Loads the assembly that holds the export backstage model type; the returned Assembly is
         // discarded.
         Assembly.GetAssembly(typeof(StormSewerExportRibbonBackstageUserControlModel));

         // The executing assembly's version is passed twice: once as a Version object and once as
         // its string form.
         IApplicationModel applicationModel = new StormSewerProductApplicationModel(args, ProductizationLibrary.NewStormCADApplicationDescription(
            Assembly.GetExecutingAssembly().GetName().Version, LicensePlatformType.StandaloneWithBentleyAccountSupport, Assembly.GetExecutingAssembly().GetName().Version.ToString()));
         StormSewerProductParentFormModel parentFormModel = new StormSewerProductParentFormModel(applicationModel);

         MelrevikParentFormUIModel melrevik_parentform_model = new MelrevikParentFormUIModel(parentFormModel, false);
         // Initialized before the recent-item flags are set; recent documents are managed, but
         // recent files are not.
         melrevik_parentform_model.InitializeOnStartUp();
         melrevik_parentform_model.SetIsManagingRecentFiles(false);
         melrevik_parentform_model.SetIsManagingRecentDocuments(true);

         StormSewerWPFRibbonParentFormModel parentRibbonFormModel = new StormSewerWPFRibbonParentFormModel(applicationModel);

         GraphicalDrawingParentForm ribbonParentForm = new StormCADWPFRibbonParentForm(melrevik_parentform_model, parentRibbonFormModel);
         ribbonParentForm.Icon = (Icon)GraphicResourceManager.Current["MelrevikIcon"];
         // Lets Form_Load close the splash once the main form loads.
         ribbonParentForm.Load += Form_Load;

         CommandLineParser commandLineParser = new CommandLineParser(args);

         // The start-up file is set only when the command line gives a project path.
         if (commandLineParser.ProjectPath != null)
            ribbonParentForm.StartUpFileName = commandLineParser.ProjectPath;

         // All three document values must be present; if any one is null, no document
         // specification is set.
         if ((commandLineParser.ProjectWiseDatasourceName != null) &&
            (commandLineParser.ProjectWiseFolderPath != null) &&
            (commandLineParser.ProjectWiseDocumentName != null))
            ribbonParentForm.StartUpProjectWiseDocumentSpecification = new ProjectWiseDocumentSpecification(
               commandLineParser.ProjectWiseDatasourceName, commandLineParser.ProjectWiseFolderPath, commandLineParser.ProjectWiseDocumentName);

         // Passes the splash window's handle, converted to an int, as the application model's
         // window owner.
         parentFormModel.StormSewerProductApplicationModel.WindowOwner = m_splashForm.Handle.ToInt32();

         // Runs the application in Run mode; the clean-up and exit code below follow its return.
         ribbonParentForm.StartApplication(new ApplicationContextBase(ApplicationMode.Run, false));

         melrevik_parentform_model.CloseParentFormUIModel();

         // The exit code is read from the application model after the run, so it reflects whatever
         // the model set during it.
         return applicationModel.ExitCode;
      }

      /// <summary>
      /// Close your splash form when your app is loaded
      /// </summary>
      private static void Form_Load(object sender, EventArgs e)
      {
         // Skips the close when the splash is already gone or hidden.
         if (m_splashForm != null && m_splashForm.Visible)
            m_splashForm.Close();

         // Unsubscribe - only want to close the splash form once, during start up.
         ((Form)sender).Load -= Form_Load;
      }
   }
}
