/*
 * Migrates catchment subarea collections in the hydrologic alternative during a schema update.
 * Before the update, every catchment's CN input type is recorded per hydrologic alternative in a
 * nested lookup. After the update, both collection maps are pointed at the post-update data set
 * and the CN map receives that lookup; then the base runs the alternator built in
 * InitializeAlternators, which carries the rational and CN collection maps. RunPostUpdate
 * therefore needs InitializeAlternators to have created the maps and RunPreUpdate to have filled
 * the lookup on the same instance.
 */
using System.Collections.Generic;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SUDA
{
    public class SUDACatchmentMap : DomainElementMap
    {
        /// <summary>
        /// Used as both source and target type of the hydrologic alternator, and for the
        /// CNInputType field and alternative manager lookups.
        /// </summary>
        private const int HydrologicAlternativeType = 7;

        private RationalCAreaCollectionMap _RationalCollectionMap;
        private CNAreaCollectionMap _CNAreaCollectionMap;

		/// <summary>
		/// Snapshot of CN input types taken before the update, keyed by alternative and then by
		/// element.
		/// </summary>
		private CnTypeMap _CnTypeMap;
		
        private IxsalioDataSource _IxsalioDataSource;

        public SUDACatchmentMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IxsalioDataSource dataSource)
            : base((int)DomainElementType.CatchmentElementManager, (int)DomainElementType.CatchmentElementManager, dataSetType, progressIndicator)
		{
            _IxsalioDataSource = dataSource;
		}

		protected override void InitializeAlternators()
		{
            _RationalCollectionMap = new RationalCAreaCollectionMap();

            _CNAreaCollectionMap = new CNAreaCollectionMap();

			DynamicAlternator hydrologicAlternator = new DynamicAlternator(DataSet, HydrologicAlternativeType, HydrologicAlternativeType, ProgressIndicator, "Catchment Hydrologic");

            hydrologicAlternator.AddFieldMap(_RationalCollectionMap);
            hydrologicAlternator.AddFieldMap(_CNAreaCollectionMap);

            Alternators.Add(hydrologicAlternator);
		}

		public override void RunPreUpdate(IDomainDataSet dataSet)
		{
			// Read first, so the snapshot is taken before the base pre-update step runs.
			PopulateCnTypeMap(dataSet);
			base.RunPreUpdate(dataSet);
		}

		private void PopulateCnTypeMap(IDomainDataSet dataSet)
		{
			IAlternativeField cnInputType = dataSet.FieldManager.AlternativeField("CNInputType", HydrologicAlternativeType, (int)DomainElementType.CatchmentElementManager) as IAlternativeField;
			_CnTypeMap = new CnTypeMap();

			HmIDCollection alternativeIds = dataSet.AlternativeManager(HydrologicAlternativeType).ElementIDs();

			HmIDCollection elementIDs = dataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).ElementIDs();

			foreach (int anAltId in alternativeIds)
			{
				// Changing the active alternative changes which alternative GetValue reads, so
				// each outer pass records that alternative's value for every catchment.
				cnInputType.ActiveAlternativeID = anAltId;
				foreach (int anElementId in elementIDs)
				{
					_CnTypeMap.AddData(anElementId, anAltId, (int)cnInputType.GetValue(anElementId));
				}
			}
		}

		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
            // The maps need the post-update data set and the CN snapshot before base.RunPostUpdate
            // runs the alternator that holds them.
            SetPostDataSet(dataSet);

            _CNAreaCollectionMap.SetCnTypeMap(_CnTypeMap);
			
            base.RunPostUpdate(dataSet);
		}

        private void SetPostDataSet(IDomainDataSet dataSet)
        {
            _RationalCollectionMap.SetPostSchemaUpdateDataSet(dataSet);
            _CNAreaCollectionMap.SetPostSchemaUpdateDataSet(dataSet);
        }

		protected override void InitializeFieldRenamers()
		{
		}

		protected override void InitializeFieldMaps()
		{
		}

		internal class CnTypeMap
		{
		    private Dictionary<int, Dictionary<int, int>> _Map = new Dictionary<int, Dictionary<int, int>>();

		    public void AddData(int elementID, int altID, int cnInputType)
			{
				if (_Map.ContainsKey(altID))
				{
					// Dictionary.Add throws ArgumentException if the same element is added twice
					// for one alternative.
					_Map[altID].Add(elementID, cnInputType);
				}
				else
				{
					Dictionary<int, int> elDict = new Dictionary<int, int>();
					elDict.Add(elementID, cnInputType);
					_Map.Add(altID, elDict);
				}
			}

			/// <summary>
			/// Example: after AddData(12, 3, 2), GetData(12, 3) returns 2. A pair never recorded by
			/// PopulateCnTypeMap throws KeyNotFoundException.
			/// </summary>
			public int GetData(int elementID, int altID)
			{
				return _Map[altID][elementID];
			}
		}
	}
}
