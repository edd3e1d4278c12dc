/*
 * Backstage help entry whose execution comes wholly from RibbonBackstageCommand, configured by the
 * constructor's command type, wait-cursor and close-on-execute flags. This class changes only when
 * the command is enabled.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Help
{
    public class HelpCommand : RibbonBackstageCommand
    {
        #region Constructor
        public HelpCommand(string name, SyrofenParentFormUIModelBase parentFormUIModel, CommandType commandType, bool useWaitCursor, bool closeOnExecute, IRibbonServices ribbonServices,  params object[] args)
        : base(name, parentFormUIModel, commandType, useWaitCursor, closeOnExecute, ribbonServices, args) { }
        #endregion

        #region Methods

        /// <summary>
        /// Any lock state other than None disables help, including ComputeModel, LockDown and
        /// CannotInteractWithUI.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
          // Skips CanExecuteForLockState, so the zoom exceptions for a drawing selection and an animation do not
          // apply here.
          return ApplicationLockType == ApplicationLockType.None;
        }
        #endregion
    }

}
