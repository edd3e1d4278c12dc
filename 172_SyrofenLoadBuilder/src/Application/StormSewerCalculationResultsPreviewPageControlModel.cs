/*
 * Supplies the storm sewer results-preview page control. When the method type is property
 * connection nearest link, it swaps in its own localized description and a preview table built
 * from nearest-link results. Data for the table flows from the list view model's LoadBuildResults,
 * through a list manager paired with the context's active domain data set, into a
 * property-connections table model. Other method types keep the base description.
 */
using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;

using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.StormSewer.Adapting;

namespace Syrofen.LoadBuilder.Application
{
    public class StormSewerCalculationResultsPreviewPageControlModel : CalculationResultsPreviewPageControlModel
    {
        public StormSewerCalculationResultsPreviewPageControlModel(
            IMessageHandler ahandler,
            IListViewEditorModel alistviewmodel,
            InputDataContext acontext,
            IDisconnectedElementManager amanager,
            NumericPresentationManager anpm
        ) : base(
                ahandler,
                alistviewmodel,
                acontext,
                amanager,
                anpm
            )
        {
        }

        public override string Description {
            get { 
                // The storm sewer description key is used only for PropertyConnectionNearestLink;
                // any other method type returns the base text unchanged.
                if(IsPropertyConnectionNearestElementType()) {
                    return TextManager.Current["SSCalculationResultsPreview.PC.Description"];
                } else {
                    return base.Description;
}
            }
        }

        protected override ITableEditorModel GetResultsPreviewTableEditorModel()
        {
            // Both casts must hold: the list view model must derive from
            // LoadBuilderManagerListViewModelBase and its results must be
            // LoadBuildNearestLinkResults, or an InvalidCastException is thrown, so this table
            // only fits the nearest-link method.
            LoadBuildNearestLinkResults nllResults = (LoadBuildNearestLinkResults)((LoadBuilderManagerListViewModelBase)LoadBuilderListViewEditorModel).LoadBuildResults;
            NearestLinkWithNearestElementResultsListManager nllAnalysisViewListManager = new NearestLinkWithNearestElementResultsListManager(nllResults, base.Context.ActiveDomainDataSet);
            return new PropertyConnectionsResultsPreviewTableModel(
                nllAnalysisViewListManager, 
                NumericPresentationManager,
                Context);
        }

        /// <summary>
        /// True only when LoadBuilderMethodType equals PropertyConnectionNearestLink, matching the
        /// test the preview page model uses to pick this control.
        /// </summary>
        private bool IsPropertyConnectionNearestElementType()
        {
            if (LoadBuilderMethodType == LoadBuilderMethods.PropertyConnectionNearestLink) {
                return true;
            } else {
                return false;
            }
        }
    }
}
