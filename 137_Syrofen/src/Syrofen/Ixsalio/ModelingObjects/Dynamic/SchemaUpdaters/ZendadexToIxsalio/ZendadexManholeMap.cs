/*
 * Extends the Zendadex inflow node map for manholes. The base map is told which element type it
 * handles and receives the ss2DataSet, and this class adds a known-flow alternator on top of the
 * base alternators.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
    public class  ZendadexManholeMap : ZendadexInflowNodeMap
    {
        public ZendadexManholeMap(IDomainDataSetType dataSetType, 
            IProgressIndicator progressIndicator, IDomainDataSet ss2DataSet) :
            base(dataSetType, DomainElementType.ManholeElementManager, progressIndicator, ss2DataSet)
        {
        }

        protected override void InitializeAlternators()
        {
            base.InitializeAlternators();
            // Added after the base alternators. Unlike the DynamicAlternator used elsewhere, this
            // non-cached alternator is also given SS2DataSet when it maps SystemFlows_KnownFlow.
            DynamicAlternatorNonCached dynamicAlternator = new DynamicAlternatorNonCached(DataSet,
              (int)AlternativeType.SystemFlowsAlternative, (int)AlternativeType.SystemFlowsAlternative, ProgressIndicator,
              "Manhole Known Flows", SS2DataSet);

            dynamicAlternator.AddFieldMap("SystemFlows_KnownFlow");
            Alternators.Add(dynamicAlternator);
        }
    }
}
