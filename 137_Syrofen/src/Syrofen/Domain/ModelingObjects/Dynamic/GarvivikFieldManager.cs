/*
 * Builds the field objects of a data set by overriding three factory methods of the storm sewer
 * field manager and picking the field class by the field type's name. The alternative and domain
 * element factories special-case two names only while the schema is not updating, and the result
 * factory special-cases five names at any time. Every other name, and both non-result factories
 * during a schema update, fall through to the base implementation.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Adds no state of its own, and the constructor only forwards the data set and connection to
	/// the base class.
	/// </summary>
	public class GarvivikFieldManager : Syrofen.Domain.StormSewer.StormSewerFieldManager
	{
		#region Constructors

		public GarvivikFieldManager( IDomainDataSet domainDataSet, IDataConnection dataConnection )
			: base( domainDataSet, dataConnection )
		{
		}

		#endregion

		#region Field Creation

		protected override IField NewAlternativeField( IDomainElementFieldType fieldType,
			IDomainElementType deType, IAlternativeRecordDataBroker alternativeRecordDataBroker )
		{
			// During a schema update both special cases are skipped, so the base builds even these
			// names as it would any other field.
			if( !IsSchemaUpdating )
			{
				switch( fieldType.Name )
				{
					case "HMIGeometryScaledArea":
						// The base builds the field as usual, and the cast then sets the numeric
						// formatter name on its field type before the field is returned.
						IField oPossibleField = base.NewAlternativeField( fieldType, deType, alternativeRecordDataBroker );
						( ( IDomainField )oPossibleField ).FieldType.NumericFormatterName = "area_medium";
						return oPossibleField;

					// Gives the inflow list its own collection field class here, in place of
					// whatever the base would build.
					case "InflowList":
						return new Syrofen.Domain.StormSewer.InflowLisAlternativetCollectionField( DomainDataSet,
							fieldType, deType, alternativeRecordDataBroker );
				}
			}

			return base.NewAlternativeField( fieldType, deType, alternativeRecordDataBroker );
		}

		/// <summary>
		/// Uses the same two names and the same schema-update rule as the alternative factory, but
		/// returns the non-alternative inflow list collection class.
		/// </summary>
		protected override IField NewDomainElementField( IDomainElementFieldType attributeType,
			IDomainElementType deType, IAlternativeRecordDataBroker alternativeRecordDataBroker )
		{
			if( !IsSchemaUpdating )
			{
				switch( attributeType.Name )
				{
					case "HMIGeometryScaledArea":
						IField oPossibleField = base.NewDomainElementField( attributeType, deType, alternativeRecordDataBroker );
						( ( IDomainField )oPossibleField ).FieldType.NumericFormatterName = "area_medium";
						return oPossibleField;

					case "InflowList":
						return new Syrofen.Domain.StormSewer.InflowListCollectionField( DomainDataSet,
							attributeType, deType, alternativeRecordDataBroker );
				}
			}

			return base.NewDomainElementField( attributeType, deType, alternativeRecordDataBroker );
		}

		protected override IField NewResultField( IResultFieldType fieldType, INumericalEngineType numericalEngineType,
			IResultRecordType resultRecordType, IResultRecordDataBroker resultDataBroker )
		{
			// Each matched name gets a dedicated result field class that also receives the data
			// set's scenario manager, and no schema-update check applies here.
			switch ( fieldType.Name )
			{
				case "BaseLinkResults_UnifiedLength":
					return new DynamicLengthResultField( DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType,
						resultRecordType, resultDataBroker );

				case "StandardCatchmentResults_CompositeTc":
					return new CompositeTcResultField( DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType,
						resultRecordType, resultDataBroker );

				case "StandardCatchmentResults_CompositeCn":
					return new CompositeCnResultField( DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType,
						resultRecordType, resultDataBroker );

				case "StandardNodeResults_HydraulicGrade":
					return new HydraulicGradeResultField( DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType,
						resultRecordType, resultDataBroker );

				case "DerivedConduitSizeResults_CatalogPipeSize":
					return new Syrofen.Domain.StormSewer.ConduitCatalogPipeSizeDisplayField( DomainDataSet, fieldType,
						DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker );
			}

			// Unmatched result names get the base class's default field.
			return base.NewResultField( fieldType, numericalEngineType, resultRecordType, resultDataBroker );
		}

		#endregion
	}
}
