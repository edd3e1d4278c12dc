/*
 * Abstract backstage command for help pages. It fixes the control to a
 * WPFHelpRibbonBackstageUserControl built from the parent form and ribbon services, and leaves the
 * model factory to subclasses, so help pages can differ only in their model.
 */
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
    public abstract class HelpUICommandBase : FileBackstageUICommandBase
    {
        public HelpUICommandBase(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, SyrofenParentFormUIModelBase parentFormUIModel, IParentForm parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
        {
        }

        protected override UserControl NewBackstageUserControl()
        {
            // No alignment property is overridden, so the page uses the inherited Top/Left
            // alignment.
            return new WPFHelpRibbonBackstageUserControl(ParentForm, RibbonServices);
        }
    }
}
