/*
 * Supplies the print page of the backstage. It creates its WPF control and
 * PrintRibbonBackstageUserControlModel and exposes the model's commands; the page stretches
 * vertically but keeps the default left horizontal alignment.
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
    public class PrintUICommand : FileBackstageUICommandBase
    {
        public PrintUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, SyrofenParentFormUIModelBase parentFormUIModel, IParentForm parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
        {
        }

        protected override UserControl NewBackstageUserControl()
        {
            return new WPFPrintRibbonBackstageUserControl(ParentForm, RibbonServices);
        }

        protected override SyrofenContainerControlModel NewBackstageUserControlModel()
        {
            // The as-cast passes null to the model when the parent form does not implement
            // IParentFormEx.
            return new PrintRibbonBackstageUserControlModel(ParentFormUIModel.ApplicationModel, ParentFormUIModel, ParentForm as IParentFormEx, RibbonServices, RibbonUICommandFactory);
        }

        public override IList<IRibbonUICommand> BackstageUserControlCommands
        {
            get
            {
                // The model comes from the base class cache, so repeated reads use the same model
                // rather than a fresh one.
                PrintRibbonBackstageUserControlModel userControlModel = UserControlModel as PrintRibbonBackstageUserControlModel;

                return (userControlModel != null) ? userControlModel.AssociatedCommands : null;
            }
        }

        protected override VerticalAlignment VerticalAlignment
        {
            get
            {
                // Stretch lets the page fill the backstage height. ConfigureBackstageUserControl
                // still sets VerticalContentAlignment to Stretch on its own, whatever this value
                // is.
                return VerticalAlignment.Stretch;
            }
        }
    }
}
