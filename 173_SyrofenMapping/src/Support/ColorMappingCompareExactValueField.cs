/*
 * Exposes CompareValue as a Real column named "CompareExactValue", with a localized label that
 * cannot be reassigned. It shares the same CompareValue as the CompareValue and CompareTextValue
 * fields, so the three columns are different views of one stored value.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
	public class ColorMappingCompareExactValueField : ElementListManagerEditFieldBase
	{
        public ColorMappingCompareExactValueField(IElementListManager manager)
            : base(manager)
        {
        }

        public override FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Real;
            }
        }

        public override string Label
        {
            get
            {
                return TextManager.Current["CompareExactValueFieldLabel"];
            }
            set
            {
                // The label comes only from the text manager. Any attempt to set it throws.
                throw new InvalidOperationException("Invalid Operation");
            }
        }

        public override string Name
        {
            get
            {
                return "CompareExactValue";
            }
        }

        public override object DefaultValue
        {
            get
            {
                return true;
            }
        }

        public override object GetValue(int position)
        {
            object element = this.Manager.ElementAt(position);

            return ((ColorMapping)element).CompareValue;
        }

        /// <summary>
        /// String input is dropped and the stored value is left unchanged. Only non-string objects,
        /// such as a boxed double, are stored.
        /// </summary>
        public override void SetValue(int position, object value)
        {
            if (value is string) return;

            object element = this.Manager.ElementAt(position);

            ((ColorMapping)element).CompareValue = value;
        }
    }
}
