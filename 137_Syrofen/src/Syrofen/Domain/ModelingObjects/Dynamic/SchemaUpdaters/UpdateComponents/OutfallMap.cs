/*
 * Maps outfalls onto the outfall element type, pairing the outfall invert and ground elevations
 * with the invert and rim elevation fields in the physical alternator. A separate physical
 * alternator, kept out of Alternators, holds only the Physical_SetInvertToGroundElevation map.
 * RunPreUpdate calls that alternator's GetData for the source IDs after the base pre-update. The
 * same map instance is handed to the boolean-condition map, which names ground elevation, invert
 * elevation and the set-invert flag.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
	public class OutfallMap : BaseNodeMap
	{
		DynamicAlternator _FakeAlternator;
		DynamicAlternatorFieldMap _SetInvertToGroundElevation;

		public OutfallMap(IDomainDataSetType dataSetType, List<DynamicAlternator> alternators, IProgressIndicator progressIndicator, IDomainDataSet preNanjingDataSet)
			: base((int)DomainElementType.OutfallElementManager, (int)DomainElementType.OutfallElementManager, dataSetType, progressIndicator, preNanjingDataSet)
		{
			Alternators.AddRange(alternators);
		}

		protected override void InitializeAlternators()
		{
			base.InitializeAlternators();
			_FakeAlternator = new DynamicAlternator(
					DataSet,
					(int)Syrofen.Domain.AlternativeType.PhysicalAlternative,
					(int)Syrofen.Domain.AlternativeType.PhysicalAlternative,
					ProgressIndicator,
					"Outfall Physical");

			_SetInvertToGroundElevation = new DynamicAlternatorFieldMap("Physical_SetInvertToGroundElevation","Nothing");
			_FakeAlternator.AddFieldMap(_SetInvertToGroundElevation);
			PhysAlter.AddFieldMap("Physical_OutfallInvertElevation", "Physical_InvertElevation");
			DynamicAlternatorBooleanConditionFieldMap boolCondAltFMap = new DynamicAlternatorBooleanConditionFieldMap(
				"Physical_GroundElevation", "Physical_InvertElevation",
				"Physical_SetInvertToGroundElevation", _SetInvertToGroundElevation);

			PhysAlter.AddFieldMap(boolCondAltFMap);
			PhysAlter.AddFieldMap("Physical_GroundElevation", "Physical_RimElevation");
		}

		public override void RunPreUpdate(IDomainDataSet dataSet)
		{
			base.RunPreUpdate(dataSet);
			// Needs InitializeAlternators to have run, since _FakeAlternator is null until then.
			_FakeAlternator.GetData(SourceElementType, SourceIDs);
		}
	}
}
