using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class CatchmentsSchemaUpdate : SchemaUpdaterBase
    {
        public CatchmentsSchemaUpdate(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(new DataObjects.SchemaVersion(2, 4, 0, 11), dataSetType, progressIndicator)
        {
            InitializeMaps();
        }
        #region Private

        private void InitializeMaps()
        {
            // Registering the map here lets RunDomainMapsPreUpdates and RunDomainMapsPostUpdates
            // reach it.
            AddDomainElementMap(new CatchmentMap(DataSetType, ProgressIndicator));
        }

        #endregion
        #region DomainElementSchemaUpdater Members

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            // The map's pre step runs while the five fields deleted below still exist.
            RunDomainMapsPreUpdates(dataSet);

            DeleteFieldType((AlternativeType)7, "ScsUnitHydrographType_Tc");
            DeleteFieldType((AlternativeType)7, "TcDataList");
            DeleteFieldType((AlternativeType)7, "TcDataListCount");
            DeleteFieldType((AlternativeType)7, "RationalMethodType_RationalCCoefficient");
            DeleteFieldType((AlternativeType)7, "CAreaCollection");
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            RunDomainMapsPostUpdates(dataSet);
        }

        #endregion
    }
}
