/*
 * Registers a string map for the unit sanitary load support element that supplies only its element
 * type and no label pairs.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps
{
    public class UnitSanitaryLoadingSchemaStringMap : SupportElementSchemaStringMap
    {
        public override int SupportElType
        {
            get { return (int)SupportElementType.UnitSanitaryLoadElementManager; }
        }

        /// <summary>
        /// Left empty, so NanjingIxsalioSchemaStringMap adds this map without adding any entries
        /// for the type.
        /// </summary>
        protected override void InitializeMap()
        {
        }
    }
}
