/*
 * Support element map for unit sanitary loads that uses the same element type as source and
 * target, with the override-element method. It registers nine field maps, each pairing a label
 * with itself, covering area-, count-, discharge- and population-based fields. SanitaryLoadUpdate
 * creates this map in its pre-update, runs the map's pre-update before deleting field types with
 * these labels, and calls the map's post-update afterwards.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
	public class UnitSanitaryLoadMap : SupportElementMap
	{
		#region Constructor

		public UnitSanitaryLoadMap()
			: base((int)SupportElementType.UnitSanitaryLoadElementManager, (int)SupportElementType.UnitSanitaryLoadElementManager, MapMethod.OverrideElement)
		{ }

		#endregion // Constructor

		#region Overrides

		/// <summary>
		/// Each field map receives the source and target element types. Both constructor arguments
		/// here are the unit sanitary load type, so values stay within one support element type.
		/// </summary>
		protected override void InitializeFieldMaps()
		{
			// The labels are identical on both sides, so each field is carried under its own name
			// rather than renamed.
			FieldMaps.Add(new SupportElementFieldMap("AreaBasedType_AreaUnit", "AreaBasedType_AreaUnit", SourceElementType, ElementType));
			FieldMaps.Add(new SupportElementFieldMap("AreaBasedType_AreaPopulationEquivalent", "AreaBasedType_AreaPopulationEquivalent", SourceElementType, ElementType));
			FieldMaps.Add(new SupportElementFieldMap("AreaBasedType_AreaReportPopEquivalent", "AreaBasedType_AreaReportPopEquivalent", SourceElementType, ElementType));
			FieldMaps.Add(new SupportElementFieldMap("CountBasedType_CountLoadUnit", "CountBasedType_CountLoadUnit", SourceElementType, ElementType));
			FieldMaps.Add(new SupportElementFieldMap("CountBasedType_CountPopEquivalent", "CountBasedType_CountPopEquivalent", SourceElementType, ElementType));
			FieldMaps.Add(new SupportElementFieldMap("CountBasedType_CountReportAdjustedEquivalent", "CountBasedType_CountReportAdjustedEquivalent", SourceElementType, ElementType));
			FieldMaps.Add(new SupportElementFieldMap("DischargeBasedType_DischargePopEquivalent", "DischargeBasedType_DischargePopEquivalent", SourceElementType, ElementType));
			FieldMaps.Add(new SupportElementFieldMap("DischargeBasedType_DischargeReportAdjustedPopulation", "DischargeBasedType_DischargeReportAdjustedPopulation", SourceElementType, ElementType));
			FieldMaps.Add(new SupportElementFieldMap("PopulationBasedType_PopSanitaryUnitLoadUnit", "PopulationBasedType_PopSanitaryUnitLoadUnit", SourceElementType, ElementType));
		}

		#endregion // Overrides
	}
}
