/*
 * Wraps an IField as a read-only integer field definition whose value is read from the field for
 * id 1, whatever position is asked for. ReadOnly returns true regardless of the flag the
 * constructor stores. The Value setter discards its input, so SetValueAt changes nothing. Null and
 * default values are 0, and validation returns null for any input.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
	public class AlternativeIdFieldDefinition : FieldDefinitionBase
	{
		private IField m_field;
		private bool   m_boolReadOnly;

		public event ValidatedDelegate Validated;
		/// <summary>
		/// Defaults to the name "AlternativeIdFieldDefinition" and the label "ElementID".
		/// </summary>
		public AlternativeIdFieldDefinition(IField field) : this(field, "AlternativeIdFieldDefinition", true,"ElementID")
		{
		}

		public AlternativeIdFieldDefinition(IField afield, string astringName, bool aboolReadOnly, string astringLabel) :
			base(null)
		{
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

		protected void OnValidated(string message)
		{
			if(Validated != null)
				Validated(message);
		}

		protected override object DefaultNullValue()
		{
			return 0;
		}


		public override string Notes
		{
			get { return string.Empty;}
		}

		public override object DefaultValue
		{
			get { return 0;}
		}

		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Integer;}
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
			get { return true; }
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
				// Id 1 is passed for every position. When the wrapped field is an
				// AlternativeIdField, that id is ignored and the alternative's Id comes back.
				return m_field.GetValue(1);
			}
			set
			{}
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

		//Do nothing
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
