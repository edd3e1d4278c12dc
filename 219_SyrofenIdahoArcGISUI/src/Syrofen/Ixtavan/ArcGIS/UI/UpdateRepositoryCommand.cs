/*
 * Menu command that calls the inherited ExecuteCommand with 263 on click. RepositoryManagementMenu
 * lists it at position 1.
 */
namespace Syrofen.Ixtavan.ArcGIS.UI
{
   using System;
   using System.Runtime.InteropServices;

   using Syrofen.ArcGIS.UI;

   using Microsoft.Win32;

   /// <summary>
   /// Parent Menu Bar Menu Button
   /// </summary>
   [Guid("C7763AE3-3646-45E3-9C34-C70DE5704AC6")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.UpdateRepositoryCommand")]
   public class UpdateRepositoryCommand : ParentCommandBase
   {
      #region Constructors

      public UpdateRepositoryCommand()
      {
         this.SetCaptionKey("FileUpdateRepository");

         // Flagged as needing a project, like SaveToPackageCommand.
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         // 263 is passed alone, with no document type alongside it.
         this.ExecuteCommand(263);
      }
      #endregion
   }
}
