/*
 * Exposes CompareValue as a Text column named "CompareTextValue". It uses the same localized label
 * key as the exact-value field and shares the same stored value. Unlike the Real-typed views, its
 * SetValue accepts strings.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
	public class ColorMappingCompareTextValueField : ElementListManagerEditFieldBase
	{
        public ColorMappingCompareTextValueField(IElementListManager manager)
            : base(manager)
        {
        }

        public override FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Text;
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
                throw new InvalidOperationException("Invalid Operation");
            }
        }

        public override string Name
        {
            get
            {
                return "CompareTextValue";
            }
        }

        public override object DefaultValue
        {
            get
            {
                // Empty text matches the string.Empty default that the manager's NewElement gives
                // Text and MutableChoice mappings.
                return string.Empty;
            }
        }

        public override object GetValue(int position)
        {
            object element = this.Manager.ElementAt(position);

            return ((ColorMapping)element).CompareValue;
        }

        /// <summary>
        /// Stores any object as is, with no type check. A non-string stored here is later written
        /// by the manager's Write through ToString() for text types.
        /// </summary>
        public override void SetValue(int position, object value)
        {
            object element = this.Manager.ElementAt(position);

            ((ColorMapping)element).CompareValue = value;
        }
    }
}
