using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class ConduitControlStructureSchemaUpdate : SchemaUpdaterBase
    {
        public ConduitControlStructureSchemaUpdate(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(new SchemaVersion(2, 4, 0, 27), dataSetType, progressIndicator)
        {
            _ControlMap = new ConduitControlStructureMap();
        }

        #region Privates and Protected

        /// <summary>
        /// Not registered with the base class, so the overrides below must call it directly.
        /// </summary>
        private ConduitControlStructureMap _ControlMap;

        #endregion
        #region SchemaUpdaterBase Members

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            _ControlMap.RunPreUpdate(dataSet);
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _ControlMap.RunPostUpdate(dataSet);
        }

        #endregion
    }
}
