/*
 * Supplies the open page of the backstage, bound to Ctrl+O. Its control and model fill the whole
 * backstage area because both alignments are overridden to Stretch.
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
    public class OpenUICommand : FileBackstageUICommandBase
    {
        /// <summary>
        /// Calls the full base constructor directly to pass RibbonHotKey.CtrlO with an empty large
        /// graphic. The other backstage commands here reach RibbonHotKey.None through the shorter
        /// chain.
        /// </summary>
        public OpenUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, SyrofenParentFormUIModelBase parentFormUIModel, IParentFormEx parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, string.Empty, RibbonHotKey.CtrlO, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
        {
        }

        protected override UserControl NewBackstageUserControl()
        {
            return new WPFOpenRibbonBackstageUserControl(ParentForm, RibbonServices);
        }

        protected override SyrofenContainerControlModel NewBackstageUserControlModel()
        {
            // The constructor's form parameter is typed IParentFormEx, so this as-cast of the
            // stored IParentForm yields null only if null was passed in.
            return new OpenRibbonBackstageUserControlModel(ParentFormUIModel.ApplicationModel, ParentFormUIModel, ParentForm as IParentFormEx, RibbonServices, RibbonUICommandFactory);
        }

        public override IList<IRibbonUICommand> BackstageUserControlCommands
        {
            get
            {
                // Reading UserControlModel here can be the first access, and so can create the
                // model before the control is configured.
                OpenRibbonBackstageUserControlModel userControlModel = UserControlModel as OpenRibbonBackstageUserControlModel;
                
                return (userControlModel != null) ? userControlModel.AssociatedCommands : null;
            }
        }

        protected override VerticalAlignment VerticalAlignment
        {
            get
            {
                // Stretch replaces the Top default. Together with the Stretch horizontal value
                // below, the page takes the full width and height of its host.
                return VerticalAlignment.Stretch;
            }
        }

        protected override HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return HorizontalAlignment.Stretch;
            }
        }
    }
}
