/*
 * Adapts an IField into a single-value, text-typed field definition whose position arguments are
 * all ignored. GetValueAt reads the field's value for id 1, and SetValueAt writes it back through
 * an IEditField cast. ReadOnly and GetReadOnlyAt report the flag given at construction, and the
 * one-argument constructor sets that flag to true. Validation returns null for any input, and null
 * and default values are empty strings.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;


namespace Syrofen.Framework.EditorModel
{
	public class AlternativeFieldDefinition : FieldDefinitionBase
	{
		private IField m_field;
		private bool   m_boolReadOnly;

		public event ValidatedDelegate Validated;
		/// <summary>
		/// Defaults to the name "AlternativeFielddefinition", a read-only flag of true and the
		/// label "Label".
		/// </summary>
		public AlternativeFieldDefinition(IField field) : this(field, "AlternativeFielddefinition", true,"Label")
		{
		}

		public AlternativeFieldDefinition(IField afield, string astringName, bool aboolReadOnly, string astringLabel) :
			base(null)
		{
			// The field initializer of m_stringName runs before this body, so the name assigned
			// here replaces its empty default.
			m_field = afield;
			m_stringName = astringName;
			m_boolReadOnly = aboolReadOnly;
			this.Label = astringLabel;
		}
		#region FieldDefinitionBase members

		protected override string DefaultLabel
		{
			get 
			{ 
				return string.Empty; 
			}
		}

		protected override object DefaultNullValue()
		{
			return string.Empty;
		}

		protected void OnValidated(string message)
		{
			if(Validated != null)
				Validated(message);
		}

		public override string Notes
		{
			get { return string.Empty;}
		}

		public override object DefaultValue
		{
			get { return string.Empty;}
		}

		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Text;}
		}

		public override string Category
		{
			get { return TextManager.Current["category_general"];}
		}
		private string m_stringName = string.Empty;
		public override string Name
		{
			get { return m_stringName;}
		}

		public override bool ReadOnly
		{
			get { return m_boolReadOnly; }
		}

		public string Validate(object aobject)
		{
			return null;
		}
		#endregion

		#region Overridden methods
		private CommandItemCollection m_collectionCommandItems = new CommandItemCollection();
		#endregion

		#region IFieldDefinition Implementation

		public object Value
		{
			get
			{
				return m_field.GetValue(1);
			}
			// The wrapped field must also implement IEditField, otherwise this cast throws
			// InvalidCastException on every write.
			set
			{
				((IEditField)m_field).SetValue(1,value);
			}
		}

		public string FormLabel 
		{
			get
			{
				return Label;
			}
		}

		public bool Enabled
		{
			get 
			{
				return false;
			}
		}

		public override bool GetReadOnlyAt(int aiPosition)
		{
			return ReadOnly;
		}

		public override object GetValueAt(int aiPosition)
		{
			return Value;
		}

		public override void SetValueAt(int aiPosition, object aobject)
		{
			Value = aobject;
		}


		//Do nothing
		public override string ValidateAt(int aiPosition, object aobject)
		{
			return null;
		}
		#endregion
	}
}
