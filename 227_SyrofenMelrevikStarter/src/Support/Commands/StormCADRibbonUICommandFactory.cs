/*
 * Supplies StormCAD-specific versions of four ribbon commands (import, export, help and database
 * import) by overriding creation hooks of the storm sewer ribbon factory it derives from. Each
 * hook builds a new command from the ParentFormUIModel, ParentForm and RibbonServices that the
 * constructor passes to the base class.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.UI.Integration.Support;
using Syrofen.Drawing.UI.Integration.Support.Commands;
using Syrofen.Drawing.UI.Integration.Support.Commands.Backstage;
using Syrofen.Melrevik.Starter.Support.Commands.Backstage;
using Syrofen.Framework.Support;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.UI.Integration;
using Syrofen.StormSewerProduct.UI.Integration.Support.Commands;
using Syrofen.StormSewerProduct.UI.Integration.Support.Commands.Backstage;

namespace Syrofen.Melrevik.Starter.Support.Commands
{
   public class StormCADRibbonUICommandFactory : StormSewerRibbonUICommandFactory
   {
      /// <summary>
      /// Adds no state of its own; all four dependencies go straight to the base constructor.
      /// </summary>
      public StormCADRibbonUICommandFactory(Framework.Windows.Forms.Application.SyrofenParentFormUIModelBase parentFormUIModel, DrawingControlDelegate drawingControlDelegate, IParentFormEx parentForm, IRibbonServices ribbonServices)
         : base(parentFormUIModel, drawingControlDelegate, parentForm, ribbonServices)
      {
      }

      #region Creates
      protected override IRibbonUICommand CreateImportCommand()
      {
         // Wraps a NullCommand keyed "FileImport", repeats that key in four string slots with the
         // lowercase "import" after them, and passes this factory as the final argument.
         return new StormCADImportUICommand(new NullCommand(ParentFormUIModel, "FileImport"),
            "FileImport",
            "FileImport", "FileImport",
            "FileImport", "import",
            ParentFormUIModel, ParentForm, RibbonServices, this);
      }

      protected override IRibbonUICommand CreateExportCommand()
      {
         // Unlike import and help, export wraps a BackstageItemCommand rather than a NullCommand.
         return new StormCADExportUICommand(new BackstageItemCommand(ParentFormUIModel, "FileExport"),
            "FileExport", "FileExport", "FileExport",
            "FileExport", "export",
            ParentFormUIModel, ParentForm, RibbonServices, this);
      }

      protected override IRibbonUICommand CreateHelpCommand()
      {
         return new StormCADHelpUICommand(new NullCommand(ParentFormUIModel, "FileHelp"),
            "FileHelp", "FileHelp", "FileHelp",
            "FileHelp", "help",
            ParentFormUIModel, ParentForm, RibbonServices, this);
      }
      #endregion

      #region Create IParentFormBackstageItemCommand

      protected override IRibbonUICommand CreateImportDatabaseCommand()
      {
         // A plain RibbonUICommand is used here; the inner ImportDatabaseCommand gets null as its
         // third argument and the last three strings are empty.
         RibbonUICommand uiCommand = new RibbonUICommand(new ImportDatabaseCommand("FileImportDatabase", ParentFormUIModel,
            null, RibbonServices, ParentForm), "FileImportDatabase",
            "FileImportDatabase", "FileImportDatabase",
            string.Empty, string.Empty, string.Empty);
         // The dispatcher element is attached after construction and before the command is
         // returned.
         uiCommand.SetDispatcherElement(RibbonServices.DispatcherElement);
         return uiCommand;
      }
      #endregion
   }
}
