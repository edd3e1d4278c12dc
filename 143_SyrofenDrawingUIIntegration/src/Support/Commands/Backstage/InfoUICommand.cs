/*
 * Supplies the info page of the backstage by creating its WPF control and
 * InfoRibbonBackstageUserControlModel, and exposes the commands that model carries for the ribbon.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Drawing.UI.Integration.Controls;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Backstage
{
    public class InfoUICommand : FileBackstageUICommandBase
    {
        public InfoUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, SyrofenParentFormUIModelBase parentFormUIModel, IParentForm parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
        {
        }

        public override IList<IRibbonUICommand> BackstageUserControlCommands
        {
            get
            {
                // Reading UserControlModel may create the cached model. If that model is not an
                // InfoRibbonBackstageUserControlModel, null is returned instead of a command list.
                InfoRibbonBackstageUserControlModel userControlModel = UserControlModel as InfoRibbonBackstageUserControlModel;

                return (userControlModel != null) ? userControlModel.AssociatedCommands : null; 
            }
        }

        protected override SyrofenContainerControlModel NewBackstageUserControlModel()
        {
            // This is a direct cast, unlike the as-casts in the sibling commands. A parent form
            // that does not implement IParentFormEx throws InvalidCastException here instead of
            // passing null.
            return new InfoRibbonBackstageUserControlModel(ParentFormUIModel.ApplicationModel, ParentFormUIModel, (IParentFormEx) ParentForm, RibbonServices, RibbonUICommandFactory);
            
        }

        protected override UserControl NewBackstageUserControl()
        {
            // The page keeps the inherited Top/Left alignments.
            return new WPFInfoRibbonBackstageUserControl(ParentForm, RibbonServices);
        }
    }
}
