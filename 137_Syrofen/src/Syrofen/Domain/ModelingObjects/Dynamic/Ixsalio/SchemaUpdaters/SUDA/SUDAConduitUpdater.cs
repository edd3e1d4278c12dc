/*
 * Schema update step that delegates conduit migration to a SUDAConduitMap. The map is created in
 * RunPreUpdate and held in a field, so RunPostUpdate continues on the same instance; until
 * RunPreUpdate has run, that field is null.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SUDA
{
	public class SUDAConduitUpdater : SchemaUpdaterBase
	{
        #region Constructor

        public SUDAConduitUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
			: base(new SchemaVersion(8, 11, 3, 235), new SchemaVersion(8, 11, 4, 109), dataSetType, progressIndicator)
		{
		}

        #endregion

        #region SchemaUpdaterBase Overrides

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            _ConduitMap = new SUDAConduitMap(DataSetType, ProgressIndicator);
            _ConduitMap.RunPreUpdate(dataSet);
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _ConduitMap.RunPostUpdate(dataSet);
        }

        #endregion

        #region Fields

        private SUDAConduitMap _ConduitMap;

        #endregion
    }
}
