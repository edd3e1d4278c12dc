/*
 * Supplies the object-list framework with a list of pipe inventory rows and the three column
 * definitions used to show them. SupportedFields builds a new collection on every call, with
 * diameter in inches, material as text and length in feet. NewElement ignores its arguments and
 * returns an empty row, so values must be set on it afterwards.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components
{
	public class PipeInventoryElementListManager : ObjectListManagerBase
	{
		public PipeInventoryElementListManager()
		{
		}

		public override Type ElementType
		{
			get
			{
				return typeof(PipeInventoryElement);
			}
		}

		public override FieldCollection SupportedFields()
		{
			FieldCollection collection = new FieldCollection();
			collection.Add(NewDiameterAttributeModel());
			collection.Add(NewMaterialAttributeModel());
			collection.Add(NewLengthAttributeModel());
			return collection;
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			PipeInventoryElement pipeInventoryElement = new PipeInventoryElement();
			return pipeInventoryElement;
		}

		private IField NewDiameterAttributeModel()
		{
			IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition(
			 "Diameter",
			 typeof(double),
			 NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Diameter),
			 Unit.Inches,
			 null,
			 "Diameter",
			 "DiameterCategory",
			 "DiameterNotesKey",
			 0d);

			// The name passed here matches the PipeInventoryElement property the column
			// represents, as in the Material and Length columns.
			ObjectListAttributeModel attributeModel = new ObjectListAttributeModel(attributeDefinition, this, "Diameter");
			return attributeModel;
		}

		private IField NewMaterialAttributeModel()
		{
			// Material carries no unit and defaults to an empty string.
			IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition(
			 "Material",
			 typeof(string),
			 "label",
			 Unit.None,
			 null,
			 "Material",
			 "MaterialCategory",
			 "MaterialNotesKey",
			 "");

			ObjectListAttributeModel attributeModel = new ObjectListAttributeModel(attributeDefinition, this, "Material");
			return attributeModel;
		}

		private IField NewLengthAttributeModel()
		{
			IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition(
			 "Length",
			 typeof(double),
			 NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
			 Unit.Feet,
			 null,
			 "Length",
			 "LengthCategory",
			 "LengthNotesKey",
			 0d);

			ObjectListAttributeModel attributeModel = new ObjectListAttributeModel(attributeDefinition, this, "Length");
			return attributeModel;
		}
	}
}
