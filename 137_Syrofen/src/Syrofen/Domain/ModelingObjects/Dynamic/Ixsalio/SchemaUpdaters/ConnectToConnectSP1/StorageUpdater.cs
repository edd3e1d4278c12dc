/*
 * Updates pond and wet-well storage data by running a PondMap and a WetWellMap. RunPreUpdate
 * creates each map and runs its pre step, pond first. RunPostUpdate runs their post steps in the
 * same order.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectToConnectSP1
{
    public class StorageUpdater : SchemaUpdaterBase
    {
        /// <summary>
        /// Both maps are created only in RunPreUpdate, so RunPostUpdate needs it called first on
        /// this instance.
        /// </summary>
        private WetWellMap _WetWellMap;
        private PondMap _PondMap;

        #region Construction
        public StorageUpdater( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator )
            : base( new SchemaVersion( 10, 0, 1, 18 ), dataSetType, progressIndicator ) { }
        #endregion

        #region Methods
        public override void RunPreUpdate( IDomainDataSet dataSet )
        {
            _PondMap = new PondMap( DataSetType, ProgressIndicator );
            _PondMap.RunPreUpdate( dataSet );
            _WetWellMap = new WetWellMap( DataSetType, ProgressIndicator );
            _WetWellMap.RunPreUpdate( dataSet );
        }

        public override void RunPostUpdate( IDomainDataSet dataSet )
        {
            _PondMap.RunPostUpdate( dataSet );
            _WetWellMap.RunPostUpdate( dataSet );
        }
        #endregion
    }
}
