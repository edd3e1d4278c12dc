/*
 * Manages a list of IrregularSectionDefinitionElement objects, each described by a station field
 * and an elevation field. Both fields are doubles in feet. SupportedFields builds them once per
 * manager and returns the same collection afterwards, and new elements come from NewElement.
 */
using System;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Domain
{
	public class IrregularSectionDefinitionManager : ObjectListManagerBase
	{
		/// <summary>
		/// Kept per instance, so every caller of SupportedFields receives one shared collection.
		/// </summary>
		private FieldCollection fields = new FieldCollection();

		#region Construction

		public IrregularSectionDefinitionManager()
		{
		}

		public override FieldCollection SupportedFields()
		{
			// The first call adds a station field and an elevation field to the instance
			// collection; later calls return the same two fields.
			if (fields.Count == 0)
			{
				fields.Add(NewStationField());
				fields.Add(NewElevationField());
			}
			return fields;
		}

		#endregion

		#region Element Addition

		/// <summary>
		/// Returns the element object that NewElement creates, not a numeric id.
		/// </summary>
		public object Add(object[] arrayArgs, int position)
		{
			object newId = NewElement(arrayArgs);

			return newId;
		}

		public override Type ElementType
		{
			get 
			{ 
				return typeof(IrregularSectionDefinitionElement);
			}
		}

		protected override object NewElement(object[] arrayArgs)
		{
			return new IrregularSectionDefinitionElement();
		}

		#endregion

		#region Attribute Fields

		private IEditField NewStationField()
		{
			// Station is a double in feet, shown with the Length2 formatter.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("IrregularSectionDefinitionElement.Station", typeof(Double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length2), Unit.Feet, null, "fmStation"), this, "Station");
		}

		private IEditField NewElevationField()
		{
			// Uses the same type, formatter and unit as the station field, so both coordinates
			// display alike.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("IrregularSectionDefinitionElement.Elevation", typeof(Double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length2), Unit.Feet, null, "fmElevation"), this, "Elevation");
		}
		#endregion
	}

}
