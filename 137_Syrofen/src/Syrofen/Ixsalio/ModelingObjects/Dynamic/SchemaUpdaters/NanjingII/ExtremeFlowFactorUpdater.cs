using Syrofen.Domain.DataObjects;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.NanjingII
{
	//
	//	In Nanjing II we no longer have an XFlowFactor dynamic table.  The DataTable values are removed and the FlowFactor in pressure pipes
	//	is calculated using inputs specified in the UI.
	//
	public class ExtremeFlowFactorUpdater : SchemaUpdaterBase
	{
		/// <summary>
		/// Runs for files at or below schema 2.5.0.92.
		/// </summary>
		public ExtremeFlowFactorUpdater( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator )
			: base( new SchemaVersion( 2, 5, 0, 92 ), dataSetType, progressIndicator )
		{
		}

		public override void RunPreUpdate( IDomainDataSet dataSet )
		{
			// The fields are deleted in pre-update, before the schema is loaded, so the old
			// coefficient columns are dropped instead of migrated.
			ISupportElementType effEquationType = DataSetType.SupportElementType( (int)SupportElementType.ExtremeFlowFactorElementManager );
			DeleteAttributeType( effEquationType, "EffEquationType_EffC1" );
			DeleteAttributeType( effEquationType, "EffEquationType_EffC2" );
			DeleteAttributeType( effEquationType, "EffEquationType_EffC3" );
			DeleteAttributeType( effEquationType, "EffEquationType_EffE1" );
			DeleteAttributeType( effEquationType, "EffEquationType_EffE2" );
			DeleteAttributeType( effEquationType, "EffEquationType_EffM1" );
			DeleteAttributeType( effEquationType, "EffEquationType_EffM2" );
		}

		/// <summary>
		/// Throws if the field type is missing, because the lookup result is used without a null
		/// check.
		/// </summary>
		private void DeleteAttributeType( ISupportElementType effType, string fieldName )
		{
			IFieldType fieldType = effType.FieldType( fieldName );
			effType.DeleteFieldType( fieldType.Id );
		}

		public override void RunPostUpdate( IDomainDataSet dataSet )
		{
		}
	}
}
