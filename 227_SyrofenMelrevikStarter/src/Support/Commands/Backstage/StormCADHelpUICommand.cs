#region Using Directives

using System.Windows.Input;
using System.Collections.Generic;

using Syrofen.Drawing.UI.Integration.Support.Commands.Backstage;
using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Application;
using Syrofen.Melrevik.Starter.Application;
#endregion

namespace Syrofen.Melrevik.Starter.Support.Commands.Backstage
{
   /// <summary>
   /// Backstage page for help. It overrides only the model and its command list, so the base class
   /// supplies the control and its alignment.
   /// </summary>
   public class StormCADHelpUICommand : HelpUICommandBase
   {
      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="StormCADHelpUICommand"/> class.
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
      public StormCADHelpUICommand(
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
      /// Returns null when the model is not yet created or is not the help model type. Otherwise it
      /// returns the model's associated commands.
      /// </summary>
      public override IList<IRibbonUICommand> BackstageUserControlCommands
      {
         get
         {
            StormCADHelpRibbonBackstageUserControlModel stormCADHelpRibbonBackstageUserControlModel = UserControlModel as StormCADHelpRibbonBackstageUserControlModel;

            if (stormCADHelpRibbonBackstageUserControlModel == null)
            {
               return null;
            }

            return stormCADHelpRibbonBackstageUserControlModel.AssociatedCommands;
         }
      }

      #endregion
      #region Method Overrides - Protected

      protected override SyrofenContainerControlModel NewBackstageUserControlModel()
      {
         // The parent form is passed as IParentFormEx. A form that does not implement it gives
         // null here.
         return new StormCADHelpRibbonBackstageUserControlModel(ParentFormUIModel.ApplicationModel, ParentFormUIModel, ParentForm as IParentFormEx, RibbonServices, RibbonUICommandFactory);
      }
      #endregion
   }
}
