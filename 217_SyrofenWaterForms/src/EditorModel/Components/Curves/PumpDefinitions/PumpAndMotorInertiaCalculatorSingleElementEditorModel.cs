/*
 * Editor model for a PumpAndMotorInertiaCalculatorElement with two editable values:
 * BrakeHorsepowerAtBEP in kilowatts and RotationalSpeed in rpm. The field collection is built
 * lazily on first use. Each field wraps a DisconnectedAttributeDefinition bound to the element
 * property of the same name. InitializeFieldDefinitions takes the fields by position, so the order
 * in InitializeFieldCollection must stay in step with it and with ElementProperties. The label is
 * always empty.
 */
namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Support.Support;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Units;
	using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;

	public class PumpAndMotorInertiaCalculatorSingleElementEditorModel : SingleElementEditorModelBase
	{
		private FieldCollection m_fields;
		
		public PumpAndMotorInertiaCalculatorSingleElementEditorModel(PumpAndMotorInertiaCalculatorElement element, NumericPresentationManager npm) :
			base( "PumpAndMotorInertiaCalculatorSingleElementEditorModel", npm, element )
		{
		}

		public PumpAndMotorInertiaCalculatorElement PumpAndMotorInertiaCalculatorElement
		{
			get { return (PumpAndMotorInertiaCalculatorElement) Element; }
		}

		public override string Label
		{
			get { return string.Empty; }
		}

		protected override string[] ElementProperties
		{
			get
			{
				// Lists the same two properties, in the same order as the field collection.
				return new[]
				                                          	{
				                                          		"BrakeHorsepowerAtBEP",
				                                          		"RotationalSpeed"
				                                          	};
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			IField field = null;
			// BrakeHorsepowerAtBEP
			field = Fields[ 0 ];
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition( this, field, field.Name ) );
			// RotationalSpeed
			field = Fields[ 1 ];
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition( this, field, field.Name ) );
		}

		private FieldCollection Fields
		{
			get
			{
				// The first read builds the collection, and later reads reuse it.
				if( m_fields == null )
				{
					InitializeFieldCollection();
				}
				return m_fields;
			}
		}

		private void InitializeFieldCollection()
		{
			m_fields = new FieldCollection( 2 );
			// kW
			m_fields.Add(
				new ObjectAttributeModel(
					NewBrakeHorsepowerAtBEPAttributeDefinition(), Element, "BrakeHorsepowerAtBEP" ) );
			// rpm
			m_fields.Add(
				new ObjectAttributeModel(
					NewRotationalSpeedAttributeDefinition(), Element, "RotationalSpeed" ) );
		}

		private IAttributeDefinition NewBrakeHorsepowerAtBEPAttributeDefinition()
		{
			// Power value in kilowatts, shown with the power formatter and using the "None" choice
			// validator.
			return new DisconnectedAttributeDefinition(
				"BrakeHorsepowerAtBEP", typeof (double), NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.PowerFormatter ), Unit.Kilowatts, ChoiceValidaterFactory.Current.None(), "BrakeHorsepowerAtBEP",
				string.Empty, null, 0.0 );
		}

		private IAttributeDefinition NewRotationalSpeedAttributeDefinition()
		{
			// Rotational speed in rpm, shown with the rotational frequency formatter.
			return new DisconnectedAttributeDefinition(
				"RotationalSpeed", typeof (double), NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.RotationalFrequency ), Unit.RPM, ChoiceValidaterFactory.Current.None(), "RotationalSpeed",
				string.Empty, null, 0.0 );
		}
	}
}
