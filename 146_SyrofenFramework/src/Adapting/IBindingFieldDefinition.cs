using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Field definition bound to a form. Value is settable, while Enabled and ReadOnly are
	/// read-only.
	/// </summary>
	public interface IBindingFieldDefinition : IFieldDefinition , ILabeled , INamable
	{
		event ValidatedDelegate Validated;
		// Raised after a value is set through the definition (FieldDefinitionBase raises it).
		event System.EventHandler ValueSet;
		string FormLabel
		{
			get;
		}
		object Value
		{
			get;
			set;
		}
		bool Enabled
		{
			get;
		}
		bool ReadOnly
		{
			get;
			set;
		}
		// Begin and end an edit of the value through the field's editor model.
		void BeginEdit();
		void EndEdit();
		string Validate(object aobject);
	}
}
