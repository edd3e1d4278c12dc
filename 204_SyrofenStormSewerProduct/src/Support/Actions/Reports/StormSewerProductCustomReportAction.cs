/*
 * Supplies the storm sewer product's report objects to the shared custom report base class, which
 * receives the application state, metafile callback and graphable element type IDs unchanged
 * through the constructor. Each override builds one piece: the query report state, the report
 * definition section factory and a drawing report section factory.
 */
using Syrofen.Drawing;
using Syrofen.Drawing.Control.Reports;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Reporting;
using Syrofen.Reporting.Presentation.XtraReports;
using Syrofen.Reporting.StormSewer;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Reports;
using Syrofen.StormSewerProduct.Support.Actions.Reports;
using Syrofen.Water.Forms.Support.Actions.Reports;

namespace Syrofen.StormSewerProduct.Support.Actions.Reports
{
    public class StormSewerProductCustomReportAction : CustomReportActionBase
    {
        public StormSewerProductCustomReportAction(
            IQueryApplicationState queryApplicationState,
            GetMetafileFromBoundsCallback getMetafileFromBoundsCallback,
            HmIDCollection grpahableElementTypeIDs)
            :base(queryApplicationState, getMetafileFromBoundsCallback, grpahableElementTypeIDs)
        {
        }

        #region CustomReportActionBase Members

        override protected IQueryReportApplicationState NewQueryReportApplicationState(IDomainApplicationModel domainApplicationModel)
        {
            // The cast requires the passed model to be a DomainApplicationModel, otherwise it
            // throws InvalidCastException; its EditorModelFactory goes to the new state.
            return new StormSewerProductQueryReportApplicationState(domainApplicationModel, ((DomainApplicationModel)domainApplicationModel).EditorModelFactory);
        }

        override protected IReportDefinitionSectionFactory NewReportDefinitionSectionFactory(IDomainProject project, IQueryReportApplicationState queryReportApplicationState)
        {   
            return new StormSewerReportDefinitionSectionFactory(project, queryReportApplicationState);
        }

        override protected IReportSectionFactory NewReportSectionFactory(IApplicationModel applicationModel)
        {
            // Drawing sections use the base class's GetMetafileFromBoundsCallback to obtain
            // metafile images.
            return new DrawingReportSectionFactory(applicationModel, this.GetMetafileFromBoundsCallback);
        }

        #endregion
    }
}
