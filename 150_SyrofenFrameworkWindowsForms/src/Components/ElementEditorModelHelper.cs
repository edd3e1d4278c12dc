/*
 * Static helpers that classify field definitions for grid type conversion and turn a stored choice
 * value into display text. The label comes from reflection over the choices, then a domain lookup,
 * then a localized fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
	public class ElementEditorModelHelper
	{
		public ElementEditorModelHelper()
		{

		}

		/// <summary>
		/// True for a choice definition with a value member whose AsChoiceFieldDefinition returns
		/// null, or for a non-choice IFieldDefinitionEx that exposes a choice view.
		/// </summary>
		public static bool SupportsEnumerationConversion(IFieldDefinition afd)
		{
			if (afd is IChoiceFieldDefinition)
			{
				if ((((IChoiceFieldDefinition)afd).ChoiceValueMember != null) &&
					((IFieldDefinitionEx)afd).AsChoiceFieldDefinition() == null)
					return true;
			}
			else if (afd is IFieldDefinitionEx)
			{
				if (((IFieldDefinitionEx)afd).AsChoiceFieldDefinition() != null)
					return true;
			}
			return false;
		}

        /// <summary>
        /// True for enumerated data with no choice view, or for a choice definition, direct or via
        /// AsChoiceFieldDefinition, whose ChoiceValueMember is null.
        /// </summary>
        public static bool SupportsStandardValues(IFieldDefinition afd)
        {
            if (afd.FieldDataType == FieldDataType.Enumerated &&
                ((IFieldDefinitionEx)afd).AsChoiceFieldDefinition() == null)
                return true;

            if (afd is IChoiceFieldDefinition ||
                ((IFieldDefinitionEx)afd).AsChoiceFieldDefinition() != null)
            {
                if ((afd is IChoiceFieldDefinition)
                    && (((IChoiceFieldDefinition)afd).ChoiceValueMember == null))
                    return true;

                IChoiceFieldDefinition icfd = ((IFieldDefinitionEx)afd).AsChoiceFieldDefinition();
                if ((icfd != null)
                    && (icfd.ChoiceValueMember == null))
                    return true;
            }

            //Called to let us know if we should show the value as Human Readable.
            return false;
        }

        public static string GetStringForValue(object value, IChoiceFieldDefinition aicfd)
        {
            //go through to loop to find if we have predefined Values;
            foreach (object item in aicfd.Choices)
            {
                // The member may be a property or a parameterless method, hence both binding
                // flags. The first choice whose value Equals the argument supplies the label.
                Object valueObject = item.GetType().InvokeMember(aicfd.ChoiceValueMember,
                                         System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.GetProperty,
                                         null, item, new object[] { }, CultureInfo.InvariantCulture);
                if (valueObject.Equals(value))
                {
                    Object valueString = item.GetType().InvokeMember(aicfd.ChoiceDisplayMember,
                                         System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.GetProperty,
                                         null, item, new object[] { }, CultureInfo.InvariantCulture);
                    return valueString.ToString();
                }
            }

			if(aicfd is IChoiceDomainFieldDefinition)
			{
				string domainLabel = ((IChoiceDomainFieldDefinition)aicfd).DisplayLabelFor(value);

				if(domainLabel != null)
					return domainLabel;
            }

            // Reached when no choice matches and no domain label exists; returns the localized
            // text under key propertyGridNone.
            return TextManager.Current["propertyGridNone"];
        }
	}
}
