using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Reflection;
using StringLib = Syrofen.Support.Library.StringLibrary;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Adapting;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The Syrofen.Framework.Application.Forms.UserInterface.FieldFormatter converter supports underlying choice fields 
	/// that are IList-compliant collections.  This converter formats/converts strings to objects based 
	/// on the choice values of an selection grid control.
	/// </summary>
	[Designer(typeof(ChoiceFieldDefinitionTypeConverter))]
	public class ChoiceFieldDefinitionTypeConverter : EnumConverter
	{
		#region Public/Internal Methods...................................................................................

		/// <summary>
		/// Initializes a new instance of the ChoiceFieldDefinitionTypeConverter class.
		/// </summary>
		public ChoiceFieldDefinitionTypeConverter() 
            :
            base(typeof(int))
		{}

		/// <summary>
		/// Gets a value indicating whether this converter can convert an object in the given source type to the native type of the converter. 
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
            // Claims every destination type. ConvertTo ignores destinationType and always returns
            // a string.
            return true;
		}

		/// <summary>
		/// Converts the given value to its display string using the choice field definition of the context's property descriptor.
		/// Returns an empty string when no such definition is available.
		/// </summary>
		/// <returns>The display string for the value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
            // Without a context or property descriptor there is no field definition to read, so
            // the result is an empty string, not the value's own text.
            if(context == null)
            {
                return string.Empty;
            }
            if(context.PropertyDescriptor == null)
            {
                return string.Empty;
            }
            if (context.PropertyDescriptor is ElementEditorModelPropertyDescriptor)
            {
                ElementEditorModelPropertyDescriptor elementEditorModelPropertyDescriptor = (context.PropertyDescriptor as ElementEditorModelPropertyDescriptor);
                IChoiceFieldDefinition choiceFieldDefinition = elementEditorModelPropertyDescriptor.FieldDefinition as IChoiceFieldDefinition;
                // Falls back to AsChoiceFieldDefinition when the field definition does not
                // implement IChoiceFieldDefinition itself.
                if(choiceFieldDefinition == null) choiceFieldDefinition = ((IFieldDefinitionEx)elementEditorModelPropertyDescriptor.FieldDefinition).AsChoiceFieldDefinition();
                return ElementEditorModelHelper.GetStringForValue(value, choiceFieldDefinition);
            }

            return string.Empty;
		}

		/// <summary>
		/// Returns whether this converter supports a list of values that can be selected from a list.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Gets a collection of standard values for the data type this type converter is designed for when provided with a format context. 
		/// </summary>
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool" )]
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
            object value;
            bool currValueExistsInChoicesList = false;

            if (context.PropertyDescriptor is ElementEditorModelPropertyDescriptor) 
            {
                IChoiceFieldDefinition fieldDefinition = (context.PropertyDescriptor as ElementEditorModelPropertyDescriptor).FieldDefinition as IChoiceFieldDefinition;
                if (fieldDefinition == null) fieldDefinition = ((IFieldDefinitionEx)(context.PropertyDescriptor as ElementEditorModelPropertyDescriptor).FieldDefinition).AsChoiceFieldDefinition();
                // The current value is read from the binding view of the same field definition,
                // not from the context instance.
                value = ((IBindingFieldDefinition)(context.PropertyDescriptor as ElementEditorModelPropertyDescriptor).FieldDefinition).Value;
                
                IList choices = fieldDefinition.Choices;
                IList choicesStringForDisplayList = new ArrayList(choices.Count);

                for (int i = 0; i < choices.Count; i++)
                {
                    Object currChoice = choices[i];
                    // Reads the member named by ChoiceValueMember on each choice by reflection,
                    // either as a property or as a parameterless method.
                    Object valueMemberValue = currChoice.GetType().InvokeMember(fieldDefinition.ChoiceValueMember, BindingFlags.GetProperty | BindingFlags.InvokeMethod, null, currChoice, new Object[] { }, CultureInfo.InvariantCulture);

                    // Compares by ToString text, so an int 3 matches a string "3". A null current
                    // value never matches, so null is appended to the list.
                    if (value != null && valueMemberValue != null && value.ToString() == valueMemberValue.ToString()) currValueExistsInChoicesList = true;

                    // The list holds value-member values, not the choice objects. ConvertTo turns
                    // them into display text.
                    choicesStringForDisplayList.Add(valueMemberValue);
                }

                // In order to guarantee that the list of choices always includes the current setting, add the current setting if it does not exist in the list.
                if (!currValueExistsInChoicesList) choicesStringForDisplayList.Add(value);

                return new TypeConverter.StandardValuesCollection(choicesStringForDisplayList);
            }
            else
            {
                // Other descriptors get an empty list, although GetStandardValuesSupported still
                // reports true.
                return new TypeConverter.StandardValuesCollection(new ArrayList());
            }
		}
		#endregion

	}
}
