/*
 * Element map for conduits that carries culvert data through a single alternator on the culvert
 * data alternative type, using a ConduitCulvertToSupportElementMap. Field renamers and plain field
 * maps are left empty, so that alternator is the only work this class's own overrides add. The
 * culvert map first gets the map's own data set when the alternator is built, and is switched to
 * the post-update data set before base.RunPostUpdate runs.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SUDA
{
	public class SUDAConduitMap : DomainElementMap
	{
		#region Constructors

		public SUDAConduitMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base((int)DomainElementType.ConduitElementManager, (int)DomainElementType.ConduitElementManager, dataSetType, progressIndicator)
		{
		}

		#endregion

		#region DomainElementMap Overrides
        
		protected override void InitializeFieldRenamers()
		{
		}

		protected override void InitializeAlternators()
		{
            _CulvertDataAlternator = new DynamicAlternator(DataSet, CulvertDataAlternativeType, CulvertDataAlternativeType, ProgressIndicator, "Conduit Culvert Data");

		    _CulvertDataMap = new ConduitCulvertToSupportElementMap();
            _CulvertDataMap.SetCurrentDataSet(DataSet);
            _CulvertDataAlternator.AddFieldMap(_CulvertDataMap);
	        Alternators.Add(_CulvertDataAlternator);
        }

        protected override void InitializeFieldMaps()
        {
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            // Set before base.RunPostUpdate, so the culvert map works on the post-update data set
            // rather than on the one given in InitializeAlternators.
            _CulvertDataMap.SetCurrentDataSet(dataSet);
            base.RunPostUpdate(dataSet);
        }

        #endregion

        #region Fields

        private const int CulvertDataAlternativeType = 4;

        private DynamicAlternator _CulvertDataAlternator;
        private ConduitCulvertToSupportElementMap _CulvertDataMap;

        #endregion
    }
}
