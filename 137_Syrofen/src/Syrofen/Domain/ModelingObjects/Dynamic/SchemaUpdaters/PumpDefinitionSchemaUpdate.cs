using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class PumpDefinitionSchemaUpdate : SchemaUpdaterBase
    {
        public PumpDefinitionSchemaUpdate(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(new SchemaVersion(2, 4, 0, 8), dataSetType, progressIndicator)
        {
            InitializeMaps();
        }

        #region Privates and Protected

        private PumpDefinitionMap _PumpDefMap;

        #endregion

        #region Private

        private void InitializeMaps()
        {
            _PumpDefMap = new PumpDefinitionMap();
        }

        #endregion
        #region SchemaUpdaterBase Members

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            _PumpDefMap.RunPreUpdate(dataSet);
            // The rename comes after the map's pre step, so that step runs while the type still
            // has its old name and number.
            ISupportElementType pumpDefinition = DataSetType.SupportElementType((int)SupportElementType.DefaultInletTypeFamily);
            ((IElementTypeUpdatable)pumpDefinition).SetName("IdahoPumpDefinition");
            ((IElementTypeUpdatable)pumpDefinition).SetId(51);
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _PumpDefMap.RunPostUpdate(dataSet);

        }
        #endregion
    }
}
