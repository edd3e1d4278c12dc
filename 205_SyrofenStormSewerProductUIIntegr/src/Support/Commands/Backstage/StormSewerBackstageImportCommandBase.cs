using Syrofen.Drawing.UI.Integration.Support.Commands.Backstage;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.UI.Integration.Forms;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.UI.Integration.Support.Commands.Backstage
{
    /// <summary>
    /// Base class for the backstage import commands.
    /// </summary>
    public abstract class StormSewerBackstageImportCommandBase : RibbonBackstageActionCommand<bool>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the StormSewerBackstageImportCommandBase class.
        /// </summary>
        public StormSewerBackstageImportCommandBase( string name, SyrofenParentFormUIModelBase parentFormUIModel, IAction<bool> action, IRibbonServices ribbonServices, IParentForm parentForm )
            : base( name, parentFormUIModel, action, ribbonServices )
        {
            // The form is stored for subclasses, which cast it to the concrete ribbon form to
            // start the import.
            ParentForm = parentForm;
        }
        #endregion

        #region Overrides of UICommandBase

        /// <summary>
        /// Queries if the command can execute.
        /// </summary>
        public override bool CanExecute( object parameter )
        {
            // By default only the lock state is checked, so imports that create a project stay
            // available when nothing is open. Subclasses add a project check where they need one.
            return CanExecuteForLockState( CommandName );
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the parent form.
        /// </summary>
        protected IParentForm ParentForm { get; private set; }
        #endregion
    }
}
