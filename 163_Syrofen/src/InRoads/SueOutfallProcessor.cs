/*
 * Registers outfall fields. Geometry and the two elevations are added as alternative fields in
 * project length units, the elevations on InpOutfall. Label and Notes are then keyed to the
 * SewerOutfall reference type.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Domain;

namespace Syrofen.InRoads
{
	public class SueOutfallProcessor : SyrofenInRoadsGravityNodeProcessor
	{
        /// <summary>
        /// Passes the data set and units straight to the base; the units supply LengthUnit in
        /// InitializeFields.
        /// </summary>
        public SueOutfallProcessor(Syrofen.Domain.IDomainDataSet dataSet, Syrofen.StormSewer.Support.InRoads.InRoadsUnits units)
            : base(dataSet, units)
        {
        }

		protected override int DomainElementRefType()
		{
			return ((int)(DomainElementType.SewerOutfall));
		}

		/// <summary>
		/// Unlike the node and transition processors, this one adds the alternative fields before
		/// Label and Notes.
		/// </summary>
		protected override void InitializeFields(bool useUdx)
		{
			int physTypeId = GetAlternativeId(AlternativeType.PhysicalAlternative);
			int geomTypeId = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);

			// HMIGeometry uses the geometry alternative id, while the elevation fields use the
			// physical one.
			AddAlternativeField("HMIGeometry", AlternativeType.HmiDataSetGeometryAlternative, (DomainElementType.HmiGeometry), ((int)(geomTypeId)), this.m_Units.LengthUnit);
			AddAlternativeField("Physical_Elevation", AlternativeType.PhysicalAlternative, (DomainElementType.InpOutfall), ((int)(physTypeId)), this.m_Units.LengthUnit);
			AddAlternativeField("Physical_TopElevation", AlternativeType.PhysicalAlternative, (DomainElementType.InpOutfall), ((int)(physTypeId)), this.m_Units.LengthUnit);

			Syrofen.Support.Support.IField labelField = DomainDataSet.FieldManager.ModelingElementField("Label", Syrofen.Domain.ModelingElementType.PunctualSurface, DomainElementRefType());
			Syrofen.Support.Support.IField notesField = DomainDataSet.FieldManager.ModelingElementField("Notes", Syrofen.Domain.ModelingElementType.PunctualSurface, DomainElementRefType());
			AddField("Label", labelField);
			AddField("Notes", notesField);
		}
	}
}
