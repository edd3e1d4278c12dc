/*
 * Renames the two cross-section node overflow result fields, ever-overflowing and is-overflowing,
 * from the standard node results group to the basic overflowing results group during a schema
 * update.
 */
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;
using Syrofen.Domain;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.StringMaps.NanjingIIStringMaps
{
	public class N2CrossSectionSchemaStringMap : DomainElementSchemaStringMap
	{
		public override int DomElementType
		{
			get { return (int)DomainElementType.CrossSectionNodeElementManager; }
		}
		protected override void InitializeMap()
		{
            Add("StandardCxNodeResults_EverOverflowing", "BasicOverflowingResults_EverOverflowing", "BasicOverflowingResults", true);
            Add("StandardCxNodeResults_IsOverflowing", "BasicOverflowingResults_IsOverflowing", "BasicOverflowingResults", true);
        }
	}
}
