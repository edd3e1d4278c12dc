/*
 * Menu command that, on click, gets the graphical action factory from the application model, asks
 * it for a save-package-file action with a null argument, and executes that action straight away.
 */
namespace Syrofen.Ixtavan.ArcGIS.UI
{
   using System;
   using System.Runtime.InteropServices;

   using Syrofen.ArcGIS;
   using Syrofen.ArcGIS.UI;
   using Syrofen.Drawing.Control.Support.Actions;

   using Microsoft.Win32;

   /// <summary>
   /// Parent Menu Bar Menu Button
   /// </summary>
   [Guid("A5438403-37F9-4A94-8F51-7F750F1291A8")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.SaveToPackageCommand")]
   public class SaveToPackageCommand : ParentCommandBase
   {
      #region Constructors

      public SaveToPackageCommand()
      {
         this.SetCaptionKey("FileSaveToPackageFile");

         // Marked as needing a project, unlike the two seed save commands, which leave this unset.
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         (ApplicationManagerBase.GetInstance()
                                .ApplicationModel.GetActionFactory<GraphicalActionFactory>()
                                .GetSavePackageFileAction(null)).Execute();
      }
      #endregion
   }
}
