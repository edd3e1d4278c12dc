/*
 * Supplies the database-utilities page of the backstage. It creates the WPF control and its model
 * for the shared base class, which caches the model and binds it as the control's DataContext, and
 * it exposes the commands that model carries.
 */
using System.Collections.Generic;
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
    public class DatabaseUtilitiesUICommand : FileBackstageUICommandBase
    {
        public DatabaseUtilitiesUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, SyrofenParentFormUIModelBase parentFormUIModel, IParentForm parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
        {
        }

        public override IList<IRibbonUICommand> BackstageUserControlCommands
        {
            get
            {
                // UserControlModel builds the model on first access, so reading this property can
                // create it. The as-cast yields null only if the factory below returned another
                // type, and then no commands are reported.
                DatabaseUtilitiesRibbonBackstageUserControlModel userControlModel = UserControlModel as DatabaseUtilitiesRibbonBackstageUserControlModel;

                return (userControlModel != null) ? userControlModel.AssociatedCommands : null;

            }
        }

        protected override UserControl NewBackstageUserControl()
        {
            return new WPFDatabaseUtilitiesRibbonBackstageUserControl(ParentForm, RibbonServices);
        }

        protected override SyrofenContainerControlModel NewBackstageUserControlModel()
        {
            // The parent form is passed with as, so a form that lacks IParentFormEx reaches the
            // model as null rather than throwing.
            return new DatabaseUtilitiesRibbonBackstageUserControlModel(ParentFormUIModel.ApplicationModel, ParentFormUIModel, ParentForm as IParentFormEx, RibbonServices, RibbonUICommandFactory);
        }
    }
}
