/*
 * Extends the inflow node map for wet wells. Besides the dry-load inflow alternator from the base
 * class, it adds an alternator over system flows alternatives that copies SystemFlows_KnownFlow
 * under the same name.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
    public class ZendadexWetWellMap : ZendadexInflowNodeMap
    {
        #region Constructors (1) 

        public ZendadexWetWellMap( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet ss2DataSet )
            : base( dataSetType, DomainElementType.WetWellElementManager, progressIndicator, ss2DataSet )
        { }

        #endregion Constructors 

        #region Methods (1) 

        // Protected Methods (1) 

        protected override void InitializeAlternators()
        {
            // Calling the base first keeps the dry-load inflow alternator, so wet wells end up
            // with two alternators rather than one.
            base.InitializeAlternators();

            DynamicAlternator alternator = new DynamicAlternator( DataSet, (int) AlternativeType.SystemFlowsAlternative, (int) AlternativeType.SystemFlowsAlternative, ProgressIndicator,
                "Wet Well System Flows" );

            alternator.AddFieldMap( "SystemFlows_KnownFlow" );

            Alternators.Add( alternator );
        }

        #endregion Methods 
    }
}
