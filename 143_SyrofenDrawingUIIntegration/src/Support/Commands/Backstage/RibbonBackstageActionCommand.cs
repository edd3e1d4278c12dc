using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Backstage
{
    /// <summary>
    /// A backstage entry that runs an action of the action factory, given when the entry is made:
    /// the backstage closes first, then the action runs. It is enabled while a project is open and
    /// the lock state allows it.
    /// </summary>
    public class RibbonBackstageActionCommand<TExecuteReturnType> : RibbonActionCommand<TExecuteReturnType>
    {
        public RibbonBackstageActionCommand(string name, SyrofenParentFormUIModelBase parentFormUIModel, IAction<TExecuteReturnType> action, IRibbonServices ribbonServices)
            : base(parentFormUIModel, name, action)
        {
            RibbonServices = ribbonServices;
        }

        public override void Execute(object parameter)
        {
            if (RibbonServices != null)
            {
                RibbonServices.IsBackstageOpen = false;
            }
            base.Execute(parameter);
        }

        protected IRibbonServices RibbonServices { get; private set; }
    }
}
