/*
 * Carries catchment data across the update through one hydrologic-alternative alternator. It
 * copies the time of concentration, moves the rational C value into a differently named field and
 * converts the rational catchment collection into a C-area collection. After the base pre-update
 * work, RunPostUpdate fills in method-selection fields in the new schema before handing back to
 * the base post-update.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
	public class MelrevikCatchmentMap :	DomainElementMap
	{
		public MelrevikCatchmentMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
			base((int)DomainElementType.CatchmentElementManager, (int)DomainElementType.CatchmentElementManager, dataSetType, progressIndicator)
		{
		}

		protected override void InitializeAlternators()
		{
			DynamicAlternator dynamicAlternator = new  DynamicAlternator(DataSet, (int)AlternativeType.HydrologicAlternative,
						(int)AlternativeType.HydrologicAlternative, ProgressIndicator, "Catchment Hydrologic" );
			dynamicAlternator.AddFieldMap("Hydrologic_RationalC", "RationalMethodType_RationalCCoefficient");
			dynamicAlternator.AddFieldMap("Hydrologic_TimeOfConcentration");
			dynamicAlternator.AddFieldMap(GetRationalMethodAreaMap());

			Alternators.Add(dynamicAlternator);
		}

		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
			// RunoffMethodType is forced to the rational method only when the data source has no
			// UKStormCAD sub data set type for this data set type's id; TcComputeType below is set
			// in both cases.
			if (!dataSet.DomainDataSetManager.DataSource.SubDomainDataSetTypeExists(dataSet.DomainDataSetType().Id, "UKStormCAD"))
			{
				SchemaUpdateHelper.SetValueForField(dataSet, "RunoffMethodType", AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager, (int)RunoffMethodTypeEnum.RationalMethodType);
			}
			SchemaUpdateHelper.SetValueForField(dataSet, "TcComputeType", AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager,(int)TCInputTypeEnum.Advanced);
			base.RunPostUpdate(dataSet);
		}

		private DynamicAlternatorCollectionFieldMap GetRationalMethodAreaMap()
		{
			// Each column pair below names the source column first and then the target, so C and
			// area values land in the matching CAreaCollection columns.
			DynamicAlternatorCollectionFieldMap collectionMap = new DynamicAlternatorCollectionFieldMap("RationalCatchmentCollection", "CAreaCollection");
			collectionMap.AddFieldMap("RationalCatchmentCollection_RationalC", "CAreaCollection_CCoefficient");
			collectionMap.AddFieldMap("RationalCatchmentCollection_Area", "CAreaCollection_Area");

			return collectionMap;
		}

		protected override void InitializeFieldRenamers()
		{
		}

		protected override void InitializeFieldMaps()
		{
		}

	}
}
