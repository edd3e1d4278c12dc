/*
 * Provides the results-preview wizard page for storm sewer runs. For the property connection
 * nearest link method, it shows its own localized description and builds a
 * StormSewerCalculationResultsPreviewPageControlModel from the page's message handler, list view
 * model, context, manager and numeric presentation manager. For every other method, both the
 * description and the page control come from the base class.
 */
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;

using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using System.Windows.Forms;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.StormSewer.Application
{
    public class StormSewerCalculationResultsPreviewPageModel : CalculationResultsPreviewPageModel
    {
        public StormSewerCalculationResultsPreviewPageModel(
            IMessageHandler ahandler,
            IListViewEditorModel alistviewmodel,
            InputDataContext acontext,
            IDisconnectedElementManager amanager,
            NumericPresentationManager anpm
        ) : base(ahandler,
                alistviewmodel,
                acontext,
                amanager,
                anpm
            )
        {
        }
        public override string Description {
            get {
                // The same method-type test drives both the description and the page control
                // choice, so the title and the shown control agree.
                if (IsPropertyConnectionNearestElement()) {
                    return TextManager.Current[
                        "SSCalculationResultsPreview.PC.Description"];
                } else {
                    return base.Description;
    }
            }
        }

        protected override IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
        {
            if (IsPropertyConnectionNearestElement()) {
                // This control model is declared in Syrofen.LoadBuilder.Application. It reads
                // nearest-link results, so it is built only for the nearest-element method.
                return new Syrofen.LoadBuilder.Application.StormSewerCalculationResultsPreviewPageControlModel(
                    base.MessageHandler,
                    base.LoadBuilderListViewEditorModel,
                    base.Context,
                    base.LoadBuilderManager,
                    base.NumericPresentationManager
                );
            } else {
                // Any method type other than PropertyConnectionNearestLink falls back to the base
                // control model.
                return base.NewWizardPageControlModel(aparameters);
            }
        }
        /// <summary>
        /// Reads LoadBuilderMethodType on each call, so the choice follows the method type current
        /// at that moment.
        /// </summary>
        private bool IsPropertyConnectionNearestElement()
        {
            if (LoadBuilderMethodType == LoadBuilderMethods.PropertyConnectionNearestLink) {
                return true;
            } else {
                return false;
            }
        }
    }
}
