/*
 * Menu command that builds the XML-generated report. On click it gets the application manager,
 * takes the graphical action factory from its model, builds a report action from a metafile
 * callback and the graphable element type IDs, and runs that action at once.
 */
namespace Syrofen.Ixtavan.ArcGIS.UI
{
   using System;
   using System.Runtime.InteropServices;

   using Syrofen.ArcGIS;
   using Syrofen.ArcGIS.UI;
   using Syrofen.Drawing;
   using Syrofen.Drawing.Control.Application;
   using Syrofen.Drawing.Control.Support.Actions;
   using Syrofen.Support.Support;

   using Microsoft.Win32;

   /// <summary>
   /// Parent Menu Bar Menu Button
   /// </summary>
   [Guid("BB5D1953-76AF-4583-8E65-3A8D5D33F94D")]
   [ComVisible(true)]
   [ProgId("Syrofen.Ixtavan.ArcGIS.UI.CustomReportCommand")]
   public class CustomReportCommand : ParentCommandBase
   {
      #region Constructors

      public CustomReportCommand()
      {
         this.SetBitmap("customreport");
         this.SetCaptionKey("ReportXMLGenerated");
         // Flags the command as needing a project.
         this.RequiresProject = true;
      }

      #endregion



      #region Public Methods

      public override void OnClick()
      {
         // The parent form's UI model must be a GraphicalParentFormUIModelBase, or the explicit
         // cast in the next statement throws InvalidCastException.
         IApplicationManager appManager = ApplicationManagerBase.GetInstance();
         (appManager.ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetXMLGeneratedReportAction(MetafileLibrary.CreateMetafileFromBoundingRegion,
                   ((GraphicalParentFormUIModelBase) appManager.ParentFormSurrogate.ParentFormUIModel).GetGraphableElementTypeIDs())).Execute();
      }
      #endregion
   }
}
