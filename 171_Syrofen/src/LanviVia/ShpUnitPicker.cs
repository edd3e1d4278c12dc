using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.Framework.Windows.Forms.Components;

namespace LanviVia
{
	public partial class ShpUnitPicker : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created in SetUpDialog, so LengthUnit reads the model's value only after construction.
		/// </summary>
		ShpUnitPickerEditorModel m_model;

		public ShpUnitPicker()
		{
			InitializeComponent();

			SetUpDialog();
		}

		/// <summary>
		/// Length unit the user chose
		/// </summary>
		public Unit LengthUnit
		{
			get { return m_model.LengthUnit; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void SetUpDialog()
		{
			m_model = new ShpUnitPickerEditorModel();
			// Binds the combo box to the model's LengthUnit field so the user's choice is written
			// back to the model.
			comboBoxLengthUnits.FieldDefinition =
				(IBindingFieldDefinition)m_model.FieldDefinitionNamed("LengthUnit");
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		#region Windows Form Designer generated code
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl comboBoxLengthUnits;
		private System.Windows.Forms.Button buttonOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion
	}

	public class ShpUnitPickerEditorModel : DisconnectedObjectEditorModelBase
	{
		private Unit m_lengthUnit;

		/// <summary>
		/// Creates a disconnected editor model for the properties editor. 
		/// </summary>
		public ShpUnitPickerEditorModel()
			: base("ShpUnitPickerEditorModel", null, null)
		{
			// Starts at the current display length unit, so that unit is selected when the dialog
			// opens.
			m_lengthUnit = Unit.FromDimensionEnum(Dimension.Length, (int)LoadBuilderLibrary.DisplayLengthUnit);
		}


		/// <summary>
		/// The model has no element list: it edits itself, its one element at position 0.
		/// </summary>
		protected override int DefaultPosition(IDisconnectedElementManager amanager)
		{
			return 0;
		}

		/// <summary>
		/// Selected lengthunit.
		/// </summary>
		public Unit LengthUnit
		{
			get { return m_lengthUnit; }
			set { m_lengthUnit = value; }
		}

		/// <summary>
		/// Initialize your field definitions so they can be used later
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			// The same name is used as the property, label and field reference, so renaming the
			// property breaks the binding.
			string lengthUnitFieldRef = @"LengthUnit";

			IField lengthUnitField =
				new ObjectAttributeModel(
					new DisconnectedAttributeDefinition(
						"LengthUnit",  // Property on the EditorModel.
						typeof(Unit), // The type of the chosen property.
						"LengthUnit",           // The label used in the field definition.
						Unit.None, // The unit to display.
						null,        // The choice validater used in the field definition.
						"LengthUnit",
						string.Empty,
						string.Empty,
						lengthUnitFieldRef), // Field name
					this,
					lengthUnitFieldRef);

			// The factory's last argument makes the choice pick-only; the editor finds the field by
			// its name among the model's field definitions.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
				"LengthUnit",
				this,
				lengthUnitField,
				new ChoicesDelegate(LengthUnits),
				true));
		}

		private System.Collections.IList LengthUnits(IFieldDefinition aifd,
			int aposition)
		{
			return Dimension.Length.AvailableUnitsSorted;
		}
	}
}
