/*
 * Registers the fields that node importers write: Label and Notes on the SewerStructure reference
 * type, plus geometry, elevation and rotation alternative fields.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
namespace Syrofen.InRoads
{
	public class SueNodeProcessor : SyrofenInRoadsGravitySurfaceStructureProcessor
	{
		/// <summary>
		/// The reference type that the Label and Notes lookups in InitializeFields are keyed to.
		/// </summary>
		protected override int DomainElementRefType()
		{
			return ((int)(DomainElementType.SewerStructure));
		}

		protected override void InitializeFields(bool useUdx)
		{
			// Each alternative id is read once and reused for every field of that alternative.
			int physTypeId = GetAlternativeId(AlternativeType.PhysicalAlternative);
			int geomTypeId = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);


			Syrofen.Support.Support.IField labelField = DomainDataSet.FieldManager.ModelingElementField("Label", Syrofen.Domain.ModelingElementType.PunctualSurface, DomainElementRefType());
			Syrofen.Support.Support.IField notesField = DomainDataSet.FieldManager.ModelingElementField("Notes", Syrofen.Domain.ModelingElementType.PunctualSurface, DomainElementRefType());
			AddField("Label", labelField);
			AddField("Notes", notesField);

			AddAlternativeField("HMIGeometry", AlternativeType.HmiDataSetGeometryAlternative, (DomainElementType.HmiGeometry), ((int)(geomTypeId)), this.m_Units.LengthUnit);
			// The elevation fields are tied to InpJunction, not to the SewerStructure type used
			// for Label and Notes; both use the project length unit.
			AddAlternativeField("Physical_Elevation", AlternativeType.PhysicalAlternative, (DomainElementType.InpJunction), ((int)(physTypeId)), this.m_Units.LengthUnit);
			AddAlternativeField("Physical_TopElevation", AlternativeType.PhysicalAlternative, (DomainElementType.InpJunction), ((int)(physTypeId)), this.m_Units.LengthUnit);
			// Rotation is the one field here registered without a length unit.
			AddAlternativeField("HmiDataSetGeometry_NodeRotation", AlternativeType.HmiDataSetGeometryAlternative, (DomainElementType.HmiGeometry), ((int)(geomTypeId)));
		}
	}
}
