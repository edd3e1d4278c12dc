/*
 * Adds the help page to the ribbon backstage. NewBackstageUserControlModel builds the page model
 * from the application model, this command's UI model, the parent form, the ribbon services and
 * the command factory. BackstageUserControlCommands then exposes that model's associated commands.
 * It returns null when UserControlModel is null or of a different type.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Syrofen.Domain;
using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Drawing.UI.Integration.Support.Commands.Backstage;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.UI.Integration.Application;

namespace Syrofen.StormSewerProduct.UI.Integration.Support.Commands.Backstage
{
    /// <summary>
    /// UI Command which calls the help backstage.
    /// </summary>
    public class StormSewerHelpUICommand : HelpUICommandBase
	{
		#region Constructor

        /// <summary>
        /// Adds no state and forwards every argument unchanged to HelpUICommandBase.
        /// </summary>
        public StormSewerHelpUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, SyrofenParentFormUIModelBase parentFormUIModel, 
                                       IParentForm parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
		{ }

		#endregion

        #region Properties

        /// <summary>
        /// Returns the associated commands for the backstage.
        /// </summary>
        public override IList<IRibbonUICommand> BackstageUserControlCommands
        {
            get
            {
                // The as-cast returns null for both a missing model and a model of another type,
                // so this getter never throws on either.
                var storageRibbonBackstageUserControlModel = UserControlModel as SewerGEMSHelpRibbonBackstageUserControlModel;

                if (storageRibbonBackstageUserControlModel == null)
                    return null;

                return storageRibbonBackstageUserControlModel.AssociatedCommands;
            }
        }
        #endregion

        #region Methods

        protected override SyrofenContainerControlModel NewBackstageUserControlModel()
        {
            var applicationModel = ParentFormUIModel.ApplicationModel;
            var parentFormUIModel = ParentFormUIModel;
            // A parent form that does not implement IParentFormEx reaches the help model as null
            // rather than failing here.
            var parentForm = ParentForm as IParentFormEx;
            IUserControlModel userControlModel = new SewerGEMSHelpRibbonBackstageUserControlModel(applicationModel, parentFormUIModel, parentForm, RibbonServices, RibbonUICommandFactory);
            // The cast throws if the help model stops deriving from SyrofenContainerControlModel.
            return (SyrofenContainerControlModel)userControlModel;
        }
        #endregion
    }
}
