/*
 * Writes one elevation value to both elevation fields of an element, choosing the field names by
 * element type. Node types use ground and invert elevation. Channel, ditch, orifice and weir link
 * types use elevation and top elevation. Fields are looked up through a FieldCacher built on the
 * data set against the physical alternative, and a write is skipped when no field comes back.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder.Support
{
	public class ModelBuilderElevationHelper
	{
		private const string NONE = "NONE";

		public ModelBuilderElevationHelper(IDomainDataSet dataSet)
		{
			_DataSet = dataSet;
			_FieldCacher = new FieldCacher(dataSet);
		}

		public void SetNodeElevation(int elementID, DomainElementType elementType, double elevation)
		{
			string top;
			string bottom;
			GetElevationFieldNames(elementType, out bottom, out top);
			// Bottom and top get the same value, so for a junction the ground and invert
			// elevations end up equal.
			SetValue(elementID, bottom, elementType, elevation);
			SetValue(elementID, top, elementType, elevation);
		}

		private void SetValue(int elementID, string fieldName, DomainElementType elementType, double value)
		{
			IEditField fldElevation = _FieldCacher.GetField(
				elementType, 
				Syrofen.Domain.AlternativeType.PhysicalAlternative,
				fieldName);

			// When the lookup yields null, nothing is written for that field.
			if (fldElevation != null)
			{
				fldElevation.SetValue(elementID, value);
			}
		}

		private void GetElevationFieldNames(DomainElementType domType, out string bottom, out string top) 
		{
			switch (domType)
			{
				case DomainElementType.IdahoJunctionElementManager:
				case DomainElementType.IdahoReservoirElementManager:
				case DomainElementType.IdahoTankElementManager:
				case DomainElementType.CatchBasinElementManager:
					top = "Physical_GroundElevation";
					bottom = "Physical_InvertElevation";
					break;


				case DomainElementType.LinkCircularChannel:
				case DomainElementType.LinkDitch:
				case DomainElementType.LinkOrificeBarrel:
				case DomainElementType.LinkOrificeWeir:
				case DomainElementType.LinkRectangularChannel:
				case DomainElementType.LinkTrapezoidalChannel:
				case DomainElementType.LinkTriangularChannel:
				case DomainElementType.LinkWeir:
				case DomainElementType.SewerChannel:
					bottom = "Physical_Elevation";
					top = "Physical_TopElevation";
					break;

				// Any other type gets the NONE placeholder for both names, which still goes
				// through the lookup in SetValue.
				default:
					bottom = NONE;
					top = NONE;
					break;
			}
		}

		private IDomainDataSet _DataSet;
		private FieldCacher _FieldCacher;
	}
}
