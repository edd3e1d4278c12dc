/*
 * Supplies the seed page of the backstage from a SeedRibbonBackstageUserControlModel and a
 * WPFSeedRibbonBackstageUserControl, and exposes the model's commands. The page uses the base
 * class's Top/Left alignment.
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
    public class SeedUICommand : FileBackstageUICommandBase
    {
        public SeedUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, SyrofenParentFormUIModelBase parentFormUIModel, IParentForm parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
        {
            
        }

        protected override SyrofenContainerControlModel NewBackstageUserControlModel()
        {
            // Invoked by the base class's lazy UserControlModel getter. The model receives the
            // application model taken from the parent form model, as well as the parent form model
            // itself.
            return new SeedRibbonBackstageUserControlModel(ParentFormUIModel.ApplicationModel, ParentFormUIModel, ParentForm as IParentFormEx, RibbonServices, RibbonUICommandFactory);
        }

        protected override UserControl NewBackstageUserControl()
        {
            // The control is created without its model. ConfigureBackstageUserControl then sets
            // the model as DataContext and passes it to LoadUserControl.
            return new WPFSeedRibbonBackstageUserControl(ParentForm, RibbonServices); 
        }

        public override IList<IRibbonUICommand> BackstageUserControlCommands
        {
            get
            {
                // Null is returned, not an empty list, when the cached model is not a
                // SeedRibbonBackstageUserControlModel.
                SeedRibbonBackstageUserControlModel userControlModel = UserControlModel as SeedRibbonBackstageUserControlModel;

                return (userControlModel != null) ? userControlModel.AssociatedCommands : null;
            }
        }
    }
}
