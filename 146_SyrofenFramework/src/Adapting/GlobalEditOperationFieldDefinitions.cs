/*
 * Supplies the field definitions behind the global-edit form. Each definition reads and writes
 * state held on a GlobalEditEditorModel rather than on a data row, so every position argument is
 * ignored. GlobalEditOperationFieldDefinition exposes the edit operation as a pick-only choice of
 * SetValuesOperationEnum items, bound through their Label and Value properties. The new-value
 * definitions mirror the data type, date format or choices of the model's DomainFieldDefinition,
 * and they route every edit into the model's NewValue. The operation list is built on first access
 * from the domain field's data type and is then cached.
 */
using System;
using System.Collections;

using Syrofen.Framework.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Pairs a display label with an operation. The property names Label and Value are the ones
	/// that ChoiceDisplayMember and ChoiceValueMember name for binding.
	/// </summary>
	public class SetValuesOperationEnum
	{
		SetValuesOperation setValuesOperation;
		string label;

		public SetValuesOperationEnum(string label, SetValuesOperation setValuesOperation)
		{
			this.setValuesOperation = setValuesOperation;
			this.label = label;
		}
		public SetValuesOperation Value
		{
			get
			{
				return setValuesOperation;
			}
		}
		public string Label
		{
			get
			{
				return label;
			}
		}

	}

	public class GlobalEditOperationFieldDefinition : BindingFieldDefinitionBase, IChoiceFieldDefinition
	{
		#region IChoiceFieldDefinition Members
		public string ChoiceDisplayMember
		{
			get { return "Label"; }
		}

		/// <summary>
		/// Lazily built once and then reused, so later reads return the same list instance.
		/// </summary>
		public IList Choices
		{
			get
			{
				if (choices == null)
				{
					choices = NewChoices();
				}
				return choices;
			}
		}
		
		public string ChoiceValueMember
		{
			get { return "Value"; }
		}

		/// <summary>
		/// Every position gets the same list, because the form edits a single value.
		/// </summary>
		public IList GetChoicesAt(int aiPosition) { return Choices; }

		/// <summary>
		/// Pick-only, so only the listed operations can be chosen.
		/// </summary>
		public bool PickOnly { get { return true; } }

		#endregion IChoiceFieldDefinition Members

		#region IFieldDefinition Members

		/// <summary>
		/// The position is ignored, because the operation lives on the model and not on a row.
		/// </summary>
		public override object GetValueAt(int position)
		{
			return GlobalEditEditorModel.SetValuesOperation;
		}
		public override void SetValueAt(int position, object value)
		{
			// The value must be a boxed SetValuesOperation, such as the Value of a chosen item;
			// any other type makes this cast throw.
			GlobalEditEditorModel.SetValuesOperation = (SetValuesOperation)value;
		}

		#endregion IFieldDefinition Members
		
		/// <summary>
		/// The cast succeeds because the constructor accepts only a GlobalEditEditorModel.
		/// </summary>
		public GlobalEditEditorModel GlobalEditEditorModel {get{return (GlobalEditEditorModel) EditorModel;}}
		
		#region IOldFieldDefinition Members
		public override string Name { get { return "GlobalEditOperationFieldDefinition"; } }
		public override FieldDataType FieldDataType { get { return FieldDataType.Enumerated; } }

		#endregion IOldFieldDefinition Members
		
		#region Framework Label Lookup

		protected override string DefaultLabel { get { return TextManager.Current["globalEditOperation"]; } }
		#endregion Framework Label Lookup
		
		private IList choices;

		public GlobalEditOperationFieldDefinition(GlobalEditEditorModel model) : base(model)
		{
		}
		
		/// <summary>
		/// Set is always the first choice. Real fields also get Add, Divide, Multiply and Subtract
		/// in that order, giving five items, while every other type offers Set alone.
		/// </summary>
		private IList NewChoices()
		{
			IList loChoices = new ArrayList();
			loChoices.Add(new SetValuesOperationEnum(TextManager.Current["Set"], SetValuesOperation.Set));

			switch	(GlobalEditEditorModel.DomainFieldDefinition.FieldDataType)
			{
				case FieldDataType.Real:
					loChoices.Add(new SetValuesOperationEnum(TextManager.Current["Add"], SetValuesOperation.Add));
					loChoices.Add(new SetValuesOperationEnum(TextManager.Current["Divide"], SetValuesOperation.Divide));
					loChoices.Add(new SetValuesOperationEnum(TextManager.Current["Multiply"], SetValuesOperation.Multiply));
					loChoices.Add(new SetValuesOperationEnum(TextManager.Current["Subtract"], SetValuesOperation.Subtract));
					break;
			}

			return loChoices;
		}
	}


	/// <summary>
	/// The NewValueFieldDefinition will mimic the domain object being operated upon.  The value is a
	/// temporary buffer of the domainobject's value during global edit operation, and will be used to
	/// transform all the other elements.
	/// </summary>
	public class GlobalEditNewValueFieldDefinition : BindingFieldDefinitionBase
	{
		public override object GetValueAt(int position)
		{
			// Returns the model's buffered value, which the model defaults per data type while it
			// is unset.
			return GlobalEditEditorModel.NewValue;
		}
		public override void SetValueAt(int position, object value)
		{
			// The model's setter turns strings into the domain type before storing them.
			GlobalEditEditorModel.NewValue = value;
		}
		/// <summary>
		/// Checks input without storing it. Non-string values always pass and return null, strings
		/// that parse return null, and a parse failure returns a localized message.
		/// </summary>
		public override string Validate(object aobject)
		{
			object loObject = GlobalEditEditorModel.NewValue;
			if (aobject is string)
			{
				bool lbStringParsingFailed;
				// The current NewValue is passed as the existing value for DeserializeFromString
				// to work from.
				aobject = Syrofen.Support.Library.TypeLibrary.DeserializeFromString(FieldDataType, (string)aobject, loObject, System.Globalization.CultureInfo.CurrentCulture, out lbStringParsingFailed);
					
				if (lbStringParsingFailed)
				{
					string lsErrorType = TextManager.Current["hfag.error." + FieldDataType.ToString()];
					// Embeds the type-specific error text into the generic parsing-error message.
					return TextManager.Current["hfag.error.ParsingError", new string[]{lsErrorType}];
				}
			}
			return null;
		}
		public GlobalEditEditorModel GlobalEditEditorModel {get{return (GlobalEditEditorModel) EditorModel;}}
		
		#region IFieldDefinition
		public override string Name { get { return "GlobalEditNewValueFieldDefinition"; } }
		/// <summary>
		/// Follows the edited domain field's type, so the editor control matches that field.
		/// </summary>
		public override FieldDataType FieldDataType { get { return GlobalEditEditorModel.DomainFieldDefinition.FieldDataType; } }
		#endregion IFieldDefinition

		protected override string DefaultLabel {get { return TextManager.Current["globalEditNewValue"]; }}

		public GlobalEditNewValueFieldDefinition(GlobalEditEditorModel model): base(model)
		{
		}
	}

	/// <summary>
	/// DateTimeFieldDefinitions need an extra interface IDateTimeFieldDefinition
	/// </summary>
	public class GlobalEditNewValueDateTimeFieldDefinition : BindingFieldDefinitionBase, IDateTimeFieldDefinition
	{
		public GlobalEditNewValueDateTimeFieldDefinition(GlobalEditEditorModel model): base(model)
		{
		}

		public override object GetValueAt(int position)
		{
			return GlobalEditEditorModel.NewValue;
		}
		public override void SetValueAt(int position, object value)
		{
			GlobalEditEditorModel.NewValue = value;
		}
		public GlobalEditEditorModel GlobalEditEditorModel {get{return (GlobalEditEditorModel) EditorModel;}}
		
		#region IFieldDefinition

		public override string Name { get { return "GlobalEditNewValueFieldDefinition"; } }
		public override FieldDataType FieldDataType { get { return GlobalEditEditorModel.DomainFieldDefinition.FieldDataType; } }
		/// <summary>
		/// Casts the domain definition to IDateTimeFieldDefinition on each read, and the cast
		/// throws if the domain definition does not implement it.
		/// </summary>
		public DateTimeFormat Format { get { return ((IDateTimeFieldDefinition)GlobalEditEditorModel.DomainFieldDefinition).Format; } }
		public string CustomFormat { get { return ((IDateTimeFieldDefinition)GlobalEditEditorModel.DomainFieldDefinition).CustomFormat; } }
		#endregion IFieldDefinition


		#region IDateTimeFieldDefinition Members


		#endregion	
		protected override string DefaultLabel {get { return TextManager.Current["globalEditNewValue"]; }}

	}

		/// <summary>
	/// Some boolean fields have Choice definitions, and their assignment caused the editor to consider the value of type double,
	///  so these are special fields that simpley adapt the default value Choice in it's definition
	/// </summary>
	public class GlobalEditNewValueChoiceFieldDefinition : GlobalEditNewValueFieldDefinition, IChoiceFieldDefinition
	{
		#region IChoiceFieldDefinition
		/// <summary>
		/// Every choice member forwards to the domain definition, so the pick list matches the
		/// field being edited, while reads and writes still go through the inherited NewValue
		/// members.
		/// </summary>
		public string ChoiceDisplayMember { get { return ChoiceFieldDefinition.ChoiceDisplayMember; } }
		public IList Choices { get { return ChoiceFieldDefinition.Choices; } }
		public string ChoiceValueMember { get { return ChoiceFieldDefinition.ChoiceValueMember; } }
		public IList GetChoicesAt(int aiPosition) { return ChoiceFieldDefinition.GetChoicesAt(aiPosition); }
		public bool PickOnly { get { return ChoiceFieldDefinition.PickOnly; } }

		#endregion IChoiceFieldDefinition

		public GlobalEditNewValueChoiceFieldDefinition(GlobalEditEditorModel model): base(model)
		{
		}
		/// <summary>
		/// Throws an InvalidCastException when the domain definition does not implement
		/// IChoiceFieldDefinition.
		/// </summary>
		private IChoiceFieldDefinition ChoiceFieldDefinition {get {return (IChoiceFieldDefinition)GlobalEditEditorModel.DomainFieldDefinition;}}
	}


		
}
