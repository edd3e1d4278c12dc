using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.Application
{
    /// <summary>
    /// Wizard page for mapping customer data fields. It appears only for the spreadsheet and
    /// floor-based methods listed in ShouldBeVisited.
    /// </summary>
    public class CustomerSchemaMappingPageModel : LoadBuilderPageModelBase
    {
        public CustomerSchemaMappingPageModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
        {
        }

        #region PageModelBase implementation

        /// <summary>
        /// Gets whether or not this model should be included in the path through the OwnerWindow.
        /// </summary>
        public override bool ShouldBeVisited
        {
            get 
            {
                // A customer type must be set first. While it is null the page is skipped whatever
                // method is chosen.
                if (Context.CustomerType == null)
                    return false;

                // Only these three methods include the page. Every other value, including any
                // method added later, falls to default and skips it.
                switch (LoadBuilderMethodType)
                {
                    case LoadBuilderMethods.SpreadsheetIndividualResidence:
                    case LoadBuilderMethods.SpreadsheetSimulatedResidences:
                    case LoadBuilderMethods.FhsFloor:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets whether or not this model is dynamic.
        /// </summary>
        public override bool IsDynamic
        {
            get 
            {
                return true;
            }
        }

        /// <summary>
        /// Gets whether or not the finish button will be enabled for this model.
        /// </summary>
        public override bool IsFinishEnabled
        {
            get 
            {
                // Always false, so the wizard can never be finished from this page.
                return false;
            }
        }

        /// <summary>
        /// Gets the title of this page that will be displayed in the WizardWindow.
        /// </summary>
        public override string Title
        {
            get 
            {
                return Syrofen.Support.Support.TextManager.Current[LoadBuilderFieldNames.CustomerMappingTitle];
            }
        }

        /// <summary>
        /// Gets the description of this page that will be displayed in the WizardWindow.
        /// </summary>
        public override string Description
        {
            get 
            {
                return Syrofen.Support.Support.TextManager.Current[LoadBuilderFieldNames.CustomerMappingDescription];
            }
        }

        /// <summary>
        ///Creates a new instance of wizardpagecontrolmodel.
        /// </summary>
        protected override IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
        {
            // The parameters are ignored. Each call builds a new control model from the services
            // this page was given.
            return new CustomerSchemaMappingWizardPageControlModel(MessageHandler, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
        }

        #endregion
    }
}
