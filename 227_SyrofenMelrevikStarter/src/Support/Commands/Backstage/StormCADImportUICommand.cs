/*
 * Provides the ribbon backstage command for the import page. It forwards every constructor
 * argument to FileBackstageUICommandBase and keeps no fields of its own. Overrides supply the WPF
 * import control, its model, and a top-left alignment for the page. The model is built apart from
 * the control, and BackstageUserControlCommands reads the commands from whatever model
 * UserControlModel holds, giving null until an import model is present.
 */
#region Using Directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using Syrofen.Drawing.UI.Integration.Support.Commands.Backstage;
using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Application;
using Syrofen.Melrevik.Starter.Application;
using Syrofen.Melrevik.Starter.Controls;
#endregion
namespace Syrofen.Melrevik.Starter.Support.Commands.Backstage
{
   /// <summary>
   /// Mirrors the export command; only the control and model types differ.
   /// </summary>
   public class StormCADImportUICommand : FileBackstageUICommandBase
   {
      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="StormCADImportUICommand"/> class.
      /// </summary>
      /// <param name="command">The command.</param>
      /// <param name="name">The name.</param>
      /// <param name="labelKey">The label key.</param>
      /// <param name="toolTipTitleKey">The tool tip title key.</param>
      /// <param name="toolTipDescriptionKey">The tool tip description key.</param>
      /// <param name="graphicResourceKey">The graphic resource key.</param>
      /// <param name="parentFormUIModel">The parent form UI model.</param>
      /// <param name="parentForm">The parent form.</param>
      /// <param name="ribbonServices">The ribbon services.</param>
      /// <param name="ribbonUICommandFactory">The ribbon UI command factory.</param>
      public StormCADImportUICommand(
         ICommand command,
         string name,
         string labelKey,
         string toolTipTitleKey,
         string toolTipDescriptionKey,
         string graphicResourceKey,
         SyrofenParentFormUIModelBase parentFormUIModel,
         IParentForm parentForm,
         IRibbonServices ribbonServices,
         IRibbonUICommandFactory ribbonUICommandFactory)
         : base(command,
                name,
                labelKey,
                toolTipTitleKey,
                toolTipDescriptionKey,
                graphicResourceKey,
                parentFormUIModel,
                parentForm,
                ribbonServices,
                ribbonUICommandFactory)
      { }

      #endregion

      #region Properties - Public

      /// <summary>
      /// Yields null, not an empty list, when no model is set or the model is not an import model,
      /// so callers must handle null.
      /// </summary>
      public override IList<IRibbonUICommand> BackstageUserControlCommands
      {
         get
         {
            // 'as' gives null for a model of another type instead of throwing an exception.
            StormCADImportRibbonBackstageUserControlModel stormCADImportRibbonBackstageUserControlModel = UserControlModel as StormCADImportRibbonBackstageUserControlModel;

            if (stormCADImportRibbonBackstageUserControlModel == null)
            {
               return null;
            }

            return stormCADImportRibbonBackstageUserControlModel.AssociatedCommands;
         }
      }

      #endregion
      #region Method Overrides - Protected

      /// <summary>
      /// The control is built from the parent form and ribbon services only; it does not receive
      /// the model created below.
      /// </summary>
      protected override UserControl NewBackstageUserControl()
      {
         return new WPFStormCADImportRibbonBackstageUserControl(ParentForm, RibbonServices);
      }

      protected override SyrofenContainerControlModel NewBackstageUserControlModel()
      {
         // Because ParentForm is cast with 'as', a parent form lacking IParentFormEx reaches the
         // model as null.
         return new StormCADImportRibbonBackstageUserControlModel(ParentFormUIModel.ApplicationModel, ParentFormUIModel, ParentForm as IParentFormEx, RibbonServices, RibbonUICommandFactory);
      }
      #endregion
      #region Properties - Protected

      /// <summary>
      /// Paired with VerticalAlignment, this keeps the import page in the top-left of the backstage
      /// area.
      /// </summary>
      protected override HorizontalAlignment HorizontalAlignment
      {
         get { return HorizontalAlignment.Left; }
      }

      protected override VerticalAlignment VerticalAlignment
      {
         get { return VerticalAlignment.Top; }
      }
      #endregion
   }
}
