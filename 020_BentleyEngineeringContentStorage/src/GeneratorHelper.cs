/*
 * Finds out how a property's key value is to be generated, either by a named generator or by a
 * GUID. First it checks an ECRelationalDbMapping custom attribute on the property. If that
 * attribute is missing or names neither a generator nor a true UseGuid, it falls back to a custom
 * attribute of the legacy class named by LEGACY_PRIMARYKEY_CA_NAME in the property's schema.
 */
namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using Bentley.EngineeringContent.Schema;
    using Bentley.EngineeringContent.Geometry;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Instance;
    using Bentley.Geospatial.Support;
    using Bentley.EngineeringContent.Utility;

	public static class GeneratorHelper
	{
		/// <summary>
		/// Class name looked up in the property's own schema for the fallback path.
		/// </summary>
		const string LEGACY_PRIMARYKEY_CA_NAME = "GISObjectId";
		public static bool TryGetGeneratorInfo( IECProperty ecProperty, out string generator, out bool? useGuid )
		{
			ArgumentChecker.ThrowIfNull( ecProperty, "ecProperty" );

			if( ECRelationalDbMapping.ExistsOn( ecProperty ) )
			{
				ECRelationalDbMapping dbMapping = ECRelationalDbMapping.Get( ecProperty );
				generator = dbMapping.Generator;
				useGuid = dbMapping.UseGuid;
				// A mapping counts only if it gives a generator or a UseGuid of true; a mapping
				// with no generator and UseGuid false falls through to the legacy path.
				if( generator != null || ( useGuid.HasValue && useGuid.GetValueOrDefault() ) )
				{
					return true;
				}
			}

			// The legacy path overwrites both out values, so in the fall-through case above the
			// caller gets null for useGuid, not false.
			return TryGetLegacyGeneratorInfo( ecProperty, out generator, out useGuid );
		}


		static bool TryGetLegacyGeneratorInfo( IECProperty ecProperty, out string generator, out bool? useGuid )
		{
            // Defaults are set first so every early false return leaves generator and useGuid
            // null.
            generator = null;
            useGuid = null;
            IECInstance primaryKeyInstance = null;
            IECSchema schema = ecProperty.ClassDefinition.Schema;
            IECClass primaryKeyClass = schema.GetClass( LEGACY_PRIMARYKEY_CA_NAME );
            if( primaryKeyClass == null )
            {
                return false;
            }

            primaryKeyInstance = ecProperty.GetPrimaryCustomAttributes( primaryKeyClass );
            if( primaryKeyInstance == null )
            {
                return false;
            }

            IECPropertyValue generatorProp = primaryKeyInstance.FindPropertyValue( "Generator", false, false, false );
            // Without a non-null Generator value the whole legacy attribute is ignored, even if
            // UseGuid is present.
            if( generatorProp == null || generatorProp.IsNull )
            {
                return false;
            }
            generator = generatorProp.StringValue;

            IECPropertyValue useGuidProp = primaryKeyInstance.FindPropertyValue( "UseGuid", false, false, false );
            if( useGuidProp != null && !useGuidProp.IsNull )
            {
                // bool.Parse accepts only "true" or "false", ignoring case and surrounding white
                // space; any other text throws a FormatException.
                useGuid = bool.Parse( useGuidProp.StringValue );
            }

            return true;
		}
	}
}
