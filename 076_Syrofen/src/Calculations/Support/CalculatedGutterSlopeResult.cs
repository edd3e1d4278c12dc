/*
 * Gives gutter links their end inverts, always taken from the start and stop nodes, so the base
 * class's per-end flags are never read. A catch basin supplies its ground elevation when its
 * set-rim-to-ground flag is true, and its rim elevation otherwise. An outfall supplies its ground
 * elevation, and a conduit or headwall supplies its cross-section invert. Any other node type
 * gives 0.
 */
using Syrofen.Domain;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.Support
{
	public class CalculatedGutterSlopeResult : CalculatedDynLinkResult
	{
		private readonly int RIM_ELEVATION_FLD;
		private readonly int GROUND_ELEVATION_FLD;
		private readonly int SET_RIM_TO_GROUND_FLD;

		public CalculatedGutterSlopeResult(IDomainDataSet project)
			: base(project,DomainElementType.GutterLinkElementManager)
		{
			// These three fields are registered against the catch basin type, because they are
			// read from the end node and not from the gutter link.
			RIM_ELEVATION_FLD			= FieldCache.AddField("Physical_RimElevation", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
			GROUND_ELEVATION_FLD		= FieldCache.AddField("Physical_GroundElevation", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
			SET_RIM_TO_GROUND_FLD		= FieldCache.AddField("Physical_SetRimToGroundElevation", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
		}

		protected override double GetUpstreamInvert()
		{
			int id = GetStartNodeID(ElementID);
			return GetInvert(id);
		}

		protected override double GetDownstreamInvert()
		{
			int id = GetStopNodeID(ElementID);
			return GetInvert(id);
		}


		/// <summary>
		/// This is a separate method from the base class's private GetInvert, so none of the base
		/// state is used here.
		/// </summary>
		private double GetInvert(int id)
		{
            DomainElementType elemType = (DomainElementType)IDomainDataSet.DomainElementTypeID(id);
			switch (elemType)
			{
				case DomainElementType.CatchBasinElementManager:
					double dblInvert = 0;
					bool boolSetRimToGround = (bool)FieldCache[SET_RIM_TO_GROUND_FLD].GetValue(id);
					if(boolSetRimToGround)
					{
						dblInvert = (double)FieldCache[GROUND_ELEVATION_FLD].GetValue(id);
					}
					else
					{
						dblInvert = (double)FieldCache[RIM_ELEVATION_FLD].GetValue(id);
					}
					return dblInvert;
				case DomainElementType.OutfallElementManager:
					return (double)GroundElevationField.GetValue(id);
				case DomainElementType.ConduitElementManager:
				case DomainElementType.Headwall:
					return GetCrossSectionInvert(id);
			}
			return 0;
		}
	}
}
