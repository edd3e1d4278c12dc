/*
 * Adds the import page to the ribbon's file backstage. When the base class needs the page, it asks
 * for a WPF control and a matching model, and both receive the same parent form and ribbon
 * services. The model also gets the application model, this command's UI model and the command
 * factory. BackstageUserControlCommands reads the page's commands from the model once it exists.
 * It returns null when UserControlModel is null or is not the import model.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Drawing.UI.Integration.Support.Commands.Backstage;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.UI.Integration.Application;
using Syrofen.StormSewerProduct.UI.Integration.Controls;

namespace Syrofen.StormSewerProduct.UI.Integration.Support.Commands.Backstage
{
	/// <summary>
    /// UI Command which calls the import backstage.
	/// </summary>
    public class StormSewerImportUICommand : FileBackstageUICommandBase
	{
		#region Constructor

        /// <summary>
        /// Adds no state of its own and passes all arguments unchanged to
        /// FileBackstageUICommandBase.
        /// </summary>
        public StormSewerImportUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, SyrofenParentFormUIModelBase parentFormUIModel, 
                                        IParentForm parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
		{ }

		#endregion

        #region Properties

        /// <summary>
        /// Returns the associated commands for the import backstage.
        /// </summary>
        public override IList<IRibbonUICommand> BackstageUserControlCommands
        {
            get
            {
                // A null or differently typed model turns into null through the as-cast instead of
                // an exception.
                var storageRibbonBackstageUserControlModel = UserControlModel as StormSewerImportRibbonBackstageUserControlModel;

                if (storageRibbonBackstageUserControlModel == null)
                    return null;

                return storageRibbonBackstageUserControlModel.AssociatedCommands;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Create the instance of WPFStormSewerImportRibbonBackstageUserControl
        /// </summary>
        protected override System.Windows.Controls.UserControl NewBackstageUserControl()
        {
            // The control gets only the form and ribbon services, and the command list comes from
            // the model built below.
            WPFStormSewerImportRibbonBackstageUserControl ribbonImportUserControl = new WPFStormSewerImportRibbonBackstageUserControl(ParentForm, RibbonServices);
            return ribbonImportUserControl;
        }


        protected override SyrofenContainerControlModel NewBackstageUserControlModel()
        {
            var applicationModel = ParentFormUIModel.ApplicationModel;
            var parentFormUIModel = ParentFormUIModel;
            // If the parent form does not implement IParentFormEx, the as-cast passes null to the
            // import model.
            var parentForm = ParentForm as IParentFormEx;
            IUserControlModel userControlModel = new StormSewerImportRibbonBackstageUserControlModel(applicationModel, parentFormUIModel, parentForm, RibbonServices, RibbonUICommandFactory);
            // The explicit cast throws InvalidCastException if the import model is not a
            // SyrofenContainerControlModel.
            return (SyrofenContainerControlModel)userControlModel;
        }
        #endregion
    }
}
