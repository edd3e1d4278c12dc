/*
 * Element-table menu command for DocumentTypes.OrificeBetweenPipes, listed at position 30 of
 * ElementTablesMenu. Clicking it calls the inherited ExecuteCommand with 10 and the enum value
 * cast to int.
 */
namespace Syrofen.Ixtavan.ArcGIS.UI
{
   using System;
   using System.Runtime.InteropServices;

   using Syrofen.ArcGIS.UI;
   using Syrofen.Drawing.Domain;

   using Microsoft.Win32;

   /// <summary>
   /// Parent Menu Bar Menu Button
   /// </summary>
   [Guid("8B81732D-31C9-4091-820F-A7C01F07496D")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.ElementTablesOrificeBetweenPipesCommand")]
   public class ElementTablesOrificeBetweenPipesCommand : ParentCommandBase
   {
      #region Constructors

      /// <summary>
      /// Sets the bitmap and caption keys by string and flags the command as needing a project.
      /// </summary>
      public ElementTablesOrificeBetweenPipesCommand()
      {
         this.SetBitmap("orificebetweenpipes");
         this.SetCaptionKey("MenuItemPaletteOrificeBetweenPipes");
         this.RequiresProject = true;
      }

      #endregion

      #region Public Methods

      public override void OnClick()
      {
         this.ExecuteCommand(10, (int) 
            DocumentTypes.OrificeBetweenPipes);
      }
      #endregion
   }
}
