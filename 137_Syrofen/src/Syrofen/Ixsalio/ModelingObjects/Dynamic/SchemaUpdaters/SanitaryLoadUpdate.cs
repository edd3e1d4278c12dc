/*
 * Schema updater that carries unit sanitary load data across a field removal. The pre-update
 * builds a UnitSanitaryLoadMap, runs its pre-update on the data set, and then deletes ten field
 * types from the unit sanitary load support element. The post-update hands the data set back to
 * that same map. RunPreUpdate must therefore run before RunPostUpdate on the same instance,
 * because the map is only created there.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
	public class SanitaryLoadUpdate : SchemaUpdaterBase
	{
		/// <summary>
		/// Created in RunPreUpdate and reused in RunPostUpdate, so it links the two passes.
		/// </summary>
		private UnitSanitaryLoadMap _LoadMap;
		public SanitaryLoadUpdate(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
			: base(new SchemaVersion(2, 4, 0, 17), dataSetType, progressIndicator)
		{ }

		public override void RunPreUpdate(IDomainDataSet dataSet)
		{
			_LoadMap = new UnitSanitaryLoadMap();
			// The map's pre-update is called before any field type is deleted, while the labels it
			// lists still exist in the schema.
			_LoadMap.RunPreUpdate(dataSet);
			DeleteSupportElementFieldType("AreaBasedType_AreaUnit");
            DeleteSupportElementFieldType("AreaBasedType_AreaPopulationEquivalent");
            DeleteSupportElementFieldType("AreaBasedType_AreaReportPopEquivalent");
            DeleteSupportElementFieldType("CountBasedType_CountLoadUnit");
            DeleteSupportElementFieldType("CountBasedType_CountPopEquivalent");
            DeleteSupportElementFieldType("CountBasedType_CountReportAdjustedEquivalent");
            DeleteSupportElementFieldType("DischargeBasedType_DischargePopEquivalent");
            DeleteSupportElementFieldType("DischargeBasedType_DischargeReportAdjustedPopulation");
            DeleteSupportElementFieldType("PopulationBasedType_PopSanitaryUnitLoadUnit");
            DeleteSupportElementFieldType("DischargeBasedType_DischargeUnitLoadUnit");
        }

		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
			// If RunPreUpdate has not run on this instance, _LoadMap is still null here.
			_LoadMap.RunPostUpdate(dataSet);
		}

		/// <summary>
		/// Looks up the label on the unit sanitary load support element type and deletes that field
		/// type by its id.
		/// </summary>
		private void DeleteSupportElementFieldType(string fieldLabel)
		{
			var supportElementType = DataSetType.SupportElementType((int)SupportElementType.UnitSanitaryLoadElementManager);
			var supportElementField = supportElementType.FieldType(fieldLabel);
			// The id is read straight from the lookup result with no existence check, so every
			// label passed in is expected to be present.
			supportElementType.DeleteFieldType(supportElementField.Id);
		}
	}
}
