/*
 * Adds the export page to the ribbon's file backstage. When the base class needs the page, it asks
 * this command for a WPF control and a matching model, and both receive the same parent form and
 * ribbon services. The model also gets the application model, this command's UI model and the
 * command factory. Once the model exists, BackstageUserControlCommands reads the page's commands
 * from it. It returns null whenever UserControlModel is null or is not the export model.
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
    /// UI Command which calls the export backstage.
	/// </summary>
    public class StormSewerExportUICommand : FileBackstageUICommandBase
	{
		#region Constructor

        /// <summary>
        /// Adds no state of its own and passes every argument unchanged to
        /// FileBackstageUICommandBase.
        /// </summary>
        public StormSewerExportUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, SyrofenParentFormUIModelBase parentFormUIModel, 
                                        IParentForm parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
		{ }

		#endregion

        #region Properties

        /// <summary>
        /// Returns the associated commands for the back stage.
        /// </summary>
        public override IList<IRibbonUICommand> BackstageUserControlCommands
        {
            get
            {
                // The as-cast gives null for a null model or one of another type, so callers get
                // null instead of an exception.
                var storageRibbonBackstageUserControlModel = UserControlModel as StormSewerExportRibbonBackstageUserControlModel;

                if (storageRibbonBackstageUserControlModel == null)
                    return null;

                return storageRibbonBackstageUserControlModel.AssociatedCommands;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Create the instance of WPFStormSewerExportRibbonBackstageUserControl
        /// </summary>
        protected override System.Windows.Controls.UserControl NewBackstageUserControl()
        {
            // The view is built apart from its model, and both receive the same ParentForm and
            // RibbonServices instances.
            WPFStormSewerExportRibbonBackstageUserControl ribbonExportUserControl = new WPFStormSewerExportRibbonBackstageUserControl(ParentForm, RibbonServices);
            return ribbonExportUserControl;
        }


        /// <summary>
        /// Builds the export page model from the application model, this command's UI model, the
        /// parent form, the ribbon services and the command factory.
        /// </summary>
        protected override SyrofenContainerControlModel NewBackstageUserControlModel()
        {
            var applicationModel = ParentFormUIModel.ApplicationModel;
            var parentFormUIModel = ParentFormUIModel;
            // The as-cast yields null when the parent form does not implement IParentFormEx, and
            // that null is then passed to the model instead of throwing here.
            var parentForm = ParentForm as IParentFormEx;
            IUserControlModel userControlModel = new StormSewerExportRibbonBackstageUserControlModel(applicationModel, parentFormUIModel, parentForm, RibbonServices, RibbonUICommandFactory);
            // The explicit cast throws if the export model stops deriving from
            // SyrofenContainerControlModel.
            return (SyrofenContainerControlModel)userControlModel;
        }
        #endregion
    }
}
