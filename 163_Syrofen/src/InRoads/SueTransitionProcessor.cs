/*
 * Registers the transition fields that SueInRoadsTransitionImporter.SetData fills. Label and Notes
 * go on the SewerStructure reference type. The geometry fields include separate X and Y
 * coordinates, and the top and invert elevations go on InpJunction, all in project length units.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Domain;

namespace Syrofen.InRoads
{
	public class SueTransitionProcessor : SyrofenInRoadsGravityNodeProcessor
	{
        public SueTransitionProcessor(Syrofen.Domain.IDomainDataSet dataSet, Syrofen.StormSewer.Support.InRoads.InRoadsUnits units)
            : base(dataSet, units)
        {
        }

		
		/// <summary>
		/// Transitions share the SewerStructure reference type with SueNodeProcessor.
		/// </summary>
		protected override int DomainElementRefType()
		{
			return ((int)(DomainElementType.SewerStructure));
		}

		protected override void InitializeFields(bool useUdx)
		{
			int physTypeId = GetAlternativeId(AlternativeType.PhysicalAlternative);
			int geomTypeId = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);

			Syrofen.Support.Support.IField labelField = DomainDataSet.FieldManager.ModelingElementField("Label", Syrofen.Domain.ModelingElementType.PunctualSurface, DomainElementRefType());
			Syrofen.Support.Support.IField notesField = DomainDataSet.FieldManager.ModelingElementField("Notes", Syrofen.Domain.ModelingElementType.PunctualSurface, DomainElementRefType());
			AddField("Label", labelField);
			AddField("Notes", notesField);
			// X and Y coordinate fields are registered in addition to HMIGeometry; SetData writes
			// only HMIGeometry, as a point.
			AddAlternativeField("HMIGeometryXCoordinate", AlternativeType.HmiDataSetGeometryAlternative, (DomainElementType.HmiGeometry), ((int)(geomTypeId)), this.m_Units.LengthUnit);
			AddAlternativeField("HMIGeometryYCoordinate", AlternativeType.HmiDataSetGeometryAlternative, (DomainElementType.HmiGeometry), ((int)(geomTypeId)), this.m_Units.LengthUnit);
			AddAlternativeField("HMIGeometry", AlternativeType.HmiDataSetGeometryAlternative, (DomainElementType.HmiGeometry), ((int)(geomTypeId)), this.m_Units.LengthUnit);
			AddAlternativeField("Physical_TopElevation", AlternativeType.PhysicalAlternative, (DomainElementType.InpJunction), ((int)(physTypeId)), this.m_Units.LengthUnit);
			AddAlternativeField("Physical_Elevation", AlternativeType.PhysicalAlternative, (DomainElementType.InpJunction), ((int)(physTypeId)), this.m_Units.LengthUnit);

			// Of the processors shown, only this one sets Initialized itself, once every field is
			// registered.
			Initialized = true;

		}
	}
}
