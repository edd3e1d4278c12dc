/*
 * Presents an IField as a read-only text field definition whose value is the field's value for id
 * 1. ReadOnly is always true, the Value and ReadOnly setters discard their input, BeginEdit and
 * EndEdit do nothing, and Validate returns null. Category comes from the wrapped field. Label is
 * the localized "HmiLabel" text, while FormLabel returns the bare key.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;


namespace Syrofen.Framework.EditorModel
{
	public class AlternativeTypeFieldDefinition : IFieldDefinition, IBindingFieldDefinition
	{
		private IField field;

		#region IFieldDefinition Members

		public event ValidatedDelegate Validated;

		// The label is read-only (setting Value does nothing), so no value is ever set to report.
		public event System.EventHandler ValueSet { add { } remove { } }

		public AlternativeTypeFieldDefinition(IField field)
		{
			this.field = field;
		}
		public string Notes
		{
			get { return string.Empty; }
		}

		public CommandItemCollection ExtraEditCommands
		{
			// Builds a new empty collection on each access, so changes to the result are not kept.
			get { return new CommandItemCollection(); }
		}

		public object DefaultValue
		{
			get{ return string.Empty; }
		}

		public FieldDataType FieldDataType
		{
			get { return FieldDataType.Text; }
		}

		public string Category
		{
			get { return this.field.Category; }
		}

		public string Label
		{
			get { return TextManager.Current["HmiLabel"]; }
		}

		public string Name
		{
			get { return "AlternativeTypeFielddefinition"; }
		}

		public bool ReadOnly
		{
			get { return true;}
			set {}
		}

		public void BeginEdit() {}
		public void EndEdit() {}

		public string Validate(object aobject)
		{
			return null;
		}


		public object Value
		{
			get
			{
				return this.field.GetValue(1);
			}
			set
			{}
		}

		public string FormLabel
		{
			get { return "HmiLabel"; }
		}

		public bool Enabled
		{
			get { return false; }
		}
		#endregion


		protected void OnValidated(string message)
		{
			if(Validated != null)
				Validated(message);
		}
	}
}
